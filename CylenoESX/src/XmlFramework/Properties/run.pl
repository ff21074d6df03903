#!/usr/bin/perl
# Runs one scenario on the host without the client's channel: XmlCommandBuilder.BuildScenarioPerlScript
# puts the scenario document in place of the token below. Run it next to the helper's lib folder
# (ixrerex.tar holds both); it prints the feedback document.
use strict;
use FindBin;
use lib "$FindBin::Bin/lib";
use Esx::Scenario;

my $request = <<'END_OF_SCENARIO';
XML_DATA
END_OF_SCENARIO

binmode(STDOUT);
print Esx::Scenario::run($request), "\n";

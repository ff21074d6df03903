#!/usr/bin/perl
# Host-side helper of the ESX file and command API (CylenoESX). The client (ElviVia.LibFactory)
# uploads it with its lib folder, starts it over SSH as
#   perl ixrerex.pl -d -c -l <lib folder> -e <error file>
# and talks to it through the channel (ElviVia.PerlSoapProtocol): the helper writes the marker
# __XML__END__ once it is ready; each request is a scenario document followed by a line holding
# only the marker; each answer is a feedback document followed by the marker. It runs until its
# standard input ends.
#   -d  no log of requests and answers (they are written to the error stream otherwise)
#   -c  accepted for the client's sake; this library reads XML with its own Esx::Xml either way
#   -l  folder holding the library (Esx::...)
#   -e  file the error stream is appended to
use strict;
use Getopt::Std;

my $DELIMITER = '__XML__END__';

my %option;
getopts('dcl:e:', \%option) or die "Usage: $0 [-d] [-c] [-l lib] [-e error_file]\n";
if ($option{e})
{
	open(STDERR, '>>', $option{e}) or die "Cannot open $option{e}: $!\n";
}
unshift(@INC, $option{l}) if $option{l};
require Esx::Scenario;

binmode(STDIN);
binmode(STDOUT);
$| = 1;

print $DELIMITER;
my $request = '';
while (defined(my $line = <STDIN>))
{
	if ($line =~ /^\Q$DELIMITER\E\r?\n?$/)
	{
		my $answer = Esx::Scenario::run($request);
		print STDERR "Request:\n$request\nAnswer:\n$answer\n" unless $option{d};
		print $answer, $DELIMITER;
		$request = '';
	}
	else
	{
		$request .= $line;
	}
}
exit(0);

package Esx::Command;

# Runs host commands for the client. Functions take (\@values, \%named) and return
# (result, inner XML); see Esx::Scenario.

use strict;
use POSIX ();
use Esx::Xml;

# run(command): runs the command line with /bin/sh and gives <result code="exit code">its
# standard output</result>. Its standard error goes to the helper's error file.
sub run
{
	my ($values) = @_;
	my $command = $values->[0];
	die "No command given\n" if !defined($command) || $command eq '';
	my ($code, $output) = _capture('/bin/sh', '-c', $command);
	return (undef, Esx::Xml::element('result', ['code', $code], Esx::Xml::escape($output)));
}

# Runs a program with its arguments and returns (exit code, standard output). The program reads
# nothing: the helper's standard input carries the client's requests. A program killed by a signal
# gives 128 plus the signal number, one that cannot be started 127.
sub _capture
{
	my (@command) = @_;
	my $pid = open(my $output, '-|');
	die "Cannot start '$command[0]': $!\n" unless defined $pid;
	if (!$pid)
	{
		open(STDIN, '<', '/dev/null');
		exec { $command[0] } @command or print STDERR "Cannot start '$command[0]': $!\n";
		POSIX::_exit(127);
	}
	binmode($output);
	local $/;
	my $text = <$output>;
	close($output);
	my $code = ($? & 127) ? 128 + ($? & 127) : $? >> 8;
	return ($code, defined $text ? $text : '');
}

1;

package Esx::Firewall;

# Service console firewall actions, done with esxcfg-firewall. Functions take (\@values, \%named)
# and return (result, inner XML); see Esx::Scenario. The port is the first value; the named
# arguments protocol (tcp or udp), direction (in or out) and service (the rule's name) complete it.

use strict;
use Socket ();
use Esx::Command;

# isPortInUse(port): 1 when a socket on this host is already bound to the port, else 0.
sub isPortInUse
{
	my ($values, $named) = @_;
	my $port = _port($values);
	my $udp = lc($named->{protocol} || 'tcp') eq 'udp';
	socket(my $socket, Socket::PF_INET(), $udp ? Socket::SOCK_DGRAM() : Socket::SOCK_STREAM(), 0)
		or die "Cannot open a socket: $!\n";
	my $bound = bind($socket, Socket::sockaddr_in($port, Socket::INADDR_ANY()));
	my ($error, $inUse) = ("$!", $!{EADDRINUSE});
	close($socket);
	return (0) if $bound;
	return (1) if $inUse;
	die "Cannot test port $port: $error\n";
}

# isPortOpen(port): 1 when the firewall lists the port as opened for the protocol and direction.
sub isPortOpen
{
	my ($values, $named) = @_;
	my ($port, $protocol, $direction) = (_port($values), _rule($named));
	my $output = _firewall('-q');
	return ($output =~ /\bport\s+$port\s+$protocol\.$direction\b/ ? 1 : 0);
}

# openPort(port): opens the port for the protocol and direction under the service name.
sub openPort
{
	my ($values, $named) = @_;
	my ($port, $protocol, $direction) = (_port($values), _rule($named));
	my $service = $named->{service} || 'Cyleno';
	_firewall('--openPort', "$port,$protocol,$direction,$service");
	return (1);
}

# closePort(port): closes a port opened with openPort.
sub closePort
{
	my ($values, $named) = @_;
	my ($port, $protocol, $direction) = (_port($values), _rule($named));
	_firewall('--closePort', "$port,$protocol,$direction");
	return (1);
}

sub _port
{
	my ($values) = @_;
	my $port = $values->[0];
	die "Invalid port '" . (defined $port ? $port : '') . "'\n" unless defined $port && $port =~ /^\d+$/ && $port > 0 && $port < 65536;
	return $port + 0;
}

sub _rule
{
	my ($named) = @_;
	my $protocol = lc($named->{protocol} || 'tcp');
	my $direction = lc($named->{direction} || '');
	die "Invalid protocol '$protocol'\n" unless $protocol =~ /^(tcp|udp)$/;
	die "Invalid direction '$direction'\n" unless $direction =~ /^(in|out)$/;
	return ($protocol, $direction);
}

sub _firewall
{
	my (@arguments) = @_;
	my ($code, $output) = Esx::Command::_capture('esxcfg-firewall', @arguments);
	$output =~ s/\s+$//;
	die "esxcfg-firewall @arguments failed ($code)" . ($output ne '' ? ": $output" : '') . "\n" if $code != 0;
	return $output;
}

1;

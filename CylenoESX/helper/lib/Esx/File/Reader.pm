package Esx::File::Reader;

# Reads files for the client. Functions take (\@values, \%named) and return (result, inner XML);
# see Esx::Scenario.

use strict;

# readAllText(path): the whole content of a text file as the action's result attribute.
sub readAllText
{
	my ($values) = @_;
	my $path = $values->[0];
	die "No path given\n" if !defined($path) || $path eq '';
	die "Cannot read '$path': it is a folder\n" if -d $path;
	open(my $file, '<', $path) or die "Cannot read '$path': $!\n";
	binmode($file);
	local $/;
	my $text = <$file>;
	close($file);
	return (defined $text ? $text : '');
}

1;

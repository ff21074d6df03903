package Esx::Xml;

# Reads the scenario requests and writes the feedback replies of the helper. Only core Perl is at
# hand on the host, so this is a small reader for the plain XML the client sends: elements,
# attributes, text, character references and CDATA; the declaration, comments and processing
# instructions are skipped. Written for Perl 5.8.

use strict;
use Encode ();

my %ENTITY = ('lt' => '<', 'gt' => '>', 'amp' => '&', 'quot' => '"', 'apos' => "'");

# Turns entity and character references back into text.
sub unescape
{
	my ($text) = @_;
	$text =~ s/&(#x[0-9A-Fa-f]+|#[0-9]+|[A-Za-z]+);/_entity($1)/ge;
	return $text;
}

sub _entity
{
	my ($ref) = @_;
	return Encode::encode_utf8(chr(hex(substr($ref, 2)))) if $ref =~ /^#x/;
	return Encode::encode_utf8(chr(substr($ref, 1))) if $ref =~ /^#/;
	die "Unknown entity &$ref;\n" unless exists $ENTITY{$ref};
	return $ENTITY{$ref};
}

# Escapes text (UTF-8 bytes) for an element or an attribute value. Line breaks and tabs become
# character references so attribute values keep them, and control characters XML 1.0 does not
# allow are dropped.
sub escape
{
	my ($text) = @_;
	$text = '' unless defined $text;
	$text =~ s/[\x00-\x08\x0B\x0C\x0E-\x1F]//g;
	$text =~ s/&/&amp;/g;
	$text =~ s/</&lt;/g;
	$text =~ s/>/&gt;/g;
	$text =~ s/"/&quot;/g;
	$text =~ s/\x0A/&#10;/g;
	$text =~ s/\x0D/&#13;/g;
	$text =~ s/\x09/&#9;/g;
	# The channel ends each answer with this marker, so it must not show up inside one.
	$text =~ s/__XML__END__/__XML__&#69;ND__/g;
	return $text;
}

# Writes one element: name, attribute pairs in the given order (undefined values are left out)
# and inner XML, which is already escaped.
sub element
{
	my ($name, $attributes, $inner) = @_;
	my $xml = '<' . $name;
	my @pairs = @{$attributes || []};
	while (@pairs)
	{
		my ($key, $value) = splice(@pairs, 0, 2);
		$xml .= ' ' . $key . '="' . escape($value) . '"' if defined $value;
	}
	return $xml . '/>' if !defined($inner) || $inner eq '';
	return $xml . '>' . $inner . '</' . $name . '>';
}

# Parses a document into a tree of nodes { name, attributes => {..}, children => [..], text }.
# Returns the root element; dies with a message on XML that is not well formed.
sub parse
{
	my ($xml) = @_;
	my $root;
	my @stack;
	pos($xml) = 0;
	while (pos($xml) < length($xml))
	{
		if ($xml =~ /\G<\?.*?\?>/gcs || $xml =~ /\G<!--.*?-->/gcs || $xml =~ /\G<!DOCTYPE[^>]*>/gcs)
		{
			next;
		}
		if ($xml =~ /\G<!\[CDATA\[(.*?)\]\]>/gcs)
		{
			die "Text outside the root element\n" unless @stack;
			$stack[-1]->{text} .= $1;
			next;
		}
		if ($xml =~ m{\G</([^\s>]+)\s*>}gc)
		{
			my $node = pop(@stack);
			die "Unexpected closing tag </$1>\n" unless $node && $node->{name} eq $1;
			next;
		}
		if ($xml =~ m{\G<([^\s/>!?]+)((?:\s+[^\s=/>]+\s*=\s*(?:"[^"]*"|'[^']*'))*)\s*(/?)>}gc)
		{
			my ($name, $attrText, $empty) = ($1, $2, $3);
			my $node = { name => $name, attributes => {}, children => [], text => '' };
			while ($attrText =~ /([^\s=]+)\s*=\s*(?:"([^"]*)"|'([^']*)')/g)
			{
				$node->{attributes}->{$1} = unescape(defined $2 ? $2 : $3);
			}
			if (@stack)
			{
				push(@{$stack[-1]->{children}}, $node);
			}
			elsif (defined $root)
			{
				die "More than one root element\n";
			}
			else
			{
				$root = $node;
			}
			push(@stack, $node) unless $empty;
			next;
		}
		if ($xml =~ /\G([^<]+)/gc)
		{
			my $text = $1;
			if (@stack)
			{
				$stack[-1]->{text} .= unescape($text);
			}
			elsif ($text =~ /\S/)
			{
				die "Text outside the root element\n";
			}
			next;
		}
		die "Not well-formed XML at offset " . pos($xml) . "\n";
	}
	die "Unclosed element <$stack[-1]->{name}>\n" if @stack;
	die "No root element\n" unless defined $root;
	return $root;
}

# The first child element of a node with the given name, or undef.
sub child
{
	my ($node, $name) = @_;
	foreach my $child (@{$node->{children}})
	{
		return $child if $child->{name} eq $name;
	}
	return undef;
}

# All child elements of a node with the given name.
sub children
{
	my ($node, $name) = @_;
	return grep { $_->{name} eq $name } @{$node->{children}};
}

# The trimmed text of the named child element, or an empty string.
sub child_text
{
	my ($node, $name) = @_;
	my $child = child($node, $name);
	return '' unless $child;
	my $text = $child->{text};
	$text =~ s/^\s+|\s+$//g;
	return $text;
}

1;

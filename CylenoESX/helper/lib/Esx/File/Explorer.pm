package Esx::File::Explorer;

# File system actions of the helper: getInfo, exist, df, mkdir, cp, mv, delete, chmod and chown.
# Every function takes (\@values, \%named) and returns (result, inner XML); see Esx::Scenario.
#
# Items are described by the attributes file_dir (the folder, ending with "/"), file_name, dir
# (1 for a folder or a link to one), size, mtime (seconds since 1970), mode (four octal digits),
# user_name, group_name, link, link_to and, for folders, has_sub_dirs. The root folder is
# file_dir="" file_name="/".

use strict;
use Fcntl ':mode';
use File::Copy ();
use Esx::Command;
use Esx::Xml;

# getInfo(path): <result><lists ITEM><list ROW/>...</lists></result>.
# "folder/" describes the folder and lists all its items; "folder/pattern" (with * or ?)
# describes the folder and lists the items whose names match; any other path describes that item
# alone. A path that cannot be found gives <lists exception="1" exception_data="..."/>.
sub getInfo
{
	my ($values) = @_;
	my $path = _path($values->[0]);
	my ($folder, $pattern) = ($path =~ m{^(.*/)([^/]*)$});
	($folder, $pattern) = (undef, undef) if defined($pattern) && $pattern ne '' && $pattern !~ /[*?]/;

	my $item = defined $folder ? $folder : $path;
	$item =~ s{/+}{/}g;
	$item =~ s{(.)/$}{$1};
	my $lists;
	eval
	{
		my ($dir, $name) = ($item eq '/') ? ('', '/') : ($item =~ m{^(.*/)?([^/]*)$});
		$dir = '' unless defined $dir;
		my @attributes = _describe($dir, $name, $item);
		die "Cannot find '$item': $!\n" unless @attributes;

		my $rows = '';
		if (defined $folder)
		{
			my $match = _pattern($pattern);
			opendir(my $handle, $item) or die "Cannot open folder '$item': $!\n";
			my @names = sort grep { $_ ne '.' && $_ ne '..' && $_ =~ $match } readdir($handle);
			closedir($handle);
			foreach my $entry (@names)
			{
				my @row = _describe($folder, $entry, $folder . $entry);
				$rows .= Esx::Xml::element('list', [@row ? @row : ('file_dir', $folder, 'file_name', $entry,
					'exception', 1, 'exception_data', "Cannot read '$folder$entry': $!")]);
			}
		}
		$lists = Esx::Xml::element('lists', \@attributes, $rows);
	};
	$lists = Esx::Xml::element('lists', ['exception', 1, 'exception_data', _chomp($@)]) if $@;
	return (undef, Esx::Xml::element('result', [], $lists));
}

# exist(path): result 1 when the path names anything, a broken link included, else 0.
sub exist
{
	my ($values) = @_;
	my $path = _path($values->[0]);
	return ((-e $path || -l $path) ? 1 : 0);
}

# df(): one <result filesystem mount_device mount_point size used used_percents available/> per
# mounted file system, sizes in 1 KB blocks. vdf (which adds the VMFS volumes) is used where the
# host has it, df elsewhere.
sub df
{
	my $program = (grep { -x "$_/vdf" } split(/:/, $ENV{PATH} || '')) ? 'vdf' : 'df';
	my ($code, $output) = Esx::Command::_capture($program, '-P', '-k');
	die "$program failed ($code): $output\n" if $code != 0;

	my %types;
	if (open(my $mounts, '<', '/proc/mounts'))
	{
		while (<$mounts>)
		{
			my ($device, $point, $type) = split(' ');
			$point =~ s/\\040/ /g;
			$types{$point} = $type;
		}
		close($mounts);
	}

	my $results = '';
	foreach my $line (split(/\n/, $output))
	{
		next unless $line =~ /^(\S+)\s+(\d+)\s+(\d+)\s+(\d+)\s+(\d+%|-)\s+(.+)$/;
		$results .= Esx::Xml::element('result', ['filesystem', $types{$6}, 'mount_device', $1, 'mount_point', $6,
			'size', $2, 'used', $3, 'used_percents', $5, 'available', $4]);
	}
	return (1, $results);
}

# mkdir(path): creates one folder; its parent must exist.
sub mkdir
{
	my ($values) = @_;
	my $path = _path($values->[0]);
	CORE::mkdir($path, 0777) or die "Cannot create folder '$path': $!\n";
	return (1);
}

# cp(source, target): copies a file, or a folder with all it holds, to a new name. An existing
# target is not overwritten.
sub cp
{
	my ($values) = @_;
	my ($source, $target) = (_path($values->[0]), _path($values->[1]));
	die "Cannot copy '$source': $!\n" unless -e $source || -l $source;
	die "Cannot copy '$source' to '$target': the target exists\n" if -e $target || -l $target;
	_copy($source, $target);
	return (1);
}

# mv(source, target): moves or renames a file or folder; an existing target file is replaced.
sub mv
{
	my ($values) = @_;
	my ($source, $target) = (_path($values->[0]), _path($values->[1]));
	File::Copy::move($source, $target) or die "Cannot move '$source' to '$target': $!\n";
	return (1);
}

# delete(path, ...): deletes each file, link or folder (with all it holds).
# <arguments><argument exception="0|1">path, or the error</argument>...</arguments>.
sub delete
{
	my ($values) = @_;
	my ($arguments, $failed) = ('', 0);
	foreach my $path (@$values)
	{
		eval
		{
			die "Cannot delete '$path': $!\n" unless -e $path || -l $path;
			_remove($path);
		};
		my $error = _chomp($@);
		$failed++ if $@;
		$arguments .= Esx::Xml::element('argument', ['exception', $@ ? 1 : 0], Esx::Xml::escape($@ ? $error : $path));
	}
	return ($failed ? 0 : 1, Esx::Xml::element('arguments', [], $arguments));
}

# chmod(mode, path): mode in octal, for example 0755.
sub chmod
{
	my ($values) = @_;
	my ($mode, $path) = ($values->[0], _path($values->[1]));
	die "Invalid mode '$mode'\n" unless defined $mode && $mode =~ /^[0-7]{1,4}$/;
	CORE::chmod(oct($mode), $path) or die "Cannot change mode of '$path': $!\n";
	return (1);
}

# chown(owner, group, path): names or numeric ids; an empty owner or group is left unchanged.
sub chown
{
	my ($values) = @_;
	my ($owner, $group, $path) = ($values->[0], $values->[1], _path($values->[2]));
	my $uid = _id($owner, sub { scalar getpwnam($_[0]) }, 'user');
	my $gid = _id($group, sub { scalar getgrnam($_[0]) }, 'group');
	CORE::chown($uid, $gid, $path) or die "Cannot change owner of '$path': $!\n";
	return (1);
}

sub _id
{
	my ($name, $lookup, $kind) = @_;
	return -1 if !defined($name) || $name eq '';
	return $name if $name =~ /^\d+$/;
	my $id = $lookup->($name);
	die "Unknown $kind '$name'\n" unless defined $id;
	return $id;
}

sub _path
{
	my ($path) = @_;
	die "No path given\n" if !defined($path) || $path eq '';
	return $path;
}

# Attribute pairs of one item, or an empty list when it cannot be read ($! tells why).
sub _describe
{
	my ($dir, $name, $full) = @_;
	my @stat = lstat($full);
	return () unless @stat;
	my ($link, $linkTo) = (0, undef);
	if (S_ISLNK($stat[2]))
	{
		($link, $linkTo) = (1, readlink($full));
		my @target = stat($full);
		@stat = @target if @target;
	}
	my $isDir = S_ISDIR($stat[2]) ? 1 : 0;
	my $user = getpwuid($stat[4]);
	my $group = getgrgid($stat[5]);
	return ('file_dir', $dir, 'file_name', $name, 'dir', $isDir, 'size', $stat[7], 'mtime', $stat[9],
		'mode', sprintf('%04o', $stat[2] & 07777), 'user_name', defined $user ? $user : $stat[4],
		'group_name', defined $group ? $group : $stat[5], 'link', $link, 'link_to', $linkTo,
		'has_sub_dirs', $isDir ? _hasSubDirs($full) : undef);
}

sub _hasSubDirs
{
	my ($folder) = @_;
	opendir(my $handle, $folder) or return 0;
	my $found = 0;
	while (defined(my $entry = readdir($handle)))
	{
		next if $entry eq '.' || $entry eq '..';
		if (-d "$folder/$entry")
		{
			$found = 1;
			last;
		}
	}
	closedir($handle);
	return $found;
}

# A regular expression for a file name pattern with * and ?; an empty pattern matches all.
sub _pattern
{
	my ($pattern) = @_;
	return qr/./s if $pattern eq '';
	my $regex = join('', map { $_ eq '*' ? '.*' : $_ eq '?' ? '.' : quotemeta($_) } split(//, $pattern));
	return qr/^$regex$/s;
}

sub _copy
{
	my ($source, $target) = @_;
	if (-l $source)
	{
		symlink(readlink($source), $target) or die "Cannot copy '$source' to '$target': $!\n";
	}
	elsif (-d $source)
	{
		CORE::mkdir($target, 0700) or die "Cannot copy '$source' to '$target': $!\n";
		opendir(my $handle, $source) or die "Cannot open folder '$source': $!\n";
		my @names = grep { $_ ne '.' && $_ ne '..' } readdir($handle);
		closedir($handle);
		_copy("$source/$_", "$target/$_") foreach @names;
		CORE::chmod((stat($source))[2] & 07777, $target);
	}
	else
	{
		File::Copy::copy($source, $target) or die "Cannot copy '$source' to '$target': $!\n";
		CORE::chmod((stat($source))[2] & 07777, $target);
	}
}

sub _remove
{
	my ($path) = @_;
	if (-d $path && !-l $path)
	{
		opendir(my $handle, $path) or die "Cannot delete '$path': $!\n";
		my @names = grep { $_ ne '.' && $_ ne '..' } readdir($handle);
		closedir($handle);
		_remove("$path/$_") foreach @names;
		rmdir($path) or die "Cannot delete '$path': $!\n";
	}
	else
	{
		unlink($path) or die "Cannot delete '$path': $!\n";
	}
}

sub _chomp
{
	my ($text) = @_;
	$text =~ s/\s+$//;
	return $text;
}

1;

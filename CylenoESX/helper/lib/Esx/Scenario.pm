package Esx::Scenario;

# Runs one scenario request and builds its feedback.
#
# Request:  <scenario><applications><application><application_name>Esx::File::Explorer</application_name>
#           <actions><action><action_name>getInfo</action_name><arguments><argument>/tmp/</argument>
#           ...</arguments></action></actions></application></applications></scenario>
# Feedback: <feedback><applications><application application_name="..."><actions>
#           <action action_name="..." result="..."> ...inner XML of the action... </action>
#           </actions></application></applications></feedback>
#
# Each application names a module of this library; each action names a function of that module,
# called as function(\@values, \%named): the values of the arguments written as text, in order, and
# the arguments written as attributes (<argument name="value"/>). A function returns
# (result, inner XML): a defined result goes to the action's result attribute, the inner XML into
# the action element. A function that dies fails its action: the action gets result="0",
# exception="1" and exception_data, and holds a result element with the same flags. An application
# or action that cannot be found gives an <error> element in place of the action.

use strict;
use Esx::Xml;

# The request and the feedback are UTF-8 bytes, and so are all paths and texts in between, as the
# file system and the commands take and give them.
# The feedback has no XML declaration: the client expects the document to hold exactly one node.
sub run
{
	my ($request) = @_;
	my $scenario;
	eval
	{
		$scenario = Esx::Xml::parse($request);
		die "The request is not a scenario\n" unless $scenario->{name} eq 'scenario';
	};
	if ($@)
	{
		return Esx::Xml::element('feedback', ['exception', 1, 'exception_data', 'Invalid request: ' . _message($@)]);
	}

	my $applications = '';
	my $list = Esx::Xml::child($scenario, 'applications');
	foreach my $application ($list ? Esx::Xml::children($list, 'application') : ())
	{
		$applications .= run_application($application);
	}
	return Esx::Xml::element('feedback', [], Esx::Xml::element('applications', [], $applications));
}

sub run_application
{
	my ($application) = @_;
	my $name = Esx::Xml::child_text($application, 'application_name');
	my $actions = '';
	my $module = load_module($name);
	my $list = Esx::Xml::child($application, 'actions');
	foreach my $action ($list ? Esx::Xml::children($list, 'action') : ())
	{
		if (ref($module))
		{
			$actions .= run_action($name, $action);
		}
		else
		{
			$actions .= Esx::Xml::element('error', [], Esx::Xml::escape($module));
		}
	}
	return Esx::Xml::element('application', ['application_name', $name], '<actions>' . $actions . '</actions>');
}

# Loads the module of an application; returns a reference on success, else the error text.
sub load_module
{
	my ($name) = @_;
	return "Unknown application '$name'" unless $name =~ /^Esx(::\w+)+$/;
	my $file = $name;
	$file =~ s{::}{/}g;
	eval { require $file . '.pm'; };
	return "Unknown application '$name'" if $@ =~ /^Can't locate \Q$file.pm\E /;
	return "Cannot load application '$name': " . _message($@) if $@;
	return \$name;
}

sub run_action
{
	my ($module, $action) = @_;
	my $name = Esx::Xml::child_text($action, 'action_name');
	my $function = ($name =~ /^[A-Za-z]\w*$/) ? $module->can($name) : undef;
	if (!$function)
	{
		return Esx::Xml::element('error', [], Esx::Xml::escape("Unknown action '$name' of application '$module'"));
	}

	my (@values, %named);
	my $arguments = Esx::Xml::child($action, 'arguments');
	foreach my $argument ($arguments ? Esx::Xml::children($arguments, 'argument') : ())
	{
		if (%{$argument->{attributes}})
		{
			%named = (%named, %{$argument->{attributes}});
		}
		else
		{
			push(@values, $argument->{text});
		}
	}

	my ($result, $inner) = eval { $function->(\@values, \%named) };
	if ($@)
	{
		my $message = _message($@);
		return Esx::Xml::element('action',
			['action_name', $name, 'result', 0, 'exception', 1, 'exception_data', $message],
			Esx::Xml::element('result', ['exception', 1, 'exception_data', $message]));
	}
	return Esx::Xml::element('action', ['action_name', $name, 'result', $result], $inner);
}

# A die message without the " at FILE line N." that Perl adds.
sub _message
{
	my ($error) = @_;
	$error =~ s/ at \S+ line \d+\.?\n?$//;
	$error =~ s/\s+$//;
	return $error;
}

1;

/*
 * Scope flags for the directory picker: starting scope, wanted providers and path kinds.
 */
namespace Cyleno.Common.UI
{
	using System;

	[Flags]
	public enum adPickerScopeFormat
	{
		DSOP_SCOPE_FLAG_STARTING_SCOPE = 0x00000001,
		DSOP_SCOPE_FLAG_WANT_PROVIDER_WINNT = 0x00000002,
		DSOP_SCOPE_FLAG_WANT_PROVIDER_LDAP = 0x00000004,
		DSOP_SCOPE_FLAG_WANT_PROVIDER_GC = 0x00000008,
		DSOP_SCOPE_FLAG_WANT_SID_PATH = 0x00000010,
		DSOP_SCOPE_FLAG_WANT_DOWNLEVEL_BUILTIN_PATH = 0x00000020
	}
}

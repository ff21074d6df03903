/*
 * Option flags for the directory picker, combinable as bit values.
 */
namespace Cyleno.Common.UI
{
	using System;

	[Flags]
	public enum adPickerOptions
	{
		DSOP_FLAG_MULTISELECT = 0x00000001,
		DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK = 0x00000002
	}
}

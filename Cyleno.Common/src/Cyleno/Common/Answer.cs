/*
 * Possible user replies to a prompt.
 */
namespace Cyleno.Common
{
	public enum Answer
	{
		OK,
		No,
		NoToAll,
		Yes,
		YesToAll,
		Cancel
	}
}

/*
 * Sets of buttons a prompt can offer.
 */
namespace Cyleno.Common.UI
{
	public enum AnswerTypes
	{
		OK,
		YesNo,
		YesNoCancel
	}
}

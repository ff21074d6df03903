/*
 * Form in which picked directory objects are returned.
 */
namespace Cyleno.Common.UI
{
	using System;

	public enum adPickerReturnFormat
	{
		Name,
		ADsPath,
		Class,
		Object,
		UPN
	}
}

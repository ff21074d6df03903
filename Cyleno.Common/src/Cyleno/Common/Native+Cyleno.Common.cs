/*
 * Declares the GDI function GetTextExtentPoint32, which measures a string's width and height in a
 * device context.
 */
using System;

using System.Runtime.InteropServices;
using System.Drawing;

namespace Cyleno.Common
{
	internal class Native
	{
		[DllImport("gdi32.dll")]
		public static extern bool GetTextExtentPoint32(IntPtr hdc, string text, int length, out Size size);
	}
}

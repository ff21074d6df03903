using System;

namespace CommonTools
{
	/// <summary>
	/// The exception the parts throw for their own failures. The message is a format string; text
	/// given without arguments is taken as is.
	/// </summary>
	[Serializable]
	public class CommonException : Exception
	{
		public CommonException(string format, params object[] args)
			: base(Format(format, args))
		{ }

		public CommonException(Exception inner, string format, params object[] args)
			: base(Format(format, args), inner)
		{ }

		private static string Format(string format, object[] args)
		{
			if (args == null || args.Length == 0)
			{
				return format;
			}
			return string.Format(format, args);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Text;

namespace CommonTools
{
	/// <summary>
	/// Collects the errors of several attempts so they can be reported together.
	/// </summary>
	public class CExceptionContainer
	{
		private readonly List<Exception> _exceptions = new List<Exception>();

		public void Add(Exception ex)
		{
			_exceptions.Add(ex);
		}

		public bool Empty
		{
			get { return _exceptions.Count == 0; }
		}

		/// <summary>
		/// One message chain per line.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			foreach (Exception ex in _exceptions)
			{
				if (builder.Length > 0)
				{
					builder.Append(Environment.NewLine);
				}
				builder.Append(CCatcher.FormatMessage(ex));
			}
			return builder.ToString();
		}
	}
}

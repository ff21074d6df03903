using System;
using System.Diagnostics;

namespace CommonTools
{
	public static class ProcessEx
	{
		/// <summary>
		/// The running process with this id, or null when there is none.
		/// </summary>
		public static Process FindProcessById(int pid)
		{
			try
			{
				return Process.GetProcessById(pid);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}

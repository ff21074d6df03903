namespace Cyleno.Common
{
	/// <summary>
	/// Options of a VLog: the most detailed level it writes.
	/// </summary>
	public class LogOptions
	{
		private LogLevels m_level = LogLevels.AboveNormal;

		public LogLevels Level
		{
			get { return m_level; }
		}

		/// <summary>
		/// Takes a registry LoggingLevel; a value outside the LogLevels range leaves the level
		/// unchanged and returns false.
		/// </summary>
		public bool TryToSetLogLevel(int level)
		{
			if (level < (int)LogLevels.LowDetailed || level > (int)LogLevels.UltimateDetailed)
			{
				return false;
			}
			m_level = (LogLevels)level;
			return true;
		}
	}
}

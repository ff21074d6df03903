/*
 * COptions reads product settings from one key under HKEY_LOCAL_MACHINE, once, in its constructor.
 * It keeps the built-in default for each value that is absent, and for all values when the key is
 * missing. Because its properties are read-only, values only change by building a new COptions.
 * SOptions holds one lazily created instance that is shared by callers such as log rotation.
 */
using System;
using Microsoft.Win32;

namespace CommonTools
{
	public class COptions
	{
        #region Constants
		private const string REG_PRODUCT_KEY = @"SOFTWARE\CyleNo\Cyleno Backup and FastSCP";
		#endregion Constants

        #region Logging
		private int _logginglevel = 4;
		public int Logginglevel
		{
			get
			{
				return _logginglevel;
			}
		}

		/// <summary>
		/// This limit is read by CLogGeneration.ShiftGenerationSafe, which keeps one fewer numbered
		/// file than this value.
		/// </summary>
		private int _maxLogCount = 13;
		public int MaxLogCount
		{
			get { return _maxLogCount; }
		}

		private int _maxLogSize = 1024;
		public int MaxLogSize
		{
			get { return _maxLogSize; }
		}

		private int _agentLogging;
		public int AgentLogging
		{
			get { return _agentLogging; }
		}
        #endregion Logging

        #region VCB specific options
		private string _vcbFrameworkDir = "";
		public string VcbFrameworkDir
		{
			get
			{
				return _vcbFrameworkDir;
			}
		}

		private int _vcbLoggingLevel = 3;
		public int VcbLoggingLevel
		{
			get
			{
				return _vcbLoggingLevel;
			}
		}

		private int _vcbPort = 0;
		public int VcbPort
		{
			get
			{
				return _vcbPort;
			}
		}

		const bool DEFAULT_VCB_DELETE_SNAPSHOT = true;
		private bool _vcbDeleteSnapshot = DEFAULT_VCB_DELETE_SNAPSHOT;
		public bool VcbDeleteSnapshot
		{
			get
			{
				return _vcbDeleteSnapshot;
			}
		}
        #endregion VCB specific options

		/// <summary>
		/// Stored as an int so it can be read directly from a registry DWORD; the getter treats any
		/// non-zero value as true.
		/// </summary>
		private int _workWithoutSQL = 1;
		public bool WorkWithoutSQL
		{
			get
			{
				return _workWithoutSQL != 0;
			}
		}

		private bool _developMode = false;
		public bool DevelopMode
		{
			get { return _developMode; }
		}

		private string _agentAdvOptions = string.Empty;
		public string AgentAdvOptions
		{
			get { return _agentAdvOptions; }
		}

		private string _agentLogOptions = string.Empty;
		public string AgentLogOptions
		{
			get { return _agentLogOptions; }
		}

		private string _sqlServerName = "(local)";
		public string SqlServerName
		{
			get { return _sqlServerName; }
		}


		private string _sqlInstanceName = "CYLENO";
		public string SqlInstanceName
		{
			get { return _sqlInstanceName; }
		}

		private string _sqlDatabaseName = "CylenoBackup";
		public string SqlDatabaseName
		{
			get { return _sqlDatabaseName; }
		}


        /// <summary>
        /// Evaluates to 600000.
        /// </summary>
        private int _vssPreparationTimeout = 10 * 60 * 1000;
        public int VssPreparationTimeout
        {
            get { return _vssPreparationTimeout; }
        }

		private string _sqlLockInfo = "";
		public string SqlLockInfo
		{
			get { return _sqlLockInfo; }
		}

		private bool _checkFreeSpace = true;
		public bool CheckFreeSpace
		{
			get { return _checkFreeSpace; }
		}

		private TimeSpan m_missedPeriodTimeTimeout = TimeSpan.FromMinutes(15);
		public TimeSpan MissedPeriodTimeTimeout
		{
			get { return m_missedPeriodTimeTimeout; }
		}

		private TimeSpan m_missedDailyTimeTimeout = TimeSpan.FromMinutes(15);
		public TimeSpan MissedDailyTimeTimeout
		{
			get { return m_missedDailyTimeTimeout; }
		}

		public COptions()
		{
			using (RegistryKey productKey = Registry.LocalMachine.OpenSubKey(REG_PRODUCT_KEY, false))
			{
				if (productKey == null)
					return;

				// Each (int) cast throws InvalidCastException if the registry value has another
				// type, such as a string. The constructor then fails, and the SOptions instance is
				// not created.
				_logginglevel = (int)productKey.GetValue("LoggingLevel", _logginglevel);
				_maxLogCount = (int)productKey.GetValue("MaxLogCount", _maxLogCount);
				_maxLogSize = (int)productKey.GetValue("MaxLogSize", _maxLogSize);
				_agentLogging = (int)productKey.GetValue("AgentLogging", _agentLogging);
				_vcbFrameworkDir = (string)productKey.GetValue("VcbFrameworkDir", _vcbFrameworkDir);
				_vcbLoggingLevel = (int)productKey.GetValue("VcbLoggingLevel", _vcbLoggingLevel);
				_vcbPort = (int)productKey.GetValue("VcbPort", _vcbPort);
				// Convert.ToBoolean accepts a DWORD, where non-zero means true, or the strings
				// "True" and "False". Any other string throws FormatException.
				_vcbDeleteSnapshot = Convert.ToBoolean(productKey.GetValue("VcbDeleteSnapshot", DEFAULT_VCB_DELETE_SNAPSHOT));
				_workWithoutSQL = (int)productKey.GetValue("WorkWithoutSQL", _workWithoutSQL);
				_developMode = Convert.ToBoolean(productKey.GetValue("DevelopMode", false));
				// DoNotExpandEnvironmentNames returns expandable strings with their %NAME%
				// references left as written.
				_agentAdvOptions = (string)productKey.GetValue("AgentAdvOptions", _agentAdvOptions, RegistryValueOptions.DoNotExpandEnvironmentNames);
				_agentLogOptions = (string)productKey.GetValue("AgentLogOptions", _agentLogOptions, RegistryValueOptions.DoNotExpandEnvironmentNames);
				_vssPreparationTimeout = (int)productKey.GetValue("VssPreparationTimeout", _vssPreparationTimeout);

				_sqlServerName = (string)productKey.GetValue("SqlServerName", _sqlServerName);
				_sqlInstanceName = (string)productKey.GetValue("SqlInstanceName", _sqlInstanceName);
				_sqlDatabaseName = (string)productKey.GetValue("SqlDatabaseName", _sqlDatabaseName);

				_sqlLockInfo = (string)productKey.GetValue("SqlLockInfo", _sqlLockInfo);

				_checkFreeSpace = Convert.ToBoolean(productKey.GetValue("CheckFreeSpace", _checkFreeSpace));

				// These two timeouts are stored as strings in TimeSpan format; for example,
				// "00:30:00" gives thirty minutes. A missing or unparsable value keeps the
				// 15-minute default, but a non-string value fails the (string) cast.
				string timeStr = (string)productKey.GetValue("MissedPeriodTimeTimeout", null);
				TimeSpan time;
				if (timeStr != null && TimeSpan.TryParse(timeStr, out time))
				{
					m_missedPeriodTimeTimeout = time;
				}

				timeStr = (string)productKey.GetValue("MissedDailyTimeTimeout", null);
				if (timeStr != null && TimeSpan.TryParse(timeStr, out time))
				{
					m_missedDailyTimeTimeout = time;
				}
			}
		}
	}

    public static class SOptions
    {
        private static COptions _impl;
        public static COptions Instance
        {
            get
            {
                // The instance is built on first access and reused afterwards, so registry changes
                // made after that are not seen. Reload is private and is called only from here.
                if (_impl == null)
                {
                    Reload();
                }

                return _impl;
            }
        }
        private static void Reload()
        {
            _impl = new COptions();
        }
    }
}

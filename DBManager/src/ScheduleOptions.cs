/*
 * Holds a job's schedule settings: start, optional end, repeat interval, retry-on-failure counts,
 * and optional nested daily and periodic options. Serialize and Deserialize turn it into XML text
 * and back with XmlSerializer; when reading, DTDs are prohibited and no resolver is set. The
 * *Specified flags decide whether end time and repeat interval appear in ToString. Equality
 * compares only the repeat flag, the retry settings and the nested options.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using CommonTools;

namespace DBManager
{
	[Serializable]
	public class ScheduleOptions : IEquatable<ScheduleOptions>
	{
		/// <summary>
		/// Evaluated whenever an instance is constructed, so defaults are relative to construction
		/// time: start 5 minutes later, end 2 days later.
		/// </summary>
		private DateTime startDateTime = DateTime.Now.AddMinutes(5);
		private DateTime endDateTime = DateTime.Now.AddDays(2);

		/// <summary>
		/// XmlSerializer omits a property equal to its DefaultValue, so false is not written to the
		/// XML.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		public bool EndDateTimeSpecified
		{
			get { return endDateTimeSpecified; }
			set { endDateTimeSpecified = value; }
		}
		
		[System.ComponentModel.DefaultValue(false)]
		public bool RepeatSpecified
		{
			get { return repeatSpecified; }
			set { repeatSpecified = value; }
		}

		
		public DateTime StartDateTime
		{
			get { return startDateTime; }
			set { startDateTime = value; }
		}

		
		public DateTime EndDateTime
		{
			get { return endDateTime; }
			set { endDateTime = value; }
		}

		public int RepeatNumber
		{
			get { return repeatNumber; }
			set { repeatNumber = value;	}
		}

		public string RepeatTimeUnit
		{
			get { return repeatTimeUnit; }
			set { repeatTimeUnit = value; }
		}

		public int RepeatTimeUnitMs
		{
			get { return repeatTimeUnitMs; }
			set { repeatTimeUnitMs = value; }
		}

		public int RetryTimes
		{
			get { return retryOnFail_Times; }
			set { retryOnFail_Times = value; }
		}

		public int RetryTimeout
		{
			get { return retryOnFail_Timeout; }
			set { retryOnFail_Timeout = value;	}
		}

		public bool RetrySpecified
		{
            get { return m_retrySpecified; }
			set { m_retrySpecified = value; }
		}

		
		public DailyOptions OptionsDaily
		{
			get { return m_optDaily; }
			set { m_optDaily = value; }
		}

		public PeriodicallyOptions OptionsPeriodically
		{
			get { return m_optPeriodically; }
			set	{ m_optPeriodically = value; }
		}

		private int repeatNumber = 1;
		private string repeatTimeUnit = "hour(s)";
		/// <summary>
		/// 3,600,000 ms is 60 minutes, matching the default unit string "hour(s)"; the unit text
		/// and its millisecond value are separate settings and are not kept in step here.
		/// </summary>
		private int repeatTimeUnitMs = 3600000;
		private int retryOnFail_Times = 3;
		/// <summary>
		/// Read as minutes by ToString.
		/// </summary>
		private int retryOnFail_Timeout = 10; //minutes
		private bool repeatSpecified;
		private bool endDateTimeSpecified;
		private bool m_retrySpecified = true;
		private DailyOptions m_optDaily;
		private PeriodicallyOptions m_optPeriodically;

		private DateTime latestRun = DateTime.Now;
		public DateTime LatestRun
		{
			get { return latestRun; }
			set { latestRun = value; }
		}

		public static string Serialize( ScheduleOptions so )
		{
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            using (XmlWriter w = XmlWriter.Create(builder))
			{
                XmlSerializer serializer = new XmlSerializer(typeof(ScheduleOptions));
				serializer.Serialize( w, so );
			}

            return builder.ToString();
		}

		public static ScheduleOptions Deserialize( string s )
		{
			using (TextReader r = new StringReader(s))
			using (XmlReader xr = XmlReader.Create(r, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ScheduleOptions));
				return serializer.Deserialize(xr) as ScheduleOptions;
			}
		}

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append( "Start time: " );
			sb.Append( StartDateTime.ToString("G") );
			sb.Append( ", " );

			if ( EndDateTimeSpecified )
			{
				sb.Append("End time: ");
				sb.Append( EndDateTime.ToString("G") );
				sb.Append( ", " );
			}
			sb.Append("Latest run time: ");
			sb.Append(this.LatestRun.ToString("G"));
			
			if ( RepeatSpecified )
			{
				sb.Append( ", " );
				
				sb.Append( "Repeat interval: " );
				// Interval in whole minutes; with the defaults, 1 * 3600000 / 60000 = 60 min.
				sb.Append( RepeatNumber * RepeatTimeUnitMs / 60000 );
				sb.Append( " min" );
			}

			sb.Append( ", " );

			sb.Append("Retry times on failure: " + RetryTimes);
			sb.Append(", ");
			sb.AppendLine("Retry timeout: " + RetryTimeout + " min");

			if (OptionsDaily != null)
			{
				sb.AppendLine("Daily options: " + OptionsDaily.ToString());
			}

			if (OptionsPeriodically != null)
			{
				sb.AppendLine("Periodically options: " + OptionsPeriodically.ToString());
			}

			return sb.ToString();
		}


		#region IEquatable<ScheduleOptions> Members

		bool IEquatable<ScheduleOptions>.Equals(ScheduleOptions options)
		{
			// Start, end, latest run, repeat number and unit, and RetrySpecified are not compared.
			// Two schedules differing only in those count as equal.
			bool eq = RepeatSpecified == options.RepeatSpecified &&
			  RetryTimeout == options.RetryTimeout &&
			  RetryTimes == options.RetryTimes;

			// A null nested option matches only a null on the other side; otherwise the nested
			// type's own Equals decides.
			if (eq)
				eq = m_optDaily == null
					? options.OptionsDaily == null
					: ((IEquatable<ScheduleOptions.DailyOptions>) m_optDaily).Equals(options.OptionsDaily);

			if (eq)
				eq = m_optPeriodically == null
					? options.OptionsPeriodically == null
					: ((IEquatable<ScheduleOptions.PeriodicallyOptions>) m_optPeriodically).Equals(options.OptionsPeriodically);

			return eq;
		}

		#endregion


		public class DailyOptions : IEquatable<DailyOptions>
		{
			public bool Enabled = true;
			public DayOfWeek[] Days;
			public DailyKinds Kind;
			public DateTime Time;

			public DailyOptions(DailyKinds kind, DayOfWeek[] days, DateTime time)
			{
				Days = days;
				Kind = kind;
				Time = time;
			}

			protected DailyOptions()
			{
			}

			public override string  ToString()
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.AppendFormat("Enabled: {0}, Kind: {1}, Days: ", Enabled, Kind);
				Array.ForEach(Days, delegate(DayOfWeek day)
				{
					sb.Append(day + ", ");
				});
				// Strips the trailing ", " left by the last day.
				sb.Remove(sb.Length - 2, 2);
				return sb.ToString();
			}

			#region IEquatable<DailyOptions> Members

			bool IEquatable<DailyOptions>.Equals(DailyOptions options)
			{
				bool eq = options != null &&
					Enabled == options.Enabled &&
					Kind == options.Kind &&
					Time == options.Time;
				if (eq)
				{
					// Checks only that every day in this instance also appears in the other's
					// Days. Extra days on the other side do not make them unequal.
					foreach (DayOfWeek day in Days)
						if (!Array.Exists(options.Days, delegate(DayOfWeek dayOfWeek) { return day == dayOfWeek; }))
						{
							eq = false;
							break;
						}
				}
				return eq;
			}

			#endregion
		}

		public class PeriodicallyOptions : IEquatable<PeriodicallyOptions>
		{
			public bool Enabled = true;
			public PeriodicallyKinds Kind;
			public int FullPeriod;
			public string Schedule;

			public PeriodicallyOptions(PeriodicallyKinds kind, int totalMinutes, string scheduleSerializedStr)
			{
				Kind = kind;
				FullPeriod = totalMinutes;
				Schedule = scheduleSerializedStr;
			}

			public PeriodicallyOptions()
			{
			}

			public override string  ToString()
			{
				// FullPeriod is in minutes; for example, 90 with Kind Hours prints "1.5 hour(s)".
				TimeSpan time = TimeSpan.FromMinutes(FullPeriod);
				string str = "<Unknown>";
				switch (Kind)
				{
					case PeriodicallyKinds.Minutes:
						str = time.TotalMinutes + " min(s)";
						break;
					case PeriodicallyKinds.Hours:
						str = time.TotalHours + " hour(s)";
						break;
				}
				return string.Format("Enabled: {0}, Period: {1}, ScheduleString: {2}", Enabled, str, Schedule);
			}

			#region IEquatable<PeriodicallyOptions> Members

			bool IEquatable<PeriodicallyOptions>.Equals(PeriodicallyOptions options)
			{
				return options != null &&
					Enabled == options.Enabled &&
					Kind == options.Kind &&
					FullPeriod == options.FullPeriod &&
					Schedule == options.Schedule;
			}

			#endregion
		}

		public enum DailyKinds
		{
			Everyday,
			WeekDays,
			SelectedDays
		}

		public enum PeriodicallyKinds
		{
			Hours,
			Minutes
		}

	}
}

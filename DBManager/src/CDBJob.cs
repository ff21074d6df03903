/*
 * Wraps one row of the BJobs table, mapping its columns to typed properties and enums. Job
 * options, VSS options and the schedule are kept in the row as serialized strings. Running state
 * is not kept in the row: the status checks fetch the latest session through CDBSessions each
 * time. Control is a command column that LoadControl rereads from storage, and UpdateFrom copies
 * latest_result and control from another wrapper into this manager's row. GetNextRun combines the
 * job options and the schedule into display text. Changes reach storage only through Save or
 * Rename, both of which call UpdateData.
 */
using System;
using System.Collections.Generic;
using CommonTools;

namespace DBManager
{
	public class CDBJob
	{
		MainDs.BJobsRow _row;
		CDBManager _man;

		public MainDs.BJobsRow Row
		{
			get { return _row; }
		}

		public CDBManager DBManager
		{
			get { return _man; }
		}

		public Guid Id
		{
			get { return _row.id; }
		}

		public string Name
		{
			get { return _row.name; }
			set { _row.name = value; }
		}

		public string Description
		{
			get { return _row.description; }
			set { _row.description = value; }
		}

		/// <summary>
		/// Stored as a short. IsBackup covers Backup and VcbBackup, IsReplica covers Replica and
		/// VcbReplica, IsVcb covers the two Vcb types, IsNetwork covers the two non-Vcb ones, and
		/// FileCopy matches only IsFileCopy.
		/// </summary>
		public enum EType
		{
			Backup = 0,
			FileCopy = 1,
			Replica = 2,
            VcbBackup = 3,
            VcbReplica = 4
		}

        public enum ETargetType
        { 
            Other = 0,
            NfcTarget = 1
        }

		public enum VCBModes
		{
			SAN,
			NBD,
			NBDSSL
		};

		public EType Type
		{
			get { return (EType)_row.type; }
			set { _row.type = (short)value; }
        }

        public ETargetType TargetType
        {
            get { return (ETargetType)_row.target_type; }
            set { _row.target_type = (short)value; }
        }

		public VCBModes VcbMode
		{
			// Parses the VCBMode text from the job options, ignoring case. Enum.Parse throws for
			// null text or text that names no member.
			get { return (VCBModes)Enum.Parse( typeof(VCBModes), GetOptions().VCBMode, true); }
		}

		public bool IsVcb()
		{
			return IsVcb( Type );
		}

		static public bool IsVcb( EType type )
		{
			return EType.VcbBackup == type || EType.VcbReplica == type;
		}

		public bool IsNetwork()
		{
			return IsNetwork( Type );
		}

		static public bool IsNetwork( EType type )
		{
			return EType.Backup == type || EType.Replica == type;
		}

		public bool IsReplica()
		{
			return IsReplica( Type );
		}

		static public bool IsReplica( EType type )
		{
			return EType.Replica == type || EType.VcbReplica == type;
		}

		static public bool IsBackup( EType type )
		{
			return ( EType.Backup == type || EType.VcbBackup == type );
		}

		public bool IsBackup()
		{
			return IsBackup( Type );
		}

		static public bool IsFileCopy( EType type )
		{
			return EType.FileCopy == type;
		}

		public bool IsFileCopy()
		{
			return IsFileCopy( Type );
		}

		public Guid TargetHostId
		{
			get { return _row.target_host_id; }
			set { _row.target_host_id = value; }
		}

		public CDBHost GetTargetHost()
		{
			return CDBHost.Get(_man, _row.target_host_id);
		}

		public string TargetDir
		{
			get { return _row.target_dir; }
			set { _row.target_dir = value; }
		}

		public string TargetFile
		{
			get { return _row.target_file; }
			set { _row.target_file = value; }
		}

		public string Options
		{
			get { return _row.options; }
		}

		public BackupJobOptions GetOptions()
		{
			// A null or empty column gives default options, so a job that was never given options
			// can still be read.
			if (String.IsNullOrEmpty( _row.options ))
				return new BackupJobOptions();
			else
				return BackupJobOptions.Deserialize( _row.options );
		}

		public void SetOptions( BackupJobOptions options )
		{
			_row.options = BackupJobOptions.Serialize( options );
		}

		public string VssOptions
		{
			get { return _row.vss_options; }
		}

		public CVssOptions GetVssOptions()
		{
			// Same empty-column default as GetOptions, applied to the VSS options.
			if ( String.IsNullOrEmpty( _row.vss_options ) )
				return new CVssOptions();
			else
				return CVssOptions.Deserialize( _row.vss_options );
		}

		public void SetVssOptions( CVssOptions vssOptions )
		{
			_row.vss_options = CVssOptions.Serialize( vssOptions );
		}


		public ScheduleOptions GetScheduleOptions()
		{
          // Same empty-column default, applied to the schedule.
          if (String.IsNullOrEmpty(_row.schedule))
                return new ScheduleOptions();
            else
                return ScheduleOptions.Deserialize(_row.schedule);
		}

		public void SetScheduleOptions(ScheduleOptions value)
		{
			_row.schedule = ScheduleOptions.Serialize(value);
        }

		public string TargetHostName
		{
			get { return _row.target_host_name; }
		}

		public bool IsDeleted
		{
			get { return _row.is_deleted; }
		}

		public bool IsRun()
		{
			return CheckStatus( CDBSession.EStatus.Working );
		}

		public bool IsStopping()
		{
			return CheckStatus( CDBSession.EStatus.Stopping );
		}

		public bool IsStarting()
		{
			return CheckStatus( CDBSession.EStatus.Starting );
		}

		public bool IsPausing()
		{
			return CheckStatus( CDBSession.EStatus.Pausing );
		}

		public bool IsResuming()
		{
			return CheckStatus( CDBSession.EStatus.Resuming );
		}

        public bool IsFailed()
        {
            return CheckStatus( CDBSession.EStatus.Failed );
        }

        public CDBHost GetVcbHost()
        {
            CDBHost vcbHost = CDBHost.Find( _man, _row.vcb_host_id );
            if ( null == vcbHost )
            {
                throw new CommonException( "VCB host not found, id {{{0}}}", _row.vcb_host_id.ToString() );
            }
            // The vcb host must exist and be of type Windows or Local; any other type throws.
            if ( vcbHost.Type != CDBHost.EType.Windows && vcbHost.Type != CDBHost.EType.Local )
            { 
                throw new CommonException( "Wrong type of VCB host, id {{{0}}}, type \"{1}\"", vcbHost.Id.ToString(), vcbHost.Type.ToString() );
            }
            return vcbHost;
        }

        public void SetVcbHost( CDBHost host )
        {
            _row.vcb_host_id = host.Id;
        }

		bool CheckStatus( CDBSession.EStatus status )
		{
			// Each status check reads the latest session again, so a job with no session yet
			// reports false for every status.
			CDBSession session = FindLastJobSession( _man, Id );
			if ( session == null || session.Status != status )
				return false;
			return true;
		}

		static public string TypeToString( EType type)
		{
			// Vcb variants share the label of their plain type. An unnamed value returns an empty
			// string.
			switch( type )
			{
				case EType.Backup:
				case EType.VcbBackup:
					return "Backup";
				case EType.Replica:
				case EType.VcbReplica:
					return "Replication";
				case EType.FileCopy:
					return "Scheduled Copy";
			}
			return "";
		}

		public CDBSession.EStatus LatestStatus
		{
			// Create stores -1 here before any session has recorded a result.
			get { return (CDBSession.EStatus)_row.latest_result; }
			set { _row.latest_result = (short)value; }
		}

		public CDBSession FindLastJobSession( CDBManager man, Guid jobId )
		{
			return CDBSessions.FindLastJobSession( _man, this.Id );
		}

		public CDBJob.EControl Control
		{
			get { return (CDBJob.EControl)_row.control; }
			set { _row.control = (int)value; }
		}


        /// <summary>
        /// Reads control from job table
        /// </summary>
		public void LoadControl()
		{
			// The old value is captured before FillCell rereads the control cell, so a change made
			// elsewhere is logged once, when it is first seen.
			CDBJob.EControl currentControl = Control;
			_man.MainDS.FillCell( _man.MainDS.BJobs, _row.id, "control" );
			if( currentControl != Control )
			{
				LogFile.AppendToLog( 1, "Control has been received: {0}", Control.ToString() );
			}
		}

        public bool IsStopControl()
        {
            return Control == CDBJob.EControl.Stop;
        }

		public int PostCommandRunCount
		{
			get { return _row.post_command_run_count; }
			set { _row.post_command_run_count = value; }
		}

		/// <summary>
		/// Stored as an int in the control column through the Control property.
		/// </summary>
		public enum EControl
		{
			None = 0,
			Start,
			Stop,
			Pause,
			Resume
		}

		static public CDBJob Find( CDBManager man, Guid id )
		{
			MainDs.BJobsRow row = man.MainDS.BJobs.FindByid( id );
			if ( row != null )
				return new CDBJob( man, row );
			else
				return null;
		}

		static public CDBJob Find( CDBManager man, string name )
		{
			MainDs.BJobsRow row = man.MainDS.BJobs.FindByName( name );
			if ( row != null )
				return new CDBJob( man, row );
			else
				return null;
		}

		static public CDBJob Get( CDBManager man, Guid id )
		{
			CDBJob res = Find( man, id );
			if ( res == null )
				throw new CommonTools.CommonException( "Job with id {{{0}}} not found", id.ToString() );
			return res;
		}

		static public CDBJob Get( CDBManager man, string name )
		{
			CDBJob res = Find( man, name );
			if ( res == null )
				throw new CommonTools.CommonException( "Job with name {{{0}}} not found", name );
			return res;
		}

		public bool IsBindToBackup( Guid hostId, string fileName )
		{
			// Only a job with no backup rows yet can match. The expected path is target_dir joined
			// with target_file plus ".vbk", compared with fileName ignoring case, and the target
			// host id must also be equal.
			if ( _row.GetBackupsRows().Length == 0 )
			{
				if (PathEx.CombineEx( _row.target_dir, _row.target_file + ".vbk" ).ToLower() == fileName.ToLower() &&
					_row.target_host_id == hostId )
				{
					return true;
				}
			}
			return false;
		}

		public void LogData()
		{
			BackupJobOptions options = GetOptions();

			LogFile.AppendToLog( 1, "Job info: target host \"{0}\", dir \"{1}\", file \"{2}\", retain cycles: {3}, compression: {4}",
				GetTargetHost().Name,
				TargetDir,
				TargetFile,
				options.RetainCycles,
				options.CompressionLevel );
		}

		//-----------------------------------------
		// Implementaton
		//-----------------------------------------

		public CDBJob( CDBManager man, MainDs.BJobsRow row )
		{
			_man = man;
			_row = row;
		}

		static public CDBJob UpdateFrom( CDBManager man, CDBJob job )
		{
			// The job must already exist in man's table. Only latest_result and control are
			// copied; every other column keeps man's value.
			MainDs.BJobsRow row = man.MainDS.BJobs.FindByid( job.Id );

			row.latest_result = job.Row.latest_result;
			row.control = job.Row.control;

			CDBJob vmm = new CDBJob( man, row );
			return vmm;
		}

		public void Save()
		{
			_man.MainDS.UpdateData();
		}

        private int CompareSessions(CDBSession s1, CDBSession s2)
        {
            // The Compare result is negated so that newer sessions sort first.
            return -DateTime.Compare(s1.CreationTime, s2.CreationTime);
        }

		/// <summary>
		/// Returns all job sessions ordered by creation_time DESC
		/// </summary>
		public List<CDBSession> GetAllSesions()
		{
            List<CDBSession> sessions = new List<CDBSession>();
            // Sessions come through the data set relation from this job row, then each is wrapped
            // again by id.
            foreach (MainDs.BSessionsRow r in _row.GetBSessionsRows())
			{
                sessions.Add(CDBSession.Get(_man, r.id));
			}
            sessions.Sort(CompareSessions);
            return sessions;
		}

		/// <summary>
		/// Returns latest backup (for all and session)
		/// </summary>
		/// <returns></returns>
		public CDBBackup LastBackupForAll()
		{
            // The id is quoted as a string in the filter, and the sort puts the newest backup
            // first; returns null when the job has no backups.
            string sFilter = string.Format("job_id = '{0}'", Id.ToString());
			MainDs.BackupsRow[] rows = (MainDs.BackupsRow[])_man.MainDS.Backups.Select( 
				sFilter, "creation_time DESC" );
			if ( rows.Length == 0 )
				return null;
			return new CDBBackup( _man, rows[0] );
		}

		public void Rename( string newName )
		{
			_row.name = newName;
			// job_name is also kept on backup and session rows, so each of them is updated; the
			// whole change is then written at once.
			foreach ( MainDs.BackupsRow b in _row.GetBackupsRows() )
			{
				b.job_name = newName;
			}
			foreach ( MainDs.BSessionsRow s in _row.GetBSessionsRows() )
			{
				s.job_name = newName;
			}
			_man.MainDS.UpdateData();
		}


		public string GetNextRun()
		{
			BackupJobOptions backupJobOptions = BackupJobOptions.Deserialize( _row.options );
			ScheduleOptions scheduleOptions = ScheduleOptions.Deserialize( _row.schedule );

			// Manually run jobs have no next run, so the result is an empty string.
			if( backupJobOptions.RunManually )
			    return "";

			if( scheduleOptions.RepeatSpecified )
			{
				// Stepping starts from the later of the start time and the latest run. Example:
				// start 08:00, latest run 10:00, a 3600000 ms unit and repeat 2 give 7200 s steps;
				// at 13:30 the loop goes 12:00, then 14:00. Past the end time gives an empty
				// string, but the end time is ignored unless it lies after the start.
				DateTime repeatStartTime = scheduleOptions.StartDateTime > scheduleOptions.LatestRun ?
					scheduleOptions.StartDateTime : scheduleOptions.LatestRun;

				DateTime nextRepeatTime = CalulateNextRun( repeatStartTime,
					scheduleOptions.RepeatTimeUnitMs, scheduleOptions.RepeatNumber );

				if ( nextRepeatTime > scheduleOptions.EndDateTime && scheduleOptions.EndDateTime > scheduleOptions.StartDateTime )
					return "";
					
				return FullDate( nextRepeatTime );
			}
			else
				if( scheduleOptions.StartDateTime > DateTime.Now )
				{
					return FullDate( scheduleOptions.StartDateTime );
				}
				else
				{ 
					return "";
				}
		}
		
		//
		// Static constructors
		//

		static public CDBJob Create( CDBManager man, string name, EType type,
			CDBHost targetHost )
		{
			LogFile.AppendToLog( 1,"Creating job, name \"{0}\", type \"{1}\"", name, type.ToString() );

			MainDs.BJobsRow row = man.MainDS.BJobs.NewBJobsRow();

			row.id = Guid.NewGuid();
			row.name = name;
			row.description = String.Empty;
			row.type = (short)type;
			row.target_host_name = targetHost.Name;
			row.target_host_id = targetHost.Id;
			row.result = String.Empty;
			// latest_result starts at -1 and the vcb host defaults to the local host id, which
			// GetVcbHost accepts as long as that row has type Windows or Local.
			row.latest_result = -1;
            row.vcb_host_id = CDBHost.LocalId;

			man.MainDS.BJobs.AddBJobsRow( row );
			return new CDBJob( man, row );
		}
		
		private string FullDate( DateTime time )
		{
			// Both parts use the current culture's date and time formats.
			return time.ToShortDateString() + " " + time.ToLongTimeString();
		}

		/// <summary>
		/// The interval is in milliseconds, truncated to whole seconds. For example, 60000 ms with
		/// repeatNumber 5 gives a 300 s step, added until the time is at or past now. A step of
		/// zero, such as an interval under 1000 ms or a repeat of 0, gives latestRun itself.
		/// </summary>
		private DateTime CalulateNextRun( DateTime latestRun, int interval, int repeatNumber )
		{
			int interval_ = interval / 1000;
			int seconds = interval_ * repeatNumber;

			DateTime startTime = latestRun;
			DateTime now = DateTime.Now;
			while( seconds > 0 && startTime < now )
			{
				startTime = startTime.AddSeconds( seconds );
			}

			return startTime;
		}
	}
}

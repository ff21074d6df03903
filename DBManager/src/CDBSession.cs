/*
 * Wraps one BSessions row of the manager's MainDS as a job session, exposing its fields as typed
 * properties and updating them as the job runs. Create, CopyFrom, Find and Get produce instances.
 * Progress, operation and result methods change the row and call MainDS.UpdateData immediately.
 * Complete then works out the final status from the error and warning counts kept in this instance
 * and from the task sessions' statuses. It copies that status to the related job, if there is one.
 * Every instance made for the same id wraps the same row, but the error and warning counts belong
 * to each instance alone.
 */
using System;
using CommonTools;


namespace DBManager
{
	public class CDBSession
	{

		#region Properties

			#region Main data row

			/// <summary>
			/// Every property reads or writes this row, so any code holding the same row sees the
			/// same values.
			/// </summary>
			private MainDs.BSessionsRow _row;
			public MainDs.BSessionsRow Row
			{
				get { return _row; }
			}

			#endregion

			#region DBManager

			private CDBManager _man;
			public CDBManager DBManager
			{
				get { return _man; }
			}

			#endregion

			#region Main attributes

			public Guid Id
			{
				get { return _row.id; }
			}

			public DateTime CreationTime
			{
				get { return _row.creation_time; }
			}

			public DateTime EndTime
			{
				get { return _row.end_time; }
			}

			public Guid JobId
			{
				// job_id may be null, for example after CopyFrom copies a null, so a missing job
				// is reported as Guid.Empty instead of reading the null column.
				get { return _row.Isjob_idNull() ? Guid.Empty : _row.job_id; }
			}

			public string JobName
			{
				get { return _row.job_name; }
			}

			public string Name
			{
				get 
				{ 
					// A job named "Backup" in retry mode is shown as "Backup (Retry)".
					return IsRetryMode
						? JobName +" (Retry)"
						: JobName;
				}
			}

			public EStatus Status
			{
				get { return (EStatus) _row.overall_status; }
				set { _row.overall_status = (int) value; }
			}

			public bool Completed
			{
				get 
				{
					// Only these three statuses count as finished; Empty and every in-progress
					// status such as Working or Pausing do not.
					return Status == EStatus.Success ||
						   Status == EStatus.Failed ||
						   Status == EStatus.Warning;
				}
			}

			public int Progress
			{
				get { return _row.progress; }
			}

			public CDBJob.EType JobType
			{
				get { return (CDBJob.EType) _row.job_type; }
			}

			public string Description
			{
				get { return _row.description; }
			}

			public string Operation
			{
				get { return _row.operation; }
			}

			public bool IsRetryMode
			{
				get { return _row.is_retry; }
				set { _row.is_retry = value; }
			}

			#endregion

			#region Additional properties

			public long TotalSize
			{
				get { return _row.total_size; }
			}

			public long ProcessedSize
			{
				get { return _row.processed_size; }
			}

			public int TotalObjects
			{
				get { return _row.total_objects; }
			}

			public int CurrentObject
			{
				get { return _row.processed_objects; }
			}

			public long PerformanceRate
			{
				get
				{
					// While running, the rate is measured up to now; once finished, up to
					// end_time. For example, 1,000,000 bytes processed over 4 seconds gives
					// 250,000 bytes per second. Zero elapsed time returns 0 to avoid dividing by
					// zero.
					DateTime endTime = Completed ? EndTime : DateTime.Now;
					double totalTime = (endTime - CreationTime).TotalSeconds;
					return totalTime > 0 ?  (long) (ProcessedSize/totalTime) : 0;
				}
			}

			#endregion

		#endregion

		#region Methods

			#region Operations

			/// <summary>
			/// The text stays in operation until SetResult moves it into the description, or
			/// Complete clears it.
			/// </summary>
			public void SetOperation( string operation )
			{
				// Log
				LogFile.AppendToLog(
					1,
					"Job operation: {0}",
					operation
				);
				// Assign operation 
				_row.operation = operation;
				// Save
				_man.MainDS.UpdateData();
			}

			public void SetOperation( string format, params object[] args )
			{
				SetOperation( string.Format( format, args ) );
			}

			#endregion

			#region Results

			/// <summary>
			/// These counts are not stored in the row. A session taken from Find, Get or CopyFrom
			/// starts at zero, so CalcStatus only sees results reported through this instance.
			/// </summary>
			private int _errors = 0;
			private int _warnings = 0;

			public enum EResultType
			{
				Info = 0,
				Error = 1,
				Warning = 2
			}

			/// <summary>
			/// Stored as int in overall_status, so the numeric values must stay stable.
			/// </summary>
			public enum EStatus
			{
				Empty = -1,
				Success = 0,
				Warning = 1,
				Failed = 2,
				Starting = 3,
				Stopping = 4,
				Working = 5,
				Pausing = 6,
				Resuming = 7
			}

			/// <summary>
			/// Each result is counted by type. Any pending operation text is first appended to the
			/// description and cleared, so the description reads as operation line, then result
			/// line. For example, operation "Copying" followed by result "Done" appends
			/// "Copying\nDone\n".
			/// </summary>
			public void SetResult( EResultType resultType, string result )
			{
				LogFile.AppendToLog(
					1,
					"Job result: {0}",
					result
				);
				// Calculate Amount of errors
				if ( resultType == EResultType.Error )
					_errors++;
				// Calculate amount of Warning
				if ( resultType == EResultType.Warning ) 
					_warnings++;
				// Get operation if there's any
				if ( !string.IsNullOrEmpty( _row.operation ) )
				{ 
					// flush operation into description
					_row.description += string.Format("{0}\n", _row.operation);
					// Clear operation
					_row.operation = "";
				}
				// Append result into description
				_row.description += string.Format("{0}\n", result);
				// Save
				_man.MainDS.UpdateData();
			}

			public void SetResult( EResultType resultType, string format, params object[] args )
			{
				SetResult( resultType, string.Format( format, args ) );
			}

			#endregion

			#region Progress indicators

			public void IncrementTotalSize( long delta )
			{
				_row.total_size += delta;
				_man.MainDS.UpdateData();
			}

			public void IncrementProcessedSize( long deltaSize )
			{
                // A negative delta is logged as a warning and treated as zero, so processed size
                // never goes down here.
                if (deltaSize < 0)
                {
                    LogFile.AppendToLog(4, LogFile.Severity.Warning, "Current deltaSize {0}", deltaSize);
                    deltaSize = 0;
                }
				_row.processed_size	+= deltaSize;
				// If processed size exceeds the total, the total is raised to match. Progress is
				// then clamped to 0..99, so it never reports 100 before Complete resets it.
				_row.total_size		= Math.Max(_row.total_size, _row.processed_size);
				_row.progress = Math.Max(0, Math.Min(99, MathEx.Percent( _row.processed_size, _row.total_size )));
				_man.MainDS.UpdateData();

                LogFile.AppendToLog(4, "Job progress: {0}%, {1} of {2} bytes, task {3} of {4}", MathEx.Percent(_row.processed_size, _row.total_size), CHumanReadable.FormatWithSeparator(_row.processed_size), CHumanReadable.FormatWithSeparator(_row.total_size), _row.processed_objects, _row.total_objects);
			}

			public void SetProcessedSize( long size )
			{
				// Unlike IncrementProcessedSize, this neither raises total_size nor rejects a
				// negative size; only the progress clamp applies.
				_row.processed_size = 			size;
				_row.progress = Math.Max(0, Math.Min(99, MathEx.Percent(_row.processed_size, _row.total_size)));
				_man.MainDS.UpdateData();
			}

			public void IncrementTotalObjects( int delta )
			{
				_row.total_objects += delta;
				_man.MainDS.UpdateData();
			}

			public void IncrementCurrentObject( int delta )
			{
				_row.processed_objects += delta;
				_man.MainDS.UpdateData();
			}

			public TimeSpan GetTimeRemaining()
			{
				if ( PerformanceRate != 0 ){
                    return new TimeSpan((TotalSize - ProcessedSize) / PerformanceRate * 1024 * 10000);
                }
                else return new TimeSpan();
			}

			#endregion
		
			#region Object creation and access

			public static CDBSession Create( CDBManager man, CDBJob job )
			{
				return Create( man, job, false );
			}

			public static CDBSession Create( CDBManager man, CDBJob job, bool isRetryMode )
			{
				LogFile.AppendToLog(
					1, 
					"Creating job session, jobID {{{0}}}, jobName \"{1}\"", 
					job.Id, job.Name
					);

				// The new row starts in Working status with an empty description. It is added to
				// the table, but UpdateData is not called here.
				MainDs.BSessionsRow row = man.MainDS.BSessions.NewBSessionsRow();
				row.id = Guid.NewGuid();
				row.creation_time = DateTime.Now;
				row.job_id = job.Id;
				row.job_name = job.Name;
				row.job_type = (int) job.Type;
				row.overall_status = (int) EStatus.Working;
				row.description = string.Empty;
				row.is_retry = isRetryMode;
				man.MainDS.BSessions.AddBSessionsRow(row);

				LogFile.AppendToLog(
					1,
					"Job session {{{0}}} has been created",
					row.id.ToString()
					);

				return new CDBSession( man, row );
			}

			public static CDBSession CopyFrom( CDBManager man, CDBSession sessIn )
			{
				MainDs.BSessionsRow row = man.MainDS.BSessions.FindByid(sessIn.Id);
				// An existing row with the same id is overwritten in place; otherwise a new row is
				// filled and added. is_retry is not copied, and UpdateData is not called.
				bool isNewRow = row == null;
				if(isNewRow)				
					row = man.MainDS.BSessions.NewBSessionsRow();
				
				row.id = sessIn.Row.id;
				row.creation_time = sessIn.Row.creation_time;
				row.description = sessIn.Row.description;
				row.end_time = sessIn.Row.end_time;
				if (sessIn.Row.Isjob_idNull())
					row.Setjob_idNull();
				else
					row.job_id = sessIn.Row.job_id;
				row.job_name = sessIn.Row.job_name;
				row.job_type = sessIn.Row.job_type;
				row.operation = sessIn.Row.operation;
				row.overall_status = sessIn.Row.overall_status;
				
				row.processed_objects = sessIn.Row.processed_objects;
				row.processed_size = sessIn.Row.processed_size;
				row.progress = sessIn.Row.progress;
				row.total_objects = sessIn.Row.total_objects;
				row.total_size = sessIn.Row.total_size;
								
				if(isNewRow)
					man.MainDS.BSessions.AddBSessionsRow(row);

				return new CDBSession( man, row );
			}

			public static CDBSession Find( CDBManager man, Guid id )
			{
				MainDs.BSessionsRow row = man.MainDS.BSessions.FindByid(id);
				// Returns null when no row has this id; Get turns that case into a
				// CommonException.
				return row != null ? new CDBSession( man, row ) : null;
			}

			public static CDBSession Get( CDBManager man, Guid id )
			{
				CDBSession sess = Find( man, id );
				if ( sess == null )
					throw new CommonException(
						"Job session with id {{{0}}} was not found", id.ToString() 
						);
				return sess;
			}

			public CDBSession( CDBManager man, MainDs.BSessionsRow row )
			{
				_man = man;
				_row = row;
			}

			public CDBSessionInfos GetTaskSessions()
			{
				return new CDBSessionInfos( _man, _row.GetBSessionInfoRows() );
			}

			public CDBJob FindJob()
			{
				// The job is reached through the row's BJobsRow relation, and only when job_id is
				// not null.
				return _row.Isjob_idNull() ? null : 
					new CDBJob(_man, _row.BJobsRow);
			}

			public CDBJob GetJob()
			{
				CDBJob job = FindJob();
				if( job == null )
					throw new CommonException(
						"Job for session {{{0}}} was not found", _row.id.ToString() );
				return job;
			}

			#endregion

			#region Commit to main database

			/// <summary>
			/// Completes current session. Status become Completed
			/// </summary>
			public void Complete()
			{
				// Update end time
				_row.end_time = DateTime.Now;
				// Reset progress
				_row.progress = 0;
				// Reset operation
				_row.operation = "";
				// Set status
				_row.overall_status = (int) CalcStatus();
				// Get job
				CDBJob j = FindJob();
				// The final status has already been written to the row, so the job's LatestStatus
				// receives that value. Both changes go out in the same UpdateData call below.
				if( j != null )
				{
					// Update job status
					j.LatestStatus = (EStatus) _row.overall_status;
					// Reset control field
					j.Control = CDBJob.EControl.None;
				}
				// Save
				_man.MainDS.UpdateData();

				// write result to log
				CDBSessionInfos tsis = GetTaskSessions();
                LogFile.AppendToLog(1, "Job session {{{0}}} has been completed, status: {1}, {2} of {3} bytes, {4} of {5} tasks, {6} successful, {7} failed, details: \"{8}\"", _row.id, (CDBSession.EStatus)_row.overall_status, CommonTools.CHumanReadable.FormatWithSeparator(_row.processed_size), CommonTools.CHumanReadable.FormatWithSeparator(_row.total_size), _row.total_objects, tsis.Length, tsis.CountByStatus(new CDBSessionInfo.EStatus[1]), tsis.CountByStatus(new CDBSessionInfo.EStatus[]{ CDBSessionInfo.EStatus.Failed }), _row.description);

			}

			/// <summary>
			/// Failures take precedence over warnings: an error reported on this instance or any
			/// failed task session gives Failed. Otherwise any warning, or any task session with
			/// warning status, gives Warning. Only when none of these apply is the result Success.
			/// </summary>
			private EStatus CalcStatus()
			{
				// check error first
				if ( _errors > 0 )
					return EStatus.Failed;
				// check sessions
				if ( GetTaskSessions().CountByStatus( CDBSessionInfo.EStatus.Failed ) > 0 )
					return EStatus.Failed;
				// check warning
				if ( _warnings > 0 )
					return EStatus.Warning;
				// check sessions
				if ( GetTaskSessions().CountByStatus( CDBSessionInfo.EStatus.Warning ) > 0 )
					return EStatus.Warning;
				// Success
				return EStatus.Success;
			}

			/// <summary>
			/// Saves whatever has been changed in the row without using the update methods, such as
			/// Status or IsRetryMode.
			/// </summary>
			public void Save()
			{
				_man.MainDS.UpdateData();
			}

			#endregion

		#endregion

	}

}

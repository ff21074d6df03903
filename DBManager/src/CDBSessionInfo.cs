/*
 * Wraps one row of the BSessionInfo table, which records a single task within a session: object
 * name, status, object and byte counters, operation text, accumulated reason text and timing.
 * Create and CopyFrom add rows to the in-memory table, and Find and Get look rows up by id. Most
 * instance members that change counters or text call UpdateData on the manager's dataset right
 * after the change. A task starts InProgress and ends through Complete, which stamps the end time;
 * rates, durations and remaining time are derived from the stored times and sizes.
 */
using System;
using CommonTools;

namespace DBManager
{
	//*************************************************************************
	public class CDBSessionInfo
	{
		//*************************************************************************
		#region Enums 
		//*************************************************************************
		public enum EStatus: int
		{
			/// <summary>
			/// These values are stored as int in the status column, so each must keep its number.
			/// </summary>
			Success = 0,
			Failed = 2,
			Warning = 3,
			InProgress = 5
		}
		//*************************************************************************
		public enum EMode
		{
			Unknown = 0,
			NetSsh = 1,
			NetNfc = 2,
			VcbSan = 3,
			VcbNbd = 4,
			VcbNbdSsl = 5
		}

		#endregion
		//*************************************************************************
		#region Properties

		public Guid Id
		{
			get { return _row.id; }
		}

		public string ObjectName
		{
			get { return _row.object_name; }
		}

		public CDBObject Object
		{
			get
			{
				// A null parent row means no matching object row exists, so null is returned
				// before any lookup by id.
				if (_row.BObjectsRow == null)
					return null;

				return CDBObject.Get(_man, _row.object_id);
			}
		}

		public void SetObjectId(Guid id)
		{
			_row.object_id = id;
			_man.MainDS.UpdateData();
		}

		public Guid ObjectId
		{
			get 
			{
				if (_row.Isobject_idNull())
					return Guid.Empty;
				return _row.object_id; 
			}
		}

		public EStatus Status
		{
			get { return (EStatus)_row.status; }
		}

		public bool IsCompleted()
		{
			// Every named status except InProgress counts as completed.
			return ((Status == EStatus.Success) || (Status == EStatus.Failed) || (Status == EStatus.Warning));
		}


		public int TotalObjects
		{
			get { return _row.total_objects; }
		}

		public void IncrementTotalObjects(int delta)
		{
			_row.total_objects += delta;
			_man.MainDS.UpdateData();
		}

		public int CurrentObject
		{
			get { return _row.processed_objects; }
		}

		public void IncrementCurrentObject(int deltaObjects)
		{
			_row.processed_objects += deltaObjects;
			_man.MainDS.UpdateData();
		}

		public DateTime CreationTime
		{
			get { return _row.creation_time; }
		}

		public DateTime EndTime
		{
			get { return _row.end_time; }
		}

		public TimeSpan Duration
		{
			get
			{
				// When the end time is earlier than the start, the task is measured against the
				// current clock instead.
				if (EndTime >= CreationTime)
					return EndTime - CreationTime;
				else
					return DateTime.Now - CreationTime;
			}
		}

		public MainDs.BSessionInfoRow Row
		{
			get
			{
				return _row;
			}
		}

		public string Reason
		{
			get 
			{
				if (_row.IsreasonNull() == false)
					return _row.reason; 

				return "";
			}
		}

		public long TotalSize
		{
			get 
			{ 
				return _row.total_size; 
			}
			set
			{
				_row.total_size = value;
			}
		}

		public void IncrementTotalSize(long delta)
		{
			_row.total_size += delta;
			_man.MainDS.UpdateData();
		}

		public void DecrementTotalSize(long delta)
		{
			// Clamps at zero: a total of 100 minus 150 gives 0. This method does not call
			// UpdateData, so the change stays in memory until a later save.
			if(_row.total_size - delta >= 0)
			{
				_row.total_size -= delta;
			}
			else
			{
				_row.total_size = 0;
			}
		}

		public long ProcessedSize
		{
			get { return _row.processed_size; }
		}

		public void IncrementProcessedSize(long deltaSize)
		{
			// A negative delta is logged as a warning and treated as zero, so this method never
			// shrinks the processed size.
			if (deltaSize < 0)
			{
				LogFile.AppendToLog(LogFile.Severity.Warning, "Current deltaSize {0}", deltaSize);
				deltaSize = 0;
			}
			_row.processed_size += deltaSize;
			// Raises the total to at least the processed size. Example: total 100, processed 90
			// and delta 30 give processed 120 and total 120, so processed never exceeds total.
			_row.total_size = Math.Max(TotalSize, ProcessedSize);
			_man.MainDS.UpdateData();

			LogFile.AppendToLog("Task progress: {0}%, {1} of {2} bytes, object {3} of {4}",
				MathEx.Percent(_row.processed_size, _row.total_size),
				CHumanReadable.FormatWithSeparator(_row.processed_size),
				CHumanReadable.FormatWithSeparator(_row.total_size),
				_row.processed_objects,
				_row.total_objects);
		}

		public void SetProcessedSize(long size)
		{
			_row.processed_size = size;
			_man.MainDS.UpdateData();
		}

		public TimeSpan GetTimeRemaining()
		{
			// Uses the whole session's rate, not this task's, with integer division. Example: 2048
			// bytes remaining at a rate of 1024 gives 2, and 2 times 1024 times 10000 is
			// 20,480,000 ticks, about 2.05 seconds. A zero rate yields a zero span.
			if (this.GetSession().PerformanceRate != 0)
				return new TimeSpan(((TotalSize - ProcessedSize) / this.GetSession().PerformanceRate) * 1024 * 10000);
			else
				return new TimeSpan();
		}

		public string Operation
		{
			get 
			{
				return _row.operation;
			}
		}

		public void SetOperation(string operation)
		{
			LogFile.AppendToLog("Task operation: {0}", operation);
			_row.operation = operation;
			_man.MainDS.UpdateData();
		}

		public void SetOperation(string format, params object[] args)
		{
			SetOperation(string.Format(format, args));
		}

		public void SetResult(string result)
		{
			LogFile.AppendToLog("Task result: {0}", result);
			// A null or empty result adds nothing to reason, but the operation is still cleared
			// below.
			if (!string.IsNullOrEmpty(result))
			{
				
				// Each new entry is separated from earlier text by a blank line. Example: reason
				// "" with operation "Copying" and result "Done" becomes "Copying\nDone\n"; a
				// second result "Err" with no operation then gives "Copying\nDone\n\nErr\n".
				if (!string.IsNullOrEmpty(_row.reason))
				{
					_row.reason = _row.reason + "\n";
				}
				if (string.IsNullOrEmpty(_row.operation))
				{
					_row.reason += String.Format("{0}\n", result);
				}
				else
				{
					_row.reason += String.Format("{0}\n{1}\n", _row.operation, result);
				}
			}

			_row.operation = "";
			_man.MainDS.UpdateData();
		}

        public void SetResult(string format, params object[] args)
		{
			SetResult(String.Format(format, args));
		}

		public long PerformanceRate
		{
			get
			{
				// Gives bytes per second over the elapsed time, which ends at EndTime once the
				// task is completed and at the current time while it runs. Example: 10,485,760
				// bytes over 10 seconds gives 1,048,576.
				DateTime endTime = IsCompleted() ? EndTime : DateTime.Now;
				double totalSeconds = (endTime - CreationTime).TotalSeconds;
				// Zero or negative elapsed time returns 0 instead of dividing by it.
				if(totalSeconds <= 0.0)
				{
					return 0;
				}
				return (long)(ProcessedSize / totalSeconds);
			}
		}

		public EMode Mode
		{
			get
			{
				return (EMode)_row.mode;
			}
		}

		private static EMode GetMode(CDBJob.EType jobType, CDBJob.VCBModes vcbModes, CDBHost.EProtocol hostProtocol)
		{
			// A network job whose host protocol is neither Nfc nor Ssh falls through to the VCB
			// check, and any unmatched combination ends as Unknown.
			if (CDBJob.IsNetwork(jobType))
			{
				switch (hostProtocol)
				{
					case CDBHost.EProtocol.Nfc:
						return EMode.NetNfc;
					case CDBHost.EProtocol.Ssh:
						return EMode.NetSsh;
				}
			}
			if (CDBJob.IsVcb(jobType))
			{
				switch (vcbModes)
				{
					case CDBJob.VCBModes.NBD:
						return EMode.VcbNbd;
					case CDBJob.VCBModes.SAN:
						return EMode.VcbSan;
					case CDBJob.VCBModes.NBDSSL:
						return EMode.VcbNbdSsl;
				}
			}
			return EMode.Unknown;
		}

		/// <summary>
		/// Kept in this wrapper rather than in the row, so a new wrapper for the same task starts
		/// with it false.
		/// </summary>
		private bool _vssFailed;

		public bool VssFailed
		{
			get
			{
				return _vssFailed;
			}
		}

		public void SetVssFailed(Exception ex)
		{
			if (_vssFailed)
			{
				// don't write the error into the log more than once
				return;
			}

			LogFile.AppendToLog("VSS errors are ignored");
			// Records the exception text in reason through SetResult, which also clears the
			// current operation and saves.
			this.SetResult(CCatcher.FormatMessage(ex));

			_vssFailed = true;
		}

		#endregion
		//*************************************************************************
		#region Navigation

		public CDBSession GetSession()
		{
			return new CDBSession(_man, _row.BSessionsRow);
		}

		#endregion
		//*************************************************************************
		#region Methods
		//*************************************************************************
		public void SetMode(CDBJob job, CDBHost host)
		{
			// No UpdateData call here, so the mode persists only on a later save.
			_row.mode = (int)GetMode(job.Type, job.VcbMode, host.GetActualProtocol());
		}

		public static CDBSessionInfo Create(CDBSession sess, string objectName, CDBBackup backup)
		{
			LogFile.AppendToLog("Creating task session, sessionID {{{0}}}", sess.Id.ToString());

			MainDs.BSessionInfoRow row = sess.DBManager.MainDS.BSessionInfo.NewBSessionInfoRow();
			row.id = Guid.NewGuid();
			row.session_id = sess.Id;
			row.creation_time = DateTime.Now;
			row.object_name = objectName;
			row.reason = String.Empty;
			// New tasks start InProgress, which is what lets Complete(status, description) take
			// effect later. The row is added to the table but not saved here.
			row.status = (int)CDBSessionInfo.EStatus.InProgress;

			if (backup != null)
			{
				row.backup_id = backup.Id;
			}

			sess.DBManager.MainDS.BSessionInfo.AddBSessionInfoRow(row);

			LogFile.AppendToLog("Task session {{{0}}} has been created", row.id.ToString());
			return new CDBSessionInfo(sess.DBManager, row);

		}

		public static CDBSessionInfo CopyFrom(CDBManager man, CDBSessionInfo sessInfIn)
		{
			// Works as an upsert by id: an existing row with the same id is overwritten, otherwise
			// a new row is filled and then added.
			MainDs.BSessionInfoRow row = man.MainDS.BSessionInfo.FindByid(sessInfIn.Id);

			bool isNewRow = false;
			if (row == null)
			{
				row = man.MainDS.BSessionInfo.NewBSessionInfoRow();
				isNewRow = true;
			}
			row.id                = sessInfIn.Row.id;
			// Nullable columns are copied only when set, so on an existing row a null source value
			// leaves the old value in place.
			if (!sessInfIn.Row.Isbackup_idNull())
				row.backup_id         = sessInfIn.Row.backup_id;
			row.creation_time     = sessInfIn.Row.creation_time;
			row.end_time          = sessInfIn.Row.end_time;
			if (!sessInfIn.Row.Isobject_idNull())
				row.object_id         = sessInfIn.Row.object_id;
			row.object_name       = sessInfIn.Row.object_name;
			row.operation         = sessInfIn.Row.operation;
			row.processed_objects = sessInfIn.Row.processed_objects;
			row.processed_size    = sessInfIn.Row.processed_size;
			row.reason            = sessInfIn.Row.reason;
			row.session_id        = sessInfIn.Row.session_id;
			row.status            = sessInfIn.Row.status;
			row.total_objects     = sessInfIn.Row.total_objects;
			row.total_size        = sessInfIn.Row.total_size;

			if (isNewRow)
				man.MainDS.BSessionInfo.AddBSessionInfoRow(row);

			return new CDBSessionInfo(man, row);

		}

		public static CDBSessionInfo Get(CDBManager man, System.Guid id)
		{
			CDBSessionInfo si = Find(man, id);
			if (si == null)
				throw new CommonException("JobInfo session with id {{{0}}} was not found", id.ToString());
			return si;
		}
		
		public static CDBSessionInfo Find(CDBManager man, System.Guid id)
		{
			MainDs.BSessionInfoRow job = man.MainDS.BSessionInfo.FindByid(id);
			if (job != null)
				return new CDBSessionInfo(man, job);
			else
				return null;
		}

		public CDBSessionInfo(CDBManager man, MainDs.BSessionInfoRow row)
		{
			_man = man;
			_row = row;
		}

		#endregion
		//*********************************************************************
		#region Public interface
		//*********************************************************************
		public void Complete(EStatus status)
		{
			_row.status = (int)status;
			_row.end_time = DateTime.Now;
			_row.operation = "";
			_man.MainDS.UpdateData();

			LogFile.AppendToLog("Task session {{{0}}} has been completed, status: {1}, {2} of {3} bytes, {4} of {5} objects, details: \"{6}\"",
				_row.id, status.ToString(), CHumanReadable.FormatWithSeparator(_row.processed_size), CHumanReadable.FormatWithSeparator(_row.total_size), _row.processed_objects, _row.total_objects, _row.reason);
		}

		public void Complete(EStatus status, string description)
		{
			// Only the first completion of an InProgress task takes effect and later calls are
			// ignored, whereas Complete(status) alone always overwrites the status and end time.
			if (this.Status != EStatus.InProgress)
			{
				return;
			}

			SetResult(description);
			Complete(status);
		}

		public void Save()
		{
			_man.MainDS.UpdateData();
		}

		#endregion 
		//*************************************************************************
		private CDBManager _man;
		private MainDs.BSessionInfoRow _row;
	}
}

using System;
using System.Collections.Generic;
using CommonTools;
using DBManager;

namespace SyraVo
{
	/// <summary>
	/// One object of a job as the job engine processes it: the object's host, its reference (a VI
	/// managed object, a host id for a whole host, or a path for file copy) and its VSS options.
	/// </summary>
	public class CJobTask
	{
		private CDBObjectInJob _objectInJob;
		private CDBObject _object;

		public CDBHost ObjectHost
		{
			get { return _object.Host; }
		}

		public string ObjectID
		{
			get { return _object.ObjectId; }
		}

		public string ObjectName
		{
			get { return _object.Name; }
		}

		/// <summary>
		/// The object's location in the inventory when the job stored one, else its name.
		/// </summary>
		public string DisplayObjectName
		{
			get { return string.IsNullOrEmpty(_objectInJob.Location) ? _object.Name : _objectInJob.Location; }
		}

		public string viObjectType
		{
			get { return _object.ViType; }
		}

		public CVssOptions VssOptions
		{
			get { return _objectInJob.GetEffectiveVssOptions(); }
		}

		public CJobTask(CDBObjectInJob objectInJob, CDBObject obj)
		{
			_objectInJob = objectInJob;
			_object = obj;
		}

		/// <summary>
		/// One task per object of the job, in the order they are stored.
		/// </summary>
		public static List<CJobTask> CreateTasksFromJob(CDBJob job)
		{
			List<CJobTask> tasks = new List<CJobTask>();
			foreach (CDBObjectInJob objectInJob in CDBObjectsInJobs.GetAll(job.DBManager, job))
			{
				CDBObject obj = objectInJob.FindObject();
				if (obj == null)
				{
					LogFile.AppendToLog(LogFile.LM_INFO, "Job entry {{{0}}} holds no object and is skipped", objectInJob.Id);
					continue;
				}
				tasks.Add(new CJobTask(objectInJob, obj));
			}
			return tasks;
		}
	}
}

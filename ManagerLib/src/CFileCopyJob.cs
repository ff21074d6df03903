using System;
using System.Collections.Generic;
using AgentProvider;
using CommonTools;
using DBManager;
using IxreRex;

namespace SyraVo
{
	/// <summary>
	/// Runs a file copy job: every file or folder of the job is copied from its host into the
	/// job's target folder on the target host, through an agent pair (server on the source
	/// host, client on the target host). Each object gets its own task session.
	/// </summary>
	public static class CFileCopyJob
	{
		private const string AGENT_NAME = "CylenoAgent";

		public static void Execute(CDBJob job, CDBSession jobSess, List<CJobTask> tasks)
		{
			CDBHost targetHost = job.GetTargetHost();
			jobSess.IncrementTotalObjects(tasks.Count);

			foreach (CJobTask task in tasks)
			{
				CheckStop(job, jobSess);
				jobSess.IncrementCurrentObject(1);
				jobSess.SetOperation("Processing object \"{0}\" ({1} of {2})", task.ObjectName, jobSess.CurrentObject, jobSess.TotalObjects);

				CDBSessionInfo taskSess = CDBSessionInfo.Create(jobSess, task.ObjectName, null);
				try
				{
					CopyObject(job, jobSess, taskSess, task, targetHost);
					taskSess.SetOperation("");
					taskSess.Complete(CDBSessionInfo.EStatus.Success);
				}
				catch (TerminatedException e)
				{
					taskSess.Complete(CDBSessionInfo.EStatus.Failed, CCatcher.FormatMessage(e));
					throw;
				}
				catch (Exception e)
				{
					// A failed object fails its task session only; the other objects are still
					// copied.
					CCatcher.Write(e);
					taskSess.Complete(CDBSessionInfo.EStatus.Failed, CCatcher.FormatMessage(e));
				}
				job.DBManager.Save();
			}
		}

		private static void CopyObject(CDBJob job, CDBSession jobSess, CDBSessionInfo taskSess, CJobTask task, CDBHost targetHost)
		{
			taskSess.SetOperation("Connecting");
			using (IFileCommander fcSource = FileCommanderFactory.GetCommander(task.ObjectHost))
			using (IFileCommander fcTarget = FileCommanderFactory.GetCommander(targetHost))
			{
				string source = task.ObjectID;
				string sourceDir = fcSource.GetDir(source);
				string name = CSoapPath.IsLink(source) ? CSoapPath.CreateFromLink(source).Name : source.Substring(sourceDir.Length).Trim('/', '\\');
				FSItem item = FindItem(fcSource, sourceDir, name);
				if (item == null)
				{
					throw new CommonException("Object \"{0}\" was not found on the host \"{1}\"", fcSource.LinkToDisplayPath(source), task.ObjectHost.Name);
				}

				taskSess.SetOperation("Retrieving file list");
				List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
				List<string> dirs = new List<string>();
				string target = fcTarget.CombinePath(job.TargetDir, name);
				long totalSize = 0;
				if (item.IsDir)
				{
					totalSize = ListDir(fcSource, fcTarget, source, target, files, dirs);
				}
				else
				{
					dirs.Add(job.TargetDir);
					files.Add(new KeyValuePair<string, string>(source, target));
					totalSize = item.Size;
				}
				taskSess.IncrementTotalObjects(files.Count);
				taskSess.IncrementTotalSize(totalSize);
				jobSess.IncrementTotalSize(totalSize);

				taskSess.SetOperation("Creating target folders");
				foreach (string dir in dirs)
				{
					fcTarget.CreateDir(dir);
				}

				taskSess.SetOperation("Starting agents");
				using (BackupClient client = ClientFactoryEx.StartClientServer(task.ObjectHost, targetHost, true, AGENT_NAME))
				{
					// Progress comes as a percentage of the current file, so only the growth
					// since the last event is added.
					long copied = 0;
					EventHandler<CopyEventArgs> onProgress = delegate(object o, CopyEventArgs args)
					{
						long toAdd = args.Size * args.Progress / 100 - copied;
						taskSess.IncrementProcessedSize(toAdd);
						jobSess.IncrementProcessedSize(toAdd);
						copied += toAdd;
					};
					client.OnCopyProgress += onProgress;
					foreach (KeyValuePair<string, string> file in files)
					{
						CheckStop(job, jobSess);
						taskSess.IncrementCurrentObject(1);
						taskSess.SetOperation("Copying file \"{0}\"", fcSource.LinkToDisplayPath(file.Key));
						copied = 0;
						client.Get(fcSource.LinkToAgentPath(file.Key), fcTarget.LinkToAgentPath(file.Value));
					}
					client.OnCopyProgress -= onProgress;
				}
			}
		}

		private static FSItem FindItem(IFileCommander fc, string dir, string name)
		{
			foreach (FSItem item in fc.GetContent(dir))
			{
				if (item.Name == name)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Collects the files of a folder tree with their target paths and the target folders to
		/// create, empty ones included; returns the total size of the files.
		/// </summary>
		private static long ListDir(IFileCommander fcSource, IFileCommander fcTarget, string source, string target,
			List<KeyValuePair<string, string>> files, List<string> dirs)
		{
			long size = 0;
			dirs.Add(target);
			foreach (FSItem item in fcSource.GetContent(source))
			{
				string itemSource = fcSource.CombinePath(source, item.Name);
				string itemTarget = fcTarget.CombinePath(target, item.Name);
				if (item.IsDir)
				{
					size += ListDir(fcSource, fcTarget, itemSource, itemTarget, files, dirs);
				}
				else
				{
					files.Add(new KeyValuePair<string, string>(itemSource, itemTarget));
					size += item.Size;
				}
			}
			return size;
		}

		private static void CheckStop(CDBJob job, CDBSession jobSess)
		{
			job.LoadControl();
			if (job.Control == CDBJob.EControl.Stop)
			{
				jobSess.Status = CDBSession.EStatus.Stopping;
				jobSess.Save();
				throw new TerminatedByUserException();
			}
		}
	}
}

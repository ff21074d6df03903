using System;
using System.Collections.Generic;
using DBManager;
using CommonTools;
using static DBManager.MainDs;
using IxreRex;

namespace SyraVo
{
	/// <summary>
	/// The builder class intended for expanding of CJobTasksTable into CVmTasksTable
	/// </summary>
	internal static class CVmTaskBuilder
	{
		
		/// <summary>
		/// Class intended to detect a duplicate Virtual Machines 
		/// in both cases of processing selected folders and the same time there are VMs themselfs
		/// </summary>
		class CVmSet
		{
			CommonTools.Set<string> vmRefs = new Set<string>();

			/// <summary>
			/// Method intended for control a duplicates of Virtual machines
			/// </summary>
			/// <param name="vmTask">task of the virtual machine to check</param>
			/// <returns>true if the machine already exists in the list</returns>
			public bool CheckExists(CVmTask vmTask)
			{
				// Tasks without a VM are never recorded, so two of them are never treated as
				// duplicates.
				if (vmTask.Vm == null)
				{
					// stop checking for taskObjects
					return false;
				}
				// The key joins the host id and the VM ref, so the same ref on two hosts counts as
				// two machines.
				if (vmRefs.Exist(vmTask.Host.Id.ToString() + vmTask.Vm.Ref))
				{
                    LogFile.AppendToLog(LogFile.LM_INFO, "VM \"{0}\" ({1}) already exists in the VM's list", vmTask.Vm.Name, vmTask.Vm.Ref);
					return true;
				}
				else
				{
					// record exists vm ref
					vmRefs.Add(vmTask.Host.Id.ToString() + vmTask.Vm.Ref);
					return false;
				}
			}
		}

		/// <summary>
		/// Keeps one hierarchy per host id for a single build, so jobs with several tasks on the
		/// same host open only one SOAP connection.
		/// </summary>
		class CHierarchyCache
		{
			Dictionary<Guid, CHierarchy> _hierarchies = new Dictionary<Guid, CHierarchy>();

			public CHierarchy Get(CDBHost host)
			{
				CHierarchy hierarchy;
				if (!_hierarchies.TryGetValue(host.Id, out hierarchy))
				{
					using (CSoapConnection conn = SSoapConnection.Create(host))
					{
						hierarchy = conn.GetHierarchy();
						// A failed GetHierarchy throws before the add, so the host stays uncached
						// and the next task for it tries again.
						_hierarchies.Add(host.Id, hierarchy);
					}
				}
				return hierarchy;
			}
		}
		
		/// <summary>
		/// Umbrella for building a list of Virtual machines for each Job's tasks 
		/// </summary>
		public static List<CVmTask> BuildVmTasks(List<CJobTask> jobTasks, CDBJob job, CDBSession jobSess)
		{
			List<CVmTask> vmTasksList = new List<CVmTask>();
			// One set spans all job tasks, so a VM reached through both a folder and directly is
			// added only once, the first time it is seen.
			CVmSet vmSet = new CVmSet(); // helper for processing duplicates
			CHierarchyCache hierarchies = new CHierarchyCache();

			foreach (CJobTask jobTask in jobTasks)
			{
                jobSess.SetOperation("Analyzing object \"{0}\" ({1}), host \"{2}\"", jobTask.DisplayObjectName, jobTask.ObjectID, jobTask.ObjectHost.Name);
                // A failing task only turns into a session warning, and the remaining tasks are
                // still expanded.
                try
                {
                    CContainerEntity rootEntity = (CContainerEntity)hierarchies.Get(jobTask.ObjectHost).RawDatacenterTree();
                    List<CVmTask> vmTasks = BuildVmTasks(jobTask, rootEntity, job, jobSess);
                    foreach (CVmTask vmTask in vmTasks)
                    {
                        // if there is no such virtual machine, we can add it directly to the cycle tasks list
                        if (!vmSet.CheckExists(vmTask))
                        {
                            vmTasksList.Add(vmTask);
                        }
                    }
                }
                catch (Exception e)
                {
                    CCatcher.Write(e);
                    jobSess.SetResult(CDBSession.EResultType.Warning, CCatcher.FormatMessage(e));
                }
			}

			return vmTasksList;
		}

		private static List<CVmTask> BuildVmTasks(CJobTask jobTask, CContainerEntity rootEntity, CDBJob job, CDBSession jobSess)
		{
			if (string.IsNullOrEmpty(jobTask.ObjectID))
			{
				throw new CommonException("Object id(ref) is not set for object \"{0}\"", jobTask.ObjectName);
			}
			List<CVmTask> list = new List<CVmTask>();
			foreach (CVm vm in BuildVmList(jobTask, rootEntity, jobSess))
			{
				// The template option is checked first, so with templates off a template is only
				// logged, even in VCB mode.
				if (vm.IsTemplate && !job.GetOptions().Templates)
				{
					LogFile.AppendToLog(LogFile.LM_INFO, "Skipping template \"{0}\" ({1}) because template backup option is not enabled.", vm.Name, vm.Ref);
				}
				else if (vm.IsTemplate && job.IsVcb())
				{
					// Templates with the option on but a VCB job are reported as session errors
					// and left out; the loop goes on.
					jobSess.SetResult(CDBSession.EResultType.Error, "Unable to process template \"{0}\" ({1}) in VCB backup mode.", vm.Name, vm.Ref);
				}
				else
				{
					list.Add(new CVmTask(jobTask, vm));
				}
			}
			return list;		
		}

		private static List<CVm> BuildVmList(CJobTask jobTask, CContainerEntity rootEntity, CDBSession jobSess)
		{
			List<CVm> vmList = new List<CVm>();
			// An id shaped like a GUID (8-4-4-4-12 characters) selects every VM in the host tree
			// instead of one managed object.
			if (System.Text.RegularExpressions.Regex.IsMatch(jobTask.ObjectID, ".{8}-.{4}-.{4}-.{4}-.{12}"))
			{
				jobSess.SetOperation("Retrieving host \"{0}\" objects", jobTask.ObjectHost.Name);
				vmList.AddRange(CHierarchyHelper.SearchByType<CVm>(rootEntity, CEntity.EType.VirtualMachine));
			}
			else // managed object (id) specified
			{
				// Anything other than a VM or a container in the hierarchy is rejected below.
				CEntity managedObject = rootEntity.FindChild(jobTask.ObjectID, CEntity.String2Type(jobTask.viObjectType), true);
				if (managedObject == null)
				{
					throw new CommonException("Object \"{0}\" (ref \"{1}\") was not found in hierarchy", jobTask.ObjectName, jobTask.ObjectID);
				}

				if (managedObject is CVm)
				{
					vmList.Add(managedObject as CVm);
				}
				else if (managedObject is CContainerEntity)
				{
					vmList.AddRange(CHierarchyHelper.SearchByType<CVm>(managedObject, CEntity.EType.VirtualMachine));
				}
				else
				{
					throw new CommonException("Unexpected object type \"{0}\"", managedObject.Type.ToString());
				}
			}
			return vmList;
		}
	}
}

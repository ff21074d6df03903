/*
 * Static helpers over CEntity trees such as those CHierarchy builds, reading children from
 * CContainerEntity.Childs. Every search runs depth-first, checks a child before its subtree, and
 * never tests the starting entity itself. The Find and Search methods return null or an empty list
 * when nothing matches, and the Get methods wrap them to throw CommonException instead. VM lookup
 * by vmx path, VM logging and cluster lookup are built on these searches.
 */
using System;
using System.Collections.Generic;

namespace IxreRex
{
	public class CHierarchyHelper
	{
		/// <summary>
		/// Collects every descendant that is a CI, at any depth, in depth-first pre-order. A
		/// non-container start gives an empty list.
		/// </summary>
		public static List<CI> SearchByTypeInfo<CI>(CEntity parent) where CI : CEntity
		{
			List<CI> retVal = new List<CI>();
			if (!(parent is CContainerEntity))
				return retVal;
			foreach (CEntity ce in (parent as CContainerEntity).Childs)
			{
				if (ce is CI)
					retVal.Add((CI)ce);
				retVal.AddRange(SearchByTypeInfo<CI>(ce));
			}
			return retVal;
		}
		/// <summary>
		/// Matches on the EType tag rather than the CLR type. The cast throws InvalidCastException
		/// if a matching entity is not a CI.
		/// </summary>
		public static List<CI> SearchByType<CI>(CEntity parent, CEntity.EType type) where CI : CEntity
		{
			List<CI> retVal = new List<CI>();
			if (!(parent is CContainerEntity))
				return retVal;
			foreach (CEntity ce in (parent as CContainerEntity).Childs)
			{
				if (ce.Type == type)
					retVal.Add((CI)ce);
				retVal.AddRange(SearchByType<CI>(ce, type));
			}
			return retVal;
		}

		/// <summary>
		/// Returns the first VM, in search order, whose vmx ScPath equals vmxScPath ignoring case.
		/// VMs without a resolved vmx file never match.
		/// </summary>
		public static CVm FindVmByVmxScPath(CEntity parent, string vmxScPath)
		{
			List<CVm> vms = SearchByType<CVm>(parent, CEntity.EType.VirtualMachine);
			foreach (CVm vm in vms)
				if (vm.VmxFile != null && 0 == string.Compare(vm.VmxFile.ScPath, vmxScPath, true))
					return vm;
			return null;
		}

		/// <summary>
		/// Any failure while reading or logging, such as a VM without a host, is handed to
		/// CCatcher.Write. Lines written before the failure stay in the log.
		/// </summary>
		public static void LogVmDataNoThrow(CVm vm)
		{
			try
			{
				CommonTools.LogFile.AppendToLog(1, "VM information: name \"{0}\", ref \"{1}\", uuid \"{2}\", host \"{3}\", resourcePool \"{4}\", connectionState \"{5}\", powerState \"{6}\", template \"{7}\"",
					vm.Name, vm.Ref, vm.Uuid, vm.Host.Name, vm.ResourcePool, vm.ConnectionState.ToString(), vm.PowerState.ToString(), vm.IsTemplate.ToString());
				if (vm.VmxFile != null)
					CommonTools.LogFile.AppendToLog(2, "VMX file: \"{0}\"", vm.VmxFile.FullName);
				foreach (CSoapPath soapPath in vm.ConfigFiles)
					CommonTools.LogFile.AppendToLog(2, "Config file: \"{0}\"", soapPath.FullName);
				foreach (CSoapPath soapPath in vm.LogFiles)
					CommonTools.LogFile.AppendToLog(2, "Log file: \"{0}\"", soapPath.FullName);
				foreach (CSoapPath soapPath in vm.SnapshotFiles)
					CommonTools.LogFile.AppendToLog(2, "Snapshot file: \"{0}\"", soapPath.FullName);
				foreach (CVirtualDisk vd in vm.Disks)
					CommonTools.LogFile.AppendToLog(2, vd.GetInfo());
			}
			catch (Exception exception)
			{
				CommonTools.CCatcher.Write(exception);
			}
		}

		public static CEntity GetFirstChildByName(CEntity parent, string name, bool recursive)
		{
			CEntity retVal = FindFirstChildByName(parent, name, recursive);
			if (retVal == null)
				// Child not found, generate an exception
				throw new CommonTools.CommonException(
					"Child {0} for object {1} ({2}) was not found", name, parent.Name, parent.Ref);
			return retVal;
		}
		/// <summary>
		/// With recursive true, each child's whole subtree is searched before the next sibling.
		/// Names are compared exactly and case-sensitively.
		/// </summary>
		public static CEntity FindFirstChildByName(CEntity parent, string name, bool recursive)
		{
			// get the container entity object from this object
			if (!(parent is CContainerEntity))
				return null;
			foreach (CEntity child in (parent as CContainerEntity).Childs)
			{
				if (child.Name == name)
					return child;
				else
					if (recursive)
				{
					CEntity item = FindFirstChildByName(child, name, recursive);
					if (item != null)
						return item;
				}
			}
			return null;
		}
		public static CEntity GetFirstChildByNameAndType(CEntity parent, string name, CEntity.EType type, bool recursive)
		{
			CEntity retVal = FindFirstChildByNameAndType(parent, name, type, recursive);
			if (retVal == null)
				// Child not found, generate an exception
				throw new CommonTools.CommonException(
					"Child {0} for object {1} ({2}) was not found", name, parent.Name, parent.Ref);
			return retVal;
		}
		/// <summary>
		/// Both the name and the EType must match for a child to be returned.
		/// </summary>
		public static CEntity FindFirstChildByNameAndType(CEntity parent, string name, CEntity.EType type, bool recursive)
		{
			// get the container entity object from this object
			if (!(parent is CContainerEntity))
				return null;
			foreach (CEntity child in (parent as CContainerEntity).Childs)
			{
				if (child.Name == name && child.Type == type)
					return child;
				else
					if (recursive)
				{
					CEntity item = FindFirstChildByNameAndType(child, name, type, recursive);
					if (item != null)
						return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Prefers a ComputeResource ancestor and falls back to a ClusterComputeResource one. It
		/// then looks the found reference up again under root through GetChild.
		/// </summary>
		public static ComputeResource GetParentCluster(CEntity root, CEntity entity)
		{
			ComputeResource parent = entity.FindParent(CEntity.EType.ComputeResource) as ComputeResource;
			if (parent != null)
				parent = (ComputeResource) root.GetChild(parent.Ref, CEntity.EType.ComputeResource, true);
			else
			{
				parent = (ComputeResource) entity.GetParent(CEntity.EType.ClusterComputeResource);
				parent = (ComputeResource)root.GetChild(parent.Ref, CEntity.EType.ClusterComputeResource, true);
			}
			return parent;
		}
	}
}

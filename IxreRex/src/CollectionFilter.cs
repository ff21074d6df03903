/*
 * Flattens an EntityCollection for a given host type by removing hierarchy levels. A level is
 * either the entry at index 0 or every entry of one type under a parent of another type. Each
 * removal reattaches the removed entry's children to its parent, so the remaining entries stay
 * connected.
 */
using System;
using System.Collections.Generic;
using VimApi;

using CommonTools;

namespace IxreRex
{
	public static class CollectionFilter
	{
		public static EntityCollection Apply(EntityCollection ec, CSoapConnection.EHostType hostType)
		{
			switch (hostType)
			{
				// Order matters here. Once folders under datacenters are removed, the compute
				// resources they held hang on the datacenter and are caught by the next pass.
				case CSoapConnection.EHostType.VC:
					//-------------------- removing Vendor level
					if (ec.Count > 0)
						RemoveEntity(0, ec);
					//-------------------- removing datacenters
					RemoveEntitiesByType("Folder", "Datacenter", ec);
					//-------------------- removing unused "ComputeResource" objects
					RemoveEntitiesByType("ComputeResource", "Datacenter", ec);
					RemoveEntitiesByType("ComputeResource", "Folder", ec);
					break;
				case CSoapConnection.EHostType.ESX:
				case CSoapConnection.EHostType.ESXi:
				case CSoapConnection.EHostType.GSX:
					//-------------------- removing datacenters
					RemoveEntitiesByType("Folder", "Datacenter", ec);
					//-------------------- removing unused "ComputeResource" objects
					if (ec.Count > 0)
						RemoveEntity(0, ec);
					//-------------------- removing Host level
					if (ec.Count > 0)
						RemoveEntity(0, ec);
					break;
			}
			// Host types without a case return the collection unchanged.
			return ec;
		}
		public static EntityCollection ApplySelected(EntityCollection ec, CSoapConnection.EHostType hostType)
		{
			switch (hostType)
			{
				case CSoapConnection.EHostType.VC:
					//-------------------- removing datacenters
					RemoveEntitiesByType("Folder", "Datacenter", ec);
					//-------------------- removing Host level
					if (ec.Count > 0)
						RemoveEntity(0, ec);
					break;
				case CSoapConnection.EHostType.ESX:
				case CSoapConnection.EHostType.ESXi:
					//-------------------- removing datacenters
					RemoveEntitiesByType("Folder", "Datacenter", ec);
					//-------------------- removing unused "ComputeResource" objects
					if (ec.Count > 0)
						RemoveEntity(0, ec);
					//-------------------- removing Host level
					if (ec.Count > 0)
						RemoveEntity(0, ec);
					break;
			}
			return ec;
		}

		static void RemoveEntitiesByType(string remEntityType, string parentEntityType, EntityCollection ec)
		{
			List<int> remIndexes = new List<int>();
			for (int i = 0; i < ec.Count; i++)
				if (ec[i].Type == remEntityType &&
				    ec[i].ParentRef != null &&
					ec[ec[i].ParentRef].Type == parentEntityType)
					remIndexes.Add(i);
			// Indexes are collected first and removed from highest to lowest, so each removal
			// leaves the smaller indexes still valid.
			for (int i = remIndexes.Count - 1; i >= 0; i--)
				RemoveEntity(remIndexes[i], ec);
		}

		static void RemoveEntity(int remIndex, EntityCollection ec)
		{
			string remRef = ec[remIndex].Ref;

			// search new reference
			string newRef = null;
			// The new parent is sought only among earlier entries, and the last match wins. If
			// none precedes, the children become top-level with a null ParentRef. Example:
			// removing folder F whose parent R is at index 0 makes F's children point to R.
			for(int index=0; index<remIndex; index++)
				if(ec[index].Ref == ec[remIndex].ParentRef)
					newRef = ec[index].Ref;

			// delete the record
			ec.RemoveAt(remIndex);

			// find all record with removed ref
			foreach(SoapEntity se in ec)
				if(se.ParentRef == remRef)
					se.ParentRef = newRef;
		}
	}
}

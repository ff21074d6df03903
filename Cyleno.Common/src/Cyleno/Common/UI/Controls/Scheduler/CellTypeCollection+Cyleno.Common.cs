/*
 * Holds the cell types of one SchedulerCtrl and calls its InternalUpdateCellTypes after each Add
 * and Remove made through this class. FindByID returns the first cell with a matching ID, or null
 * if none matches.
 */
using System.Collections.Generic;

namespace Cyleno.Common.UI.Controls.Scheduler
{
	public class CellTypeCollection : System.Collections.CollectionBase
	{
		public CellTypeCollection(SchedulerCtrl owner)
		{
			m_owner = owner;
		}

		public CellType this[int index]
		{
			get
			{
				return (CellType)this.List[index];
			}
		}

		public void Add(CellType cell)
		{
			List.Add(cell);
			m_owner.InternalUpdateCellTypes();
		}

		public void Remove(CellType cell)
		{
			List.Remove(cell);
			m_owner.InternalUpdateCellTypes();
		}

		public CellType FindByID(int id)
		{
			foreach (CellType cell in List)
			{
				if (cell.ID == id)
					return cell;
			}
			return null;
		}

		private SchedulerCtrl m_owner;
	}
}

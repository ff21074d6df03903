using System.Drawing;
using System.Windows.Forms;

namespace Cyleno.Common.UI.Controls.Scheduler
{
	/// <summary>
	/// The week grid editor: its legend shows one colour box and one radio button per cell type.
	/// </summary>
	public class SchedulerCtrl : UserControl
	{
		private readonly CellTypeCollection m_cellTypes;
		private readonly FlowLayoutPanel m_legend;

		public SchedulerCtrl()
		{
			m_cellTypes = new CellTypeCollection(this);
			m_legend = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			Controls.Add(m_legend);
		}

		public CellTypeCollection CellTypes
		{
			get { return m_cellTypes; }
		}

		/// <summary>
		/// Rebuilds the legend after the cell types changed.
		/// </summary>
		internal void InternalUpdateCellTypes()
		{
			m_legend.Controls.Clear();
			foreach (CellType cell in m_cellTypes)
			{
				if (!cell.ControlCreated)
				{
					cell.ImageControl = new Panel { Size = new Size(16, 16), BorderStyle = BorderStyle.FixedSingle };
					cell.TextControl = new RadioButton { Text = cell.DisplayName, AutoSize = true };
				}
				cell.ImageControl.BackColor = cell.BackColor;
				m_legend.Controls.Add(cell.ImageControl);
				m_legend.Controls.Add(cell.TextControl);
			}
		}
	}
}

/*
 * Describes one kind of scheduler cell: a fixed ID and display name, a settable background color,
 * and the image and radio-button controls kept for it. ControlCreated reports whether the
 * radio-button control has been assigned yet.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Cyleno.Common.UI.Controls.Scheduler
{
	public class CellType
	{
		public CellType(int id, string displayName)
		{
			m_id = id;
			m_displayName = displayName;
		}

		public int ID
		{
			get
			{
				return m_id;
			}
		}

		/// <summary>
		/// The DefaultValue attribute only guides designers and serialization. The field itself
		/// starts as Color.Empty, not DarkBlue.
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Color), "DarkBlue")]
		public Color BackColor
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string DisplayName
		{
			get
			{
				return m_displayName;
			}
		}

		internal bool ControlCreated
		{
			get
			{
				return m_ctrlText != null;
			}
		}

		internal Control ImageControl
		{
			get
			{
				return m_ctrlImage;
			}
			set
			{
				m_ctrlImage = value;
			}
		}

		internal RadioButton TextControl
		{
			get
			{
				return m_ctrlText;
			}
			set
			{
				m_ctrlText = value;
			}
		}

		private int m_id;
		private string m_displayName;
		private Color m_color;
		private Control m_ctrlImage;
		private RadioButton m_ctrlText;
	}
}

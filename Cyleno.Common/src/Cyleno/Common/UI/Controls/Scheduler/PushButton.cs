using System;
using System.Windows.Forms;

namespace Cyleno.Common.UI.Controls.Scheduler
{
	/// <summary>
	/// A button that stays pushed. A press pushes it; with AutoPop it pops up again on release.
	/// </summary>
	public class PushButton : Control
	{
		private bool m_pushed;
		private bool m_autoPop = true;

		public event EventHandler PushStateChanged;

		public PushButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public bool AutoPop
		{
			get { return m_autoPop; }
			set { m_autoPop = value; }
		}

		public bool Pushed
		{
			get { return m_pushed; }
			set
			{
				if (m_pushed == value)
				{
					return;
				}
				m_pushed = value;
				Invalidate();
				if (PushStateChanged != null)
				{
					PushStateChanged(this, EventArgs.Empty);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				Pushed = true;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_autoPop)
			{
				Pushed = false;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ControlPaint.DrawButton(e.Graphics, ClientRectangle, m_pushed ? ButtonState.Pushed : ButtonState.Normal);
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
		}
	}
}

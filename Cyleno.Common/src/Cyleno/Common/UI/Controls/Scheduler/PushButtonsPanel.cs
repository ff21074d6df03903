/*
 * A panel that accepts only PushButton children and lets the user drag across them to push a
 * contiguous run. Its own ControlCollection subscribes to each added button's mouse and push-state
 * events and routes them to the panel's Internal methods. Mouse down records the starting button
 * and clears the selection. Mouse moves push every button whose position along the long axis lies
 * between the start and the button under the cursor. Losing capture releases all buttons.
 * Push-state changes keep SelectedButtons in step and raise PushStateChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Cyleno.Common.UI.Controls.Scheduler
{
	internal class PushButtonsPanel : Panel
	{
		private List<PushButton> m_selectedBtns;

		public event EventHandler PushStateChanged;

		public PushButtonsPanel()
		{
			m_selectedBtns = new List<PushButton>();
		}

		protected virtual void OnPushStateChanged()
		{
			if (PushStateChanged != null)
				PushStateChanged(this, EventArgs.Empty);
		}

		public bool IsVertical
		{
			get
			{
				// A panel taller than it is wide is treated as vertical; a square panel counts as
				// horizontal.
				return (this.Height > this.Width);
			}
		}

		public List<PushButton> SelectedButtons
		{
			get
			{
				return m_selectedBtns;
			}
		}

		/// <summary>
		/// Returning the custom collection makes every Controls.Add go through the PushButton check
		/// and event wiring below.
		/// </summary>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new ControlCollection(this);
		}

		public class ControlCollection : Control.ControlCollection 
		{
			public ControlCollection(Control ctrl)
				: base(ctrl)
			{ }

			public new PushButtonsPanel Owner
			{
				get
				{
					return (PushButtonsPanel)base.Owner;
				}
			}

			public override void Add(Control value)
			{
				PushButton btn = value as PushButton;

				// Any child other than a PushButton is rejected with ArgumentException.
				if (btn == null)
					throw new ArgumentException("Adding invalid type of control");

				btn.AutoPop = false;
                btn.MouseDown += new MouseEventHandler(btn_MouseDown);
				btn.MouseMove += new MouseEventHandler(btn_MouseMove);
				btn.MouseCaptureChanged += new EventHandler(btn_MouseCaptureChanged);
				btn.PushStateChanged += new EventHandler(btn_PushStateChanged);

				base.Add(btn);

			}

			private void btn_PushStateChanged(object sender, EventArgs e)
			{
				Owner.InternalPushStateChanged((PushButton)sender);
			}

			private void btn_MouseMove(object sender, MouseEventArgs e)
			{
				Owner.InternalMouseMove(e.Location);
			}

			private void btn_MouseDown(object sender, MouseEventArgs e)
			{
				Owner.InternalMouseDown((PushButton)sender);
			}

			private void btn_MouseCaptureChanged(object sender, EventArgs e)
			{
				Owner.InternalMouseCaptureChanged((PushButton)sender);
			}
		}

		private PushButton m_btnFirstPushed;
		private bool m_susspendSelectionChanges;

		internal void InternalMouseDown(PushButton btn)
		{
			m_btnFirstPushed = btn;
			m_selectedBtns.Clear();
		}

		internal void InternalMouseMove(Point position)
		{
			if (m_btnFirstPushed != null)
			{ //mouse is down and captured by 'btn'
				// Uses the current screen cursor position converted to panel coordinates rather
				// than the event location, which is relative to the button that holds the capture.
				PushButton btnUnderPos = GetChildAtPoint(this.PointToClient(Control.MousePosition)) as PushButton;
				
				if (btnUnderPos != null)
				{
					int front = IsVertical ? m_btnFirstPushed.Location.Y 
											: m_btnFirstPushed.Location.X;

					int rear = IsVertical ? btnUnderPos.Location.Y 
										  : btnUnderPos.Location.X;

					// Orders the two coordinates so front is the smaller: front 90 and rear 30
					// become front 30 and rear 90.
					if (front > rear)
					{ //swap values
						front ^= rear;
						rear ^= front;
						front ^= rear;
					}

					//change pushed state of buttons
					foreach (PushButton btn in this.Controls)
					{
						// Dragging horizontally from a button at X=30 to one at X=90 pushes the
						// buttons at X 30 through 90 and releases all the others.
						btn.Pushed = (IsVertical ? btn.Location.Y >= front : btn.Location.X >= front)
									&& (IsVertical ? btn.Location.Y <= rear : btn.Location.X <= rear);
					}
				}
			}
		}

		internal void InternalMouseCaptureChanged(PushButton btn)
		{
			try
			{
				PushButton btnUnderPos = GetChildAtPoint(this.PointToClient(Control.MousePosition)) as PushButton;

				// When the release happens over a button, selection updates are suspended, so the
				// unpushing below leaves SelectedButtons holding the dragged run. A release
				// outside the buttons lets each unpush remove its button from the selection.
				if (btnUnderPos != null)
				{
					m_susspendSelectionChanges = true;
				}

				foreach (Control ctrl in this.Controls)
				{
					((PushButton)ctrl).Pushed = false;
				}

				m_btnFirstPushed = null;
			}
			finally
			{
				// Always cleared, even if releasing a button throws, so later push changes update
				// the selection again.
				m_susspendSelectionChanges = false;
			}
		}

		internal void InternalPushStateChanged(PushButton btn)
		{
			if (!m_susspendSelectionChanges)
				ChangeSelection(btn);

			OnPushStateChanged();
		}

		private void ChangeSelection(PushButton btn)
		{
			if (btn.Pushed)
			{
				// The Contains check keeps a button from being added twice when it reports being
				// pushed more than once.
				if (!m_selectedBtns.Contains(btn))
				{
					m_selectedBtns.Add(btn);
				}
			}
			else
			{
				m_selectedBtns.Remove(btn);
			}
		}
	}
}

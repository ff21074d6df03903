using System.Drawing;
using System.Windows.Forms;
using Cyleno.Common.UI;

namespace Cyleno.Common
{
	/// <summary>
	/// A message box that answers with an Answer and offers "Do not ask me again".
	/// </summary>
	public class QuestionForm : Form
	{
		private Answer m_answer;
		private readonly CheckBox m_doNotAsk;

		public QuestionForm(QuestionFormSettings settings, Answer defaultAnswer)
		{
			m_answer = defaultAnswer;
			Text = settings.Caption ?? Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			TableLayoutPanel layout = new TableLayoutPanel();
			layout.AutoSize = true;
			layout.ColumnCount = 2;
			layout.Padding = new Padding(10);

			Icon icon = GetIcon(settings.IconType);
			if (icon != null)
			{
				layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
			}
			layout.Controls.Add(new Label { Text = settings.Text, AutoSize = true, MaximumSize = new Size(400, 0) }, 1, 0);

			m_doNotAsk = new CheckBox { Text = "Do not ask me again", AutoSize = true };
			layout.Controls.Add(m_doNotAsk, 1, 1);

			FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			switch (settings.AnswerTypes)
			{
				case AnswerTypes.OK:
					AddButton(buttons, "OK", Answer.OK, defaultAnswer);
					break;
				case AnswerTypes.YesNoCancel:
					AddButton(buttons, "Cancel", Answer.Cancel, defaultAnswer);
					AddButton(buttons, "No", Answer.No, defaultAnswer);
					AddButton(buttons, "Yes", Answer.Yes, defaultAnswer);
					break;
				default:
					AddButton(buttons, "No", Answer.No, defaultAnswer);
					AddButton(buttons, "Yes", Answer.Yes, defaultAnswer);
					break;
			}
			layout.Controls.Add(buttons, 1, 2);
			Controls.Add(layout);
		}

		public bool DoNotShowDialogAgain
		{
			get { return m_doNotAsk.Checked; }
		}

		/// <summary>
		/// Closing the window without a button gives the default answer.
		/// </summary>
		public new Answer ShowDialog()
		{
			base.ShowDialog();
			return m_answer;
		}

		private void AddButton(FlowLayoutPanel panel, string text, Answer answer, Answer defaultAnswer)
		{
			Button button = new Button { Text = text };
			button.Click += delegate { m_answer = answer; Close(); };
			panel.Controls.Add(button);
			if (answer == defaultAnswer)
			{
				AcceptButton = button;
			}
		}

		private static Icon GetIcon(MessageBoxIcon iconType)
		{
			switch (iconType)
			{
				case MessageBoxIcon.Question: return SystemIcons.Question;
				case MessageBoxIcon.Exclamation: return SystemIcons.Exclamation;
				case MessageBoxIcon.Asterisk: return SystemIcons.Asterisk;
				case MessageBoxIcon.Hand: return SystemIcons.Hand;
			}
			return null;
		}
	}
}

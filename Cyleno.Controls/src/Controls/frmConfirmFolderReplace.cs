namespace Cyleno.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Cyleno.ESX.IO;

    /// <summary>
    /// "Confirm Folder Replace": the target already has a folder of the copied folder's name.
    /// Yes copies into it once (Unknown: later file clashes are still asked), Yes to All copies
    /// into it and replaces without asking, No skips the folder, Cancel stops the copy.
    /// </summary>
    public class frmConfirmFolderReplace : Form
    {
        private EConfirmFileReplace _result = EConfirmFileReplace.Cancel;

        public frmConfirmFolderReplace(string folderName)
            : this("Confirm Folder Replace",
                "This folder already contains a folder named '" + folderName + "'.\n\n"
                + "If the files in the existing folder have the same name as files in the folder "
                + "you are copying, they will be replaced. Do you still want to copy the folder?", 150)
        {
        }

        /// <summary>
        /// The layout both replace questions share (frmFileReplaceDialog asks about a file): the
        /// picture, the question, and the four answers under it.
        /// </summary>
        protected frmConfirmFolderReplace(string caption, string question, int height)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(430, height);
            PictureBox picture = new PictureBox();
            picture.Image = Cyleno.Controls.Properties.Resources.FolderReplace;
            picture.SetBounds(10, 10, 48, 48);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            Label label = new Label();
            label.SetBounds(70, 10, 350, height - 55);
            label.Text = question;
            Controls.Add(picture);
            Controls.Add(label);
            AddButton("&Yes", EConfirmFileReplace.Unknown, 10, height - 35);
            AddButton("Yes to &All", EConfirmFileReplace.YesToAll, 115, height - 35);
            AddButton("&No", EConfirmFileReplace.No, 220, height - 35);
            AddButton("Cancel", EConfirmFileReplace.Cancel, 325, height - 35);
        }

        public EConfirmFileReplace Result
        {
            get { return _result; }
        }

        private void AddButton(string text, EConfirmFileReplace result, int x, int y)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, 95, 25);
            button.Click += delegate { _result = result; DialogResult = DialogResult.OK; };
            Controls.Add(button);
        }
    }
}

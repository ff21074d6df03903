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
        {
            Text = "Confirm Folder Replace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(430, 150);
            PictureBox picture = new PictureBox();
            picture.Image = Cyleno.Controls.Properties.Resources.FolderReplace;
            picture.SetBounds(10, 10, 48, 48);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            Label label = new Label();
            label.SetBounds(70, 10, 350, 95);
            label.Text = "This folder already contains a folder named '" + folderName + "'.\n\n"
                + "If the files in the existing folder have the same name as files in the folder "
                + "you are copying, they will be replaced. Do you still want to copy the folder?";
            Controls.Add(picture);
            Controls.Add(label);
            AddButton("&Yes", EConfirmFileReplace.Unknown, 10);
            AddButton("Yes to &All", EConfirmFileReplace.YesToAll, 115);
            AddButton("&No", EConfirmFileReplace.No, 220);
            AddButton("Cancel", EConfirmFileReplace.Cancel, 325);
        }

        public EConfirmFileReplace Result
        {
            get { return _result; }
        }

        private void AddButton(string text, EConfirmFileReplace result, int x)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, 115, 95, 25);
            button.Click += delegate { _result = result; DialogResult = DialogResult.OK; };
            Controls.Add(button);
        }
    }
}

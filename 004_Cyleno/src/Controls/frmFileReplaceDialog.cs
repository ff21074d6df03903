namespace Cyleno.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Cyleno.ESX.IO;

    /// <summary>
    /// "Confirm File Replace": asks whether the file being copied replaces the one already in
    /// the target folder. Yes gives Unknown, which FileCopyManager takes as "replace this one and
    /// ask again at the next clash"; Yes to All, No and Cancel give their own values.
    /// </summary>
    public class frmFileReplaceDialog : Form
    {
        private EConfirmFileReplace _result = EConfirmFileReplace.Cancel;

        private frmFileReplaceDialog(IFileInfo parCopyFile, IFileInfo parTargetFile)
        {
            Text = "Confirm File Replace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(430, 190);
            PictureBox picture = new PictureBox();
            picture.Image = Cyleno.Controls.Properties.Resources.FolderReplace;
            picture.SetBounds(10, 10, 48, 48);
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            Label label = new Label();
            label.SetBounds(70, 10, 350, 135);
            label.Text = "This folder already contains a file named '" + parTargetFile.Name + "'.\n\n"
                + "Would you like to replace the existing file\n    "
                + parTargetFile.Size + " bytes, modified " + parTargetFile.Changed + "\n\n"
                + "with this one?\n    "
                + parCopyFile.Size + " bytes, modified " + parCopyFile.Changed;
            Controls.Add(picture);
            Controls.Add(label);
            AddButton("&Yes", EConfirmFileReplace.Unknown, 10);
            AddButton("Yes to &All", EConfirmFileReplace.YesToAll, 115);
            AddButton("&No", EConfirmFileReplace.No, 220);
            AddButton("Cancel", EConfirmFileReplace.Cancel, 325);
        }

        private void AddButton(string text, EConfirmFileReplace result, int x)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, 155, 95, 25);
            button.Click += delegate { _result = result; DialogResult = DialogResult.OK; };
            Controls.Add(button);
        }

        /// <summary>
        /// Shows the question modally on the thread of the first open form (the copy asks from
        /// its worker thread) and returns the answer; closing the window cancels.
        /// </summary>
        public static EConfirmFileReplace FileReplaceDialog(IFileInfo parCopyFile, IFileInfo parTargetFile)
        {
            Form owner = System.Windows.Forms.Application.OpenForms.Count > 0 ? System.Windows.Forms.Application.OpenForms[0] : null;
            if (owner != null && owner.InvokeRequired)
                return (EConfirmFileReplace)owner.Invoke(new Func<IFileInfo, IFileInfo, EConfirmFileReplace>(FileReplaceDialog), parCopyFile, parTargetFile);
            using (frmFileReplaceDialog form = new frmFileReplaceDialog(parCopyFile, parTargetFile))
            {
                form.ShowDialog();
                return form._result;
            }
        }
    }
}

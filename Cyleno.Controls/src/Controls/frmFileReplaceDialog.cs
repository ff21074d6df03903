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
    public class frmFileReplaceDialog : frmConfirmFolderReplace
    {
        private frmFileReplaceDialog(IFileInfo parCopyFile, IFileInfo parTargetFile)
            : base("Confirm File Replace",
                "This folder already contains a file named '" + parTargetFile.Name + "'.\n\n"
                + "Would you like to replace the existing file\n    "
                + parTargetFile.Size + " bytes, modified " + parTargetFile.Changed + "\n\n"
                + "with this one?\n    "
                + parCopyFile.Size + " bytes, modified " + parCopyFile.Changed, 190)
        {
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
                return form.Result;
            }
        }
    }
}

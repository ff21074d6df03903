using System.Windows.Forms;
using Cyleno.Common.Properties;

namespace Cyleno.Common
{
	/// <summary>
	/// Asks the user to confirm a delete; true for Yes.
	/// </summary>
	public static class CConfirmer
	{
		public static bool ConfirmFileDelete(string name)
		{
			return Ask(name + "\n\n" + Resources.ConfirmMultiDeleteWarning, Resources.ConfirmFileDeleteCaption);
		}

		public static bool ConfirmFolderDelete(string name)
		{
			return Ask(Resources.ConfirmDeleteWarning, string.Format(Resources.ConfirmFolderDeleteCaption, name));
		}

		public static bool ConfirmMultipleDelete(int count)
		{
			return Ask(Resources.ConfirmMultiDeleteWarning, string.Format("{0} ({1})", Resources.ConfirmMultiFileDeleteCaption, count));
		}

		private static bool Ask(string text, string caption)
		{
			return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}
	}
}

using System.Windows.Forms;

namespace SyraVo
{
    /// <summary>
    /// Check parent information
    /// </summary>
    public class CCheckParentInfo
    {
        /// <summary>
        /// System item
        /// </summary>
        private IFileSystemItem _item = null;
        /// <summary>
        /// The item whose placement under the target folder is checked.
        /// </summary>
        public IFileSystemItem Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Folder item
        /// </summary>
        private IFolderItem _targer = null;
        public IFolderItem Target
        {
            get { return _targer; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="targer"></param>
        public CCheckParentInfo(IFileSystemItem item, IFolderItem targer)
        {
            _item = item;
            _targer = targer;
        }
    }
}

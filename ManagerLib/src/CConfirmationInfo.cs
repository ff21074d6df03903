using System;

namespace SyraVo
{
    /// <summary>
    /// Confirmation information
    /// </summary>
    public class CConfirmationInfo
    {
        /// <summary>
        /// Display type
        /// </summary>
        private EConfirmationDisplayType _type = EConfirmationDisplayType.None;
        /// <summary>
        /// Tells how the confirmation is shown for the two items it compares.
        /// </summary>
        public EConfirmationDisplayType Type
        {
            get { return _type; }
        }
        
        /// <summary>
        /// Source
        /// </summary>
        private IFileSystemItem _item1 = null;
        public IFileSystemItem Item1
        {
            get { return _item1; }
        }
        
        /// <summary>
        /// Target
        /// </summary>
        private IFileSystemItem _item2 = null;
        public IFileSystemItem Item2
        {
            get { return _item2; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        public CConfirmationInfo(EConfirmationDisplayType type, IFileSystemItem item1, IFileSystemItem item2)
        {
            // Item1 is the source and Item2 the target, as the field summaries say.
            _type = type;
            _item1 = item1;
            _item2 = item2;
        }
    }
}

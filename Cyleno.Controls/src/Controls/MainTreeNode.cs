/*
 * Tree node base that carries a VisualItemType tag telling node kinds apart; subclasses may
 * override NodeType to compute it.
 */
namespace Cyleno.Controls
{
    using System.Windows.Forms;

    public class MainTreeNode : TreeNode
    {
        /// <summary>
        /// Remains Unknown unless set.
        /// </summary>
        private VisualItemType _nodeType = VisualItemType.Unknown;

        public MainTreeNode(TreeNode tn)
        {
        }

        public MainTreeNode()
        {
        }

        public MainTreeNode(string text) : base(text)
        {
        }

        public virtual VisualItemType NodeType
        {
            get { return _nodeType; }
            set { _nodeType = value; }
        }
    }
}

namespace Cyleno.Controls
{
    using System.Collections.Generic;

    /// <summary>
    /// Items shared between the panes of the host window while copying, dragging and pasting.
    /// ItemsToDelete holds, one by one, what a move must remove once its copy has ended.
    /// </summary>
    public class PublicBuffer
    {
        public object CopyItem;
        public object DragItem;
        public object DropItem;
        public object PasteItem;

        private List<object> _itemsToDelete = new List<object>();

        public object ItemsToDelete
        {
            get { return _itemsToDelete; }
        }

        /// <summary>
        /// An array adds each of its elements.
        /// </summary>
        public void AddItemsToDelete(object parItem)
        {
            object[] items = parItem as object[];
            if (items != null)
                _itemsToDelete.AddRange(items);
            else
                _itemsToDelete.Add(parItem);
        }

        public void Clear()
        {
            CopyItem = null;
            DragItem = null;
            DropItem = null;
            PasteItem = null;
            _itemsToDelete.Clear();
        }
    }
}

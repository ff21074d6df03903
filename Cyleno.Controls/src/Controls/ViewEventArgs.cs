namespace Cyleno.Controls
{
    using System;
    using System.Windows.Forms;

    public class ViewEventArgs : EventArgs
    {
        public readonly View View;

        public ViewEventArgs(View parView)
        {
            View = parView;
        }
    }
}

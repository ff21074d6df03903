namespace Cyleno.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A ListView whose columns can be hidden. Bit n of ColumnsVisible stands for the n-th column
    /// the designer added (see ViewESXColumns); hidden columns are taken out of Columns, so the
    /// rows' cells line up with the columns shown.
    /// </summary>
    public class CylenoListView : ListView
    {
        public delegate void AfterColumnsSetDelegate(object sender, ColumnsSetEventArgs arg);

        public class ColumnsSetEventArgs : EventArgs
        {
            public readonly int ColumnsVisible;

            public ColumnsSetEventArgs(int parColumnsVisible)
            {
                ColumnsVisible = parColumnsVisible;
            }
        }

        public event AfterColumnsSetDelegate AfterColumnsSet;

        private List<ColumnHeader> _allColumns;
        private int _columnsVisible = (int)ViewESXColumns.All;
        private bool _autoSave;

        [DefaultValue(false)]
        public bool AutoSave
        {
            get { return _autoSave; }
            set { _autoSave = value; }
        }

        [DefaultValue(255)]
        public int ColumnsVisible
        {
            get { return _columnsVisible; }
            set
            {
                if (_allColumns == null)
                {
                    _allColumns = new List<ColumnHeader>();
                    foreach (ColumnHeader ch in Columns)
                        _allColumns.Add(ch);
                }
                _columnsVisible = value;
                BeginUpdate();
                Columns.Clear();
                for (int i = 0; i < _allColumns.Count; i++)
                {
                    if ((value & (1 << i)) != 0)
                        Columns.Add(_allColumns[i]);
                }
                EndUpdate();
                if (AfterColumnsSet != null)
                    AfterColumnsSet(this, new ColumnsSetEventArgs(value));
            }
        }

        /// <summary>
        /// Lets the user tick the columns to show; the first column always stays.
        /// </summary>
        public void SelectColumnsVisible(string parCaption)
        {
            if (_allColumns == null)
                ColumnsVisible = _columnsVisible;
            using (Form form = new Form())
            {
                form.Text = "Choose Details";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new System.Drawing.Size(300, 260);
                Label label = new Label();
                label.Text = parCaption;
                label.SetBounds(10, 10, 280, 32);
                CheckedListBox list = new CheckedListBox();
                list.CheckOnClick = true;
                list.SetBounds(10, 46, 280, 170);
                for (int i = 0; i < _allColumns.Count; i++)
                    list.Items.Add(_allColumns[i].Text, (_columnsVisible & (1 << i)) != 0);
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(130, 225, 75, 25);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(215, 225, 75, 25);
                form.Controls.AddRange(new Control[] { label, list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    int mask = 1;
                    for (int i = 1; i < list.Items.Count; i++)
                    {
                        if (list.GetItemChecked(i))
                            mask |= 1 << i;
                    }
                    ColumnsVisible = mask;
                }
            }
        }
    }
}

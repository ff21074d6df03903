namespace Cyleno.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Properties dialog of an ESX file or folder: read/write/execute for owner, group and others
    /// (chmod), owner and group (chown), and for a folder whether to apply to its contents.
    /// Permissions gives the three octal digits, for example "755".
    /// </summary>
    public class FormRights : Form
    {
        private CheckBox[] _bits = new CheckBox[9];
        private TextBox _textOctal = new TextBox();
        private TextBox _textOwner = new TextBox();
        private TextBox _textGroup = new TextBox();
        private CheckBox _checkRecursive = new CheckBox();
        private bool _updating;

        public FormRights(string name, bool isDirectory, string modeRaw, string owner, string group)
        {
            Text = name + " Properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(330, 270);

            AddLabel("Name:", 10, 12);
            AddLabel(name, 80, 12);
            string[] who = { "Owner", "Group", "Others" };
            string[] what = { "Read", "Write", "Execute" };
            for (int c = 0; c < 3; c++)
                AddLabel(what[c], 80 + c * 70, 40);
            for (int r = 0; r < 3; r++)
            {
                AddLabel(who[r] + ":", 10, 62 + r * 24);
                for (int c = 0; c < 3; c++)
                {
                    CheckBox cb = new CheckBox();
                    cb.SetBounds(95 + c * 70, 58 + r * 24, 20, 20);
                    cb.CheckedChanged += new EventHandler(bit_CheckedChanged);
                    _bits[r * 3 + c] = cb;
                    Controls.Add(cb);
                }
            }
            AddLabel("Octal:", 10, 140);
            _textOctal.SetBounds(80, 137, 60, 20);
            _textOctal.MaxLength = 3;
            _textOctal.TextChanged += new EventHandler(textOctal_TextChanged);
            Controls.Add(_textOctal);
            AddLabel("Owner:", 10, 168);
            _textOwner.SetBounds(80, 165, 110, 20);
            _textOwner.Text = owner;
            Controls.Add(_textOwner);
            AddLabel("Group:", 10, 196);
            _textGroup.SetBounds(80, 193, 110, 20);
            _textGroup.Text = group;
            Controls.Add(_textGroup);
            _checkRecursive.Text = "Apply to enclosed files and folders";
            _checkRecursive.SetBounds(10, 218, 310, 20);
            _checkRecursive.Enabled = isDirectory;
            Controls.Add(_checkRecursive);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(160, 240, 75, 25);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(245, 240, 75, 25);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            // modeRaw holds four octal digits ("0755"); the last three are shown.
            string mode = (modeRaw ?? string.Empty).Trim();
            _textOctal.Text = mode.Length > 3 ? mode.Substring(mode.Length - 3) : mode.PadLeft(3, '0');
        }

        public string Permissions
        {
            get { return _textOctal.Text; }
        }

        public string FileOwner
        {
            get { return _textOwner.Text; }
        }

        public string Group
        {
            get { return _textGroup.Text; }
        }

        public bool ApplyRecursively
        {
            get { return _checkRecursive.Checked; }
        }

        private void AddLabel(string text, int x, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Location = new Point(x, y);
            Controls.Add(label);
        }

        private void bit_CheckedChanged(object sender, EventArgs e)
        {
            if (_updating) return;
            _updating = true;
            string octal = string.Empty;
            for (int r = 0; r < 3; r++)
            {
                int digit = 0;
                for (int c = 0; c < 3; c++)
                {
                    if (_bits[r * 3 + c].Checked)
                        digit |= 4 >> c;
                }
                octal += digit.ToString();
            }
            _textOctal.Text = octal;
            _updating = false;
        }

        private void textOctal_TextChanged(object sender, EventArgs e)
        {
            if (_updating) return;
            string octal = _textOctal.Text;
            if (octal.Length != 3) return;
            _updating = true;
            for (int r = 0; r < 3; r++)
            {
                int digit = octal[r] - '0';
                for (int c = 0; c < 3; c++)
                    _bits[r * 3 + c].Checked = digit >= 0 && digit <= 7 && (digit & (4 >> c)) != 0;
            }
            _updating = false;
        }
    }
}

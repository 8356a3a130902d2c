using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// The suggestion list shown under the active cell of a MyGrid: the words cached for the
    /// column while typing, or the recognised phrases of voice input. It is the voice input's
    /// SpeechListBox, so releasing the right button over it confirms a spoken result.
    /// </summary>
    internal class InputBox : UserControls.SpeechListBox
    {
        private const int maxShownItems = 8;
        private bool inputable = true;

        public InputBox()
        {
            this.Visible = false;
            this.TabStop = false;
            this.IntegralHeight = false;
            if (Ins.fontContent != null)
            {
                this.Font = Ins.fontContent;
            }
        }

        /// <summary>
        /// Whether the list may be offered and may fill the cell.
        /// </summary>
        public bool Inputable
        {
            get { return inputable; }
            set { inputable = value; }
        }

        /// <summary>
        /// The list is on screen with something to choose.
        /// </summary>
        public bool Visual
        {
            get { return this.Visible && this.Items.Count > 0; }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The grid the box is shown in is the one its choices go to.
            MyGrid grid = this.Parent as MyGrid;
            if (grid != null)
            {
                this.Grid = grid;
            }
        }

        public void SetListItems(string[] items)
        {
            this.BeginUpdate();
            this.Items.Clear();
            this.Items.AddRange(items);
            this.EndUpdate();
            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Shows the list just under the active cell, or above it when there is no room below.
        /// </summary>
        public void Shown()
        {
            if (!inputable || this.Grid == null || this.Items.Count == 0)
            {
                this.Visible = false;
                return;
            }
            Rectangle cell = this.Grid.ActiveCell.Bounds;
            int height = Math.Min(this.Items.Count, maxShownItems) * this.ItemHeight + 4;
            int width = Math.Max(cell.Width, 120);
            int y = cell.Bottom;
            if (y + height > this.Grid.ClientSize.Height && cell.Top - height >= 0)
            {
                y = cell.Top - height;
            }
            this.SetBounds(cell.Left, y, width, height);
            this.Visible = true;
            this.BringToFront();
        }

        public void Hidden()
        {
            this.Visible = false;
        }

        /// <summary>
        /// Selects the first item that starts with the typed text, or whose pinyin initials start
        /// with those of the typed text; nothing is selected when no item matches.
        /// </summary>
        public void BeginSelect(string typed)
        {
            int index = -1;
            if (typed != null && typed.Trim().Length > 0)
            {
                typed = typed.TrimStart();
                string spell = Common.GetSpellCode(typed);
                for (int k = 0; k < this.Items.Count; k++)
                {
                    string item = this.Items[k].ToString();
                    if (item.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase) || Common.GetSpellCode(item).StartsWith(spell))
                    {
                        index = k;
                        break;
                    }
                }
            }
            this.SelectedIndex = index;
        }

        /// <summary>
        /// Selects the first item: for voice input that is the best recognised phrase.
        /// </summary>
        public void BeginSelect()
        {
            this.SelectedIndex = this.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// Puts the selected item into the active cell and closes the list.
        /// </summary>
        public void SelectItem()
        {
            if (inputable && this.Grid != null && this.SelectedIndex >= 0)
            {
                this.Grid.ActiveCell.Text = this.SelectedItem.ToString();
            }
            this.Visible = false;
        }

        /// <summary>
        /// Moves the mouse pointer onto the selected item (the first when none is selected).
        /// </summary>
        public void SetCursor()
        {
            if (!this.Visible || this.Items.Count == 0)
            {
                return;
            }
            Rectangle item = this.GetItemRectangle(this.SelectedIndex < 0 ? 0 : this.SelectedIndex);
            Cursor.Position = this.PointToScreen(new Point(item.Left + item.Width / 2, item.Top + item.Height / 2));
        }
    }
}

/*
 * Handles cell entry, undo records, the suggestion box and finding rows by date for the grid.
 * KeyDown and KeyPress start an edit and keep the cell's old text in stringOldText. Return tidies
 * spaces and, with auto recording on, fills item, price and sum from payService. LeaveCell turns
 * the change, or an '=' formula, into undo records through PushInput and PushAutoInput, and the
 * shared textBuffer field carries text between these steps. For dates, ComparedDate maps a date to
 * a comparable number per unit, PosRange halves the date column between rStart and rEnd, PosLeft
 * and PosRight narrow to the first and last matching row, and DocPos selects the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using System.Security.Cryptography;
using System.Media;
using System.Speech.Recognition;
using System.Windows.Forms;
using System.Data.SQLite;
using FlexCell;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic.Devices;
using FileIO = Microsoft.VisualBasic.FileIO.FileSystem;

namespace ExcelPlus
{
    internal partial class MyGrid : FlexCell.Grid
    {
        #region 方法

        /// <summary>
        /// Selects the rows of this grid that fall in the period shown in row row of the navigation
        /// grid gridA, then scrolls to them. Column 1 holds a year for Year, or "year-period" for
        /// Quarter, Month and Week. Those three are packed as (year &lt;&lt; 16) + period, so
        /// "2023-04" gives 2023·65536+4 = 132579332. Day rows take their date from listDatePos
        /// instead. None with Both asks PosRange for both ends with no fallback.
        /// </summary>
        protected internal void DocPos(int row, GridBase gridA)
        {
            // Any exception ends the call quietly. Period text that does not parse fails before
            // the selection is touched.
            try
            {
                // Row 0 and the last row of the navigation grid (全部) are rejected, so only the
                // period rows 1 to Rows-2 can position.
                if (row < 1 || row + 2 > gridA.Rows)
                {
                    return;
                }
                // textBuffer is a shared field, so whatever it held before is overwritten here.
                textBuffer = gridA.Cell(row, 1).Text;
                // The split parts are used only by the Quarter, Month and Week cases; Year parses
                // the whole text.
                string[] strs = textBuffer.Split(new char[] { '-' });
                RowRange rowRange = new RowRange();
                uint year;
                uint period;
                switch (enumDatePos)
                {
                    case DateUnitEnum.Year:
                        // A Year row holds only the year, so it is parsed whole and turned into 1
                        // January of that year; ComparedDate then compares by year alone.
                        this.PosRange(DateUnitEnum.Year, new DateTime(int.Parse(textBuffer), 1, 1), ref rowRange, PosWhenNoneEnum.None, PosRangeEnum.Both);
                        break;
                    case DateUnitEnum.Quarter:
                        year = uint.Parse(strs[0]);
                        period = uint.Parse(strs[1]);
                        this.PosRange(DateUnitEnum.Quarter, (year << 16) + period, ref rowRange, PosWhenNoneEnum.None, PosRangeEnum.Both);
                        break;
                    case DateUnitEnum.Month:
                        year = uint.Parse(strs[0]);
                        period = uint.Parse(strs[1]);
                        this.PosRange(DateUnitEnum.Month, (year << 16) + period, ref rowRange, PosWhenNoneEnum.None, PosRangeEnum.Both);
                        break;
                    case DateUnitEnum.Week:
                        year = uint.Parse(strs[0]);
                        period = uint.Parse(strs[1]);
                        this.PosRange(DateUnitEnum.Week, (year << 16) + period, ref rowRange, PosWhenNoneEnum.None, PosRangeEnum.Both);
                        break;
                    case DateUnitEnum.Day:
                        // listDatePos starts at index 0 while period rows start at row 1, hence
                        // row - 1.
                        this.PosRange(DateUnitEnum.Day, this.listDatePos[row - 1].Date, ref rowRange, PosWhenNoneEnum.None, PosRangeEnum.Both);
                        break;
                }
                // If PosRange found nothing under PosWhenNoneEnum.None, rowRange still spans
                // rStart to rEnd, so that whole span is selected.
                this.SelectedRange.FirstRow = rowRange.FirstRow;
                this.SelectedRange.LastRow = rowRange.LastRow;
                // Redraw is off while scrolling and selecting, so the grid repaints once, at
                // Refresh.
                base.AutoRedraw = false;
                // Puts the row just above the first selected row at the top of the view.
                base.TopRow = this.SelectedRange.FirstRow - 1;
                // Selects columns 1 to Cols-1, which is every column past column 0.
                this.SelectCells(this.SelectedRange.FirstRow, 1, this.SelectedRange.LastRow, base.Cols - 1);
                // hSum is the amount column, -1 when there is none; the subtotal is shown only for
                // a real column.
                int col = this.hSum;
                if (col != -1)
                {
                    frmMain.label_Common.Text = this.SelectedRange.FirstRow + " - " + this.SelectedRange.LastRow;
                    // Subtotal of the amount column over the selected rows, with two decimals.
                    this.form.label_Sum.Text = "金额小计：" + this.Sum(col, this.SelectedRange).ToString("f2");
                }
                else
                {
                    frmMain.label_Common.Text = this.SelectedRange.FirstRow + " - " + this.SelectedRange.LastRow;
                }
                base.AutoRedraw = true;
                this.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scrolls so the row just above the selection's first row is the top visible row.
        /// </summary>
        protected internal void GoTop()
        {
            base.TopRow = base.Selection.FirstRow - 1;
        }

        /// <summary>
        /// Scrolls so the selection's last row shows near the bottom. For example, TopRow 10,
        /// BottomRow 30 and last selected row 100 give TopRow 82. With the same view height the
        /// view then ends at row 102, two rows past the selection.
        /// </summary>
        protected internal void GoBottom()
        {
            base.TopRow = base.Selection.LastRow + base.TopRow + 2 - base.BottomRow;
        }

        /// <summary>
        /// PickPosDate(0) runs before ChangeNavMode, so the navigation grid is rebuilt from the
        /// state PickPosDate leaves.
        /// </summary>
        protected internal void RefreshDatePosList(GridBase grid)
        {
            this.PickPosDate(0);
            this.ChangeNavMode(grid);
        }

        /// <summary>
        /// Drops leading spaces and shrinks every run of inner spaces to one; a trailing run leaves
        /// one space. E.g. "  a   b " gives "a b ". Input made only of spaces yields null, not "".
        /// The shared textBuffer field is reused for the result, so its earlier value is lost.
        /// </summary>
        protected string TrimSpace(string strA)
        {
            if (strA == null)
                return null;
            if (strA == "")
                return "";
            // afterText is true while the previous character was not a space. A space is written
            // only then, which drops leading spaces and collapses runs to one.
            int index = 0;
            bool afterText = false;
            // The reset is needed because textBuffer keeps whatever its last user left in it.
            this.textBuffer = null;
            while (index < strA.Length)
            {
                char ch = strA[index];
                // Only ' ' counts as a space here; tabs and other white space are copied as text.
                if (ch == ' ')
                {
                    if (afterText)
                    {
                        afterText = false;
                        this.textBuffer = this.textBuffer + ' ';
                    }
                }
                else
                {
                    afterText = true;
                    // On the first kept character textBuffer is null; C# string concatenation
                    // treats null as empty, so "a" results.
                    this.textBuffer = this.textBuffer + strA[index];
                }
                ++index;
            }
            return this.textBuffer;
        }

        /// <summary>
        /// Records one typed change as an undo step: an Input Operate holding the cell, whose old
        /// and new range are both that cell's point. It then counts the operation and updates the
        /// undo menu. FeedBackForOperate clears every redo step, so new input cuts off the redo
        /// history.
        /// </summary>
        private void PushInput(Cell cell)
        {
            this.operate = new Operate();
            this.operate.Name = OpName.Input;
            this.operate.Cells = new List<Cell>(1);
            this.operate.Cells.Add(cell);
            // point.X is the row and point.Y the column, as the callers build it with new
            // Point(row, col).
            Point point = cell.point;
            this.operate.OldRange = new Range(point.X, point.Y, point.X, point.Y);
            this.operate.NewRange = new Range(point.X, point.Y, point.X, point.Y);
            this.Undo.Push(this.operate);
            this.opCount = this.opCount + 1;
            this.undoMenu(this.operate);
            this.FeedBackForOperate();
        }

        /// <summary>
        /// The text a cell had when editing began. grid_KeyDown sets it on the first key while it
        /// is null, and grid_LeaveCell compares against it and sets it back to null. Null means no
        /// edit is pending, so LeaveCell records nothing.
        /// </summary>
        public string OldText
        {
            get
            {
                return this.stringOldText;
            }
            set
            {
                this.stringOldText = value;
            }
        }

        /// <summary>
        /// Moves the selection to the first column listed in intCrosses on the active row; with an
        /// empty list nothing happens.
        /// </summary>
        public void RecordReady()
        {
            if (this.intCrosses.Count > 0)
                this.SelectCell(base.ActiveCell.Row, this.intCrosses[0]);
        }

        /// <summary>
        /// Delete is the main window's 清除内容 key; inside the cell editor it stays the editor's
        /// and deletes one character.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning false tells Windows Forms the key was not handled as a command here, so it
            // goes on as an ordinary key message.
            if (keyData == Keys.Delete && this.ContainsFocus && !this.Focused) return false;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Key handling for cell entry. A locked grid ignores keys, and when intAmountNum is above
        /// zero the last grid row swallows them. Otherwise the first key of an edit saves the old
        /// text. Back enters edit mode with suggestions, and Return commits the text; with auto
        /// recording it also fills dependent columns and moves on. Up, Down and Escape drive the
        /// suggestion box.
        /// </summary>
        public void grid_KeyDown(object Sender, KeyEventArgs e)
        {
            if (base.Locked) return;
            if (this.intAmountNum > 0 && base.ActiveCell.Row + 1 == base.Rows)
            {
                e.Handled = true;
            }
            else
            {
                // Set only while null, so later keys in the same edit keep the text from before
                // the first key. A null cell text is stored as "".
                if (this.stringOldText == null)
                    this.stringOldText = base.ActiveCell.Text == null ? "" : base.ActiveCell.Text;
                switch (e.KeyCode)
                {
                    case Keys.Back:
                        // The first Back in a cell starts editing and shows suggestions; later
                        // Backs are left to the editor.
                        if (!this.IsFocusedCell)
                        {
                            this.IsFocusedCell = true;
                            base.ActiveCell.SetFocus();
                            this.IntelliSense();
                        }
                        break;
                    case Keys.Return:
                        // With speech input on, a pending automatic voice entry is cancelled
                        // before the typed text is read, unless it is already cancelled.
                        if (this.SpeechReg && !Ins.VoiceAssist.IsCancelAutoInput)
                            Ins.VoiceAssist.CancelAutoInputResult();
                        // SelectItem runs before the cell text is read, so whatever it puts into
                        // the cell is included.
                        if (this.box.Visible)
                            this.box.SelectItem();
                        this.textBuffer = base.ActiveCell.Text == null ? "" : base.ActiveCell.Text;
                        // Trim runs before TrimSpace, so "  a   b " with both options gives "a
                        // b", then "a b". Text of only spaces becomes "" after Trim, where
                        // TrimSpace alone would return null.
                        if (Ins.isTrimSpace) this.textBuffer = this.textBuffer.Trim();
                        if (Ins.isOneInsideSpace)
                            this.textBuffer = this.TrimSpace(this.textBuffer);
                        // The tidied text is written back even when nothing changed.
                        base.ActiveCell.Text = this.textBuffer;
                        // Everything in this block happens only with auto recording on, including
                        // moving to the next position and marking the key handled. Otherwise
                        // Return goes on to the grid's own handling.
                        if (Ins.isAutoRecording)
                        {
                            Col colByNum = this.cols.GetColByNum(base.ActiveCell.Col);
                            // Only columns found in cols are filled. For any other column nothing
                            // is filled, but the column is still dropped from the pending list and
                            // focus still moves on.
                            if (colByNum != null)
                            {
                                if (base.ActiveCell.Col == this.Col_Code)
                                {
                                    // Both flags start false and are set again only when a lookup
                                    // succeeds.
                                    this.isCompleteItem = false;
                                    this.isCompletePrice = false;
                                    double result1;
                                    try
                                    {
                                        // The code is looked up as a number, so "12", "012" and
                                        // "12.0" hit the same entry. Text that is not a number
                                        // fills nothing.
                                        if (double.TryParse(base.ActiveCell.Text, out result1))
                                        {
                                            if (this.payService.codeItems.ContainsKey(result1))
                                            {
                                                // The item name comes from the code; its price is
                                                // then looked up by that name, and the sum is
                                                // recalculated from the new price.
                                                base.Cell(base.ActiveCell.Row, this.Col_Item).Text = this.payService.codeItems[result1];
                                                this.RemovePostion(this.Col_Item);
                                                this.isCompleteItem = true;
                                                if (this.payService.itemPrices.ContainsKey(this.payService.codeItems[result1]))
                                                {
                                                    this.isCompletePrice = true;
                                                    base.Cell(base.ActiveCell.Row, this.Col_Price).Text = this.payService.itemPrices[this.payService.codeItems[result1]].ToString();
                                                    this.ReCalculate(this.Col_Sum);
                                                    this.RemovePostion(this.Col_Price);
                                                    this.RemovePostion(this.Col_Sum);
                                                }
                                                else
                                                    this.isCompletePrice = false;
                                                // All three dependent cells go into one auto-input
                                                // record, each with "" as old text. Price and sum
                                                // carry whatever those cells hold now, whether or
                                                // not a price was found.
                                                this.cells = new List<Cell>();
                                                this.cells.Add(new Cell(new Point(base.ActiveCell.Row, this.Col_Item), "", this.payService.codeItems[result1]));
                                                this.cells.Add(new Cell(new Point(base.ActiveCell.Row, this.Col_Price), "", base.Cell(base.ActiveCell.Row, this.Col_Price).Text));
                                                this.cells.Add(new Cell(new Point(base.ActiveCell.Row, this.Col_Sum), "", base.Cell(base.ActiveCell.Row, this.Col_Sum).Text));
                                                this.PushAutoInput(this.cells);
                                                // Auto-completion runs only for a non-empty item
                                                // name.
                                                if (!string.IsNullOrEmpty(this.payService.codeItems[result1]))
                                                    this.AutoCompleteNode(base.ActiveCell.Row, this.Col_Item, this.payService.codeItems[result1]);
                                            }
                                            else
                                                this.isCompleteItem = false;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any failure in the lookup or fill is shown as the full
                                        // exception text. The rest of the Return handling still
                                        // runs afterwards.
                                        MessageBox.Show(ex.ToString());
                                    }
                                }
                                else if (base.ActiveCell.Col == this.Col_Item)
                                {
                                    // While recognition is on, an edit-row event and a space key
                                    // press are simulated first, as if the user had typed in the
                                    // row. The key press may also grow the grid.
                                    if (Ins.isRecognizing)
                                    {
                                        this.grid_EditRow(Sender, new Grid.EditRowEventArgs(base.ActiveCell.Row));
                                        this.grid_KeyPress(Sender, new KeyPressEventArgs(' '));
                                    }
                                    this.isCompletePrice = false;
                                    // The price is looked up by the exact item text.
                                    if (this.payService.itemPrices.ContainsKey(base.ActiveCell.Text))
                                    {
                                        this.isCompletePrice = true;
                                        base.Cell(base.ActiveCell.Row, this.Col_Price).Text = this.payService.itemPrices[base.ActiveCell.Text].ToString();
                                        this.ReCalculate(this.Col_Sum);
                                        this.RemovePostion(this.Col_Price);
                                        this.RemovePostion(this.Col_Sum);
                                    }
                                    else
                                        this.isCompletePrice = false;
                                    // Only the price cell is recorded here, also when no price was
                                    // found; the sum cell is not in this record.
                                    this.cells = new List<Cell>();
                                    this.cells.Add(new Cell(new Point(base.ActiveCell.Row, this.Col_Price), "", base.Cell(base.ActiveCell.Row, this.Col_Price).Text));
                                    this.PushAutoInput(this.cells);
                                    if (!string.IsNullOrEmpty(base.ActiveCell.Text))
                                        this.AutoCompleteNode(base.ActiveCell.Row, base.ActiveCell.Col, base.ActiveCell.Text);
                                }
                                else if (!string.IsNullOrEmpty(base.ActiveCell.Text))
                                    this.AutoCompleteNode(base.ActiveCell.Row, base.ActiveCell.Col, base.ActiveCell.Text);
                            }
                            // The committed column leaves the pending list before NextPosition is
                            // taken.
                            this.RemoveCurrentColumn();
                            this.SelectCell(this.NextPosition);
                            e.Handled = true;
                        }
                        break;
                    case Keys.Up:
                        if (this.box.Visible)
                        {
                            // Up stops at the first item instead of wrapping.
                            int index = this.box.SelectedIndex;
                            if (--index < 0) index = 0;
                            this.box.SelectedIndex = index;
                            e.Handled = true;
                        }
                        break;
                    case Keys.Down:
                        if (this.box.Visible)
                        {
                            int index = this.box.SelectedIndex;
                            // Down stops at the last item. With an empty list the computed index
                            // is -1.
                            if (++index > this.box.Items.Count - 1) index = this.box.Items.Count - 1;
                            this.box.SelectedIndex = index;
                            e.Handled = true;
                        }
                        break;
                    case Keys.Escape:
                        // Escape drops the input: the list closes and is not offered again for
                        // the text the editor puts back, until the next typed character.
                        this.box.Inputable = false;
                        this.box.Hidden();
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the active column from the pending column list; an empty list is left as it is.
        /// </summary>
        private void RemoveCurrentColumn()
        {
            if (this.csCopy.Count <= 0) return;
            this.csCopy.Remove(base.ActiveCell.Col);
        }

        /// <summary>
        /// Handles printable characters: the suggestion box is enabled again and the cell is marked
        /// as being edited. When the active row is the last one above the frozen bottom rows,
        /// PageRows rows are added and the view scrolls by the same amount. For example, Rows 50,
        /// FrozenBottomRows 1 and active row 48 give 48+1+1 = 50, so the grid grows to 50 +
        /// PageRows.
        /// </summary>
        private void grid_KeyPress(object Sender, KeyPressEventArgs e)
        {
            if (base.Locked)
            {
                return;
            }
            if (this.intAmountNum > 0 && base.ActiveCell.Row + 1 == base.Rows)
            {
                e.Handled = true;
            }
            else
            {
                // Control characters such as Back, Return and Escape are left to grid_KeyDown.
                if (char.IsControl(e.KeyChar)) return;
                this.box.Inputable = true;
                if (!this.IsFocusedCell)
                    this.IsFocusedCell = true;
                if (base.ActiveCell.Row + 1 + base.FrozenBottomRows != base.Rows)
                    return;
                base.AutoRedraw = false;
                base.Rows += this.PageRows;
                base.TopRow += this.PageRows;
                base.AutoRedraw = true;
                this.Refresh();
                // The cell editor gets focus again after the refresh, so typing continues in the
                // same cell.
                base.ActiveCell.SetFocus();
            }
        }

        /// <summary>
        /// Snapshots the row being entered: the text of columns 1 to Cols-1, keyed by column
        /// number. grid_LeaveCell uses it as the old text for the columns in ResultNums.
        /// </summary>
        protected internal void grid_EnterRow(object Sender, Grid.EnterRowEventArgs e)
        {
            // Cleared first, because Add throws on a key that is already present.
            this.dicDataRecorders.Clear();
            for (int Col = 1; Col < base.Cols; ++Col)
                this.dicDataRecorders.Add(Col, base.Cell(e.Row, Col).Text);
        }

        /// <summary>
        /// Fills the suggestion box from the cache for the active column, keyed on the cell text
        /// without leading spaces. The box is shown only when a cache list comes back, else hidden;
        /// it is reparented to this grid first so it draws over the cells.
        /// </summary>
        private bool ProcessBox()
        {
            // Parent is read before it is set, so SetBox must already have given the box a parent;
            // otherwise Equals is called on null.
            if (!this.box.Parent.Equals(this))
                this.box.Parent = this;
            this.box.Items.Clear();
            // The list is returned through the IntellisenseArray field, which the null check below
            // reads.
            this.GetCacheStrings(base.ActiveCell.Text.TrimStart(), base.ActiveCell.Col, out this.IntellisenseArray);
            if (this.IntellisenseArray != null)
            {
                this.box.SetListItems(this.IntellisenseArray);
                this.box.Shown();
                return true;
            }
            this.box.Hidden();
            return false;
        }

        /// <summary>
        /// Works like the other ProcessBox but is keyed on a list of recognised results. Unlike it,
        /// this one leaves the box as it was when the cache gives nothing back.
        /// </summary>
        private bool ProcessBox(List<string> results)
        {
            if (!this.box.Parent.Equals(this))
                this.box.Parent = this;
            this.box.Items.Clear();
            this.GetCacheStrings(results, base.ActiveCell.Col, out this.IntellisenseArray);
            if (this.IntellisenseArray != null)
            {
                this.box.SetListItems(this.IntellisenseArray);
                this.box.Shown();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Enters a recognised phrase as if typed and committed: the text is set, then edit-row,
        /// enter-row and a Return key run in that order. grid_CellChanging is detached meanwhile,
        /// so the write does not trigger recalculation or suggestions, and it is attached again at
        /// the end. EnterRow runs after the text is set, so its snapshot already holds result.
        /// </summary>
        public void SetSpeechRecognizedResults(string result)
        {
            this.CellChanging -= new Grid.CellChangingEventHandler(this.grid_CellChanging);
            base.ActiveCell.Text = result;
            this.grid_EditRow(this, new Grid.EditRowEventArgs(base.ActiveCell.Row));
            this.grid_EnterRow(this, new Grid.EnterRowEventArgs(base.ActiveCell.Row));
            this.grid_KeyDown(this, new KeyEventArgs(Keys.Return));
            this.CellChanging += new Grid.CellChangingEventHandler(this.grid_CellChanging);
        }

        /// <summary>
        /// Puts the first result into the cell and offers the whole list in the box; a null or
        /// empty list does nothing.
        /// </summary>
        public void ShowSpeechRecgnizedResults(List<string> results)
        {
            if (results == null || results.Count == 0)
                return;
            base.ActiveCell.Text = results[0];
            this.ProcessBox(results);
        }

        /// <summary>
        /// Reacts only to changes of the active cell; other cells are ignored. Recalculation runs
        /// before suggestions are shown.
        /// </summary>
        protected internal void grid_CellChanging(object sender, Grid.CellChangingEventArgs e)
        {
            if (e.Row != base.ActiveCell.Row || e.Col != base.ActiveCell.Col) return;
            this.ReCalculate(e.Row, e.Col);
            this.IntelliSense();
        }

        /// <summary>
        /// No list is shown for empty text, or for text that reads as a number or date after
        /// trimming. ProcessBox keys on the text without leading spaces, while BeginSelect gets the
        /// text as it is.
        /// </summary>
        private void IntelliSense()
        {
            if (string.IsNullOrEmpty(base.ActiveCell.Text) || Common.IsNumericOrDate(base.ActiveCell.Text.Trim()))
                return;
            this.ProcessBox();
            this.box.BeginSelect(base.ActiveCell.Text);
        }

        /// <summary>
        /// Adds the box as a hidden child of the grid. ProcessBox needs this parent to be set
        /// before it runs.
        /// </summary>
        protected internal void SetBox()
        {
            this.Controls.Add(this.box);
            this.box.Visible = false;
        }

        /// <summary>
        /// With speech input on, each change of position switches the grammar to the new column.
        /// </summary>
        protected internal void grid_RowColChange(object Sender, Grid.RowColChangeEventArgs e)
        {
            if (!this.SpeechReg) return;
            Ins.VoiceAssist.ChooseGrammar(e.Col);
        }

        /// <summary>
        /// Ends the edit of a cell. In recording rows it enables the box, hides it if shown and
        /// caches the left cell's trimmed text. If an edit is pending and the text changed, it
        /// records undo steps. Text starting with '=' is evaluated and replaced by its result;
        /// other text is pushed as input together with the columns in ResultNums.
        /// </summary>
        protected internal void grid_LeaveCell(object Sender, Grid.LeaveCellEventArgs e)
        {
            if (this.IsFocusedCell)
            {
                this.IsFocusedCell = false;
            }
            if (e.Row >= this.RecordingFirstRow)
            {
                this.box.Inputable = true;
                if (this.box.Visual)
                    this.box.Hidden();
                try
                {
                    // The number-or-date test reads the active cell's text, while the cached text
                    // is the cell at e.Row, e.Col. Any exception here is ignored.
                    if (!Common.IsNumericOrDate(base.ActiveCell.Text))
                        this.AddCacheString(base.Cell(e.Row, e.Col).Text.Trim(), base.ActiveCell.Col);
                }
                catch
                {
                }
            }
            // No edit is pending, so there is nothing to record.
            if (this.stringOldText == null)
            {
                return;
            }
            this.textBuffer = base.ActiveCell.Text == null ? "" : base.ActiveCell.Text;
            // Unchanged text ends the edit without an undo step.
            if (this.stringOldText == this.textBuffer)
            {
                this.stringOldText = null;
            }
            else
            {
                // '=' must be the first character, so " =1+2" is kept as plain text. For "=1+2",
                // the text "1+2" goes through TranseformConst to Calculate.
                if (this.textBuffer.Trim().Length > 0 && this.textBuffer[0] == '=')
                {
                    this.formulaResult = this.Calculate(this.TranseformConst(this.textBuffer.Substring(1, this.textBuffer.Length - 1)));
                    // A null result leaves the formula text in the cell with no undo step.
                    if (this.formulaResult != null)
                    {
                        this.textBuffer = this.formulaResult.ToString();
                        // The handler is detached so that writing the result does not trigger
                        // recalculation or suggestions.
                        this.CellChanging -= new Grid.CellChangingEventHandler(this.grid_CellChanging);
                        // Two records are pushed in order: the typed formula as input, then the
                        // change from formula to result as auto input.
                        this.PushInput(new Cell(new Point(e.Row, e.Col), this.stringOldText, base.ActiveCell.Text));
                        this.cells = new List<Cell>(1);
                        this.cells.Add(new Cell(new Point(e.Row, e.Col), base.ActiveCell.Text, this.textBuffer));
                        this.PushAutoInput(this.cells);
                        base.ActiveCell.Text = this.textBuffer;
                        this.CellChanging += new Grid.CellChangingEventHandler(this.grid_CellChanging);
                        this.stringOldText = base.ActiveCell.Text == null ? "" : base.ActiveCell.Text;
                    }
                }
                else
                {
                    // A plain change is pushed as input from the saved old text to the current
                    // text.
                    this.PushInput(new Cell(new Point(e.Row, e.Col), this.stringOldText, this.textBuffer));
                    if (this.ResultNums != null && this.ResultNums.Count > 0)
                    {
                        this.cells = new List<Cell>(5);
                        // Each column in ResultNums gets its row-entry snapshot as old text and
                        // its current text as new, all in one record. The list is then emptied for
                        // the next edit.
                        foreach (int current2 in this.ResultNums)
                        {
                            this.cell = new Cell(new Point(e.Row, current2), this.dicDataRecorders[current2], base.Cell(e.Row, current2).Text);
                            this.cells.Add(this.cell);
                        }
                        this.PushAutoInput(this.cells);
                        this.ResultNums.Clear();
                    }
                }
                // Reached on every path where the text changed, ending the edit.
                this.stringOldText = null;
            }
        }

        /// <summary>
        /// Maps a date to a number that orders dates by the chosen unit; two dates share a period
        /// when their numbers are equal. Year gives e.g. 2024. Month packs the year above 16 bits,
        /// so March 2024 gives 2024·65536+3 = 132644867 and a later year compares larger. Day gives
        /// the whole OLE Automation date, e.g. 36526 for 1 January 2000. Quarter and Week come from
        /// Common, and other units give 0.
        /// </summary>
        protected internal uint ComparedDate(DateUnitEnum enumDateUnit, DateTime dt)
        {
            switch (enumDateUnit)
            {
                case DateUnitEnum.Year:
                    return (uint)dt.Year;
                case DateUnitEnum.Quarter:
                    return Common.GetQuarterOfYear(dt);
                case DateUnitEnum.Month:
                    uint year = (uint)dt.Year;
                    uint month = (uint)dt.Month;
                    return (year << 16) + month;
                case DateUnitEnum.Week:
                    return Common.GetWeekOfYear(dt);
                case DateUnitEnum.Day:
                    return (uint)dt.ToOADate();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Finds, between rStart and rEnd, the rows whose date-column value falls in the same unit
        /// as dt. The column is searched by halving, so it must be ascending there; empty date
        /// cells are stepped over. enumPos picks the fallback when no row matches: Left uses the
        /// period found nearest below dt, Right the one above, None keeps the full span.
        /// enumPosRange picks which ends are set: First sets FirstRow, Last sets LastRow, Both sets
        /// both.
        /// </summary>
        public void PosRange(DateUnitEnum enumDateUnit, DateTime dt, ref RowRange rowRange, PosWhenNoneEnum enumPos, PosRangeEnum enumPosRange)
        {
            try
            {
                int dateCol = this.DateNum;
                // Without a date column rowRange is left untouched.
                if (dateCol == -1)
                {
                    return;
                }
                bool found = true;
                // Starts from the whole record span; the paths below narrow it or keep it.
                rowRange.FirstRow = this.rStart;
                rowRange.LastRow = this.rEnd;
                uint firstDate;
                uint lastDate;
                try
                {
                    firstDate = this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(rowRange.FirstRow, dateCol).Text).Date);
                    lastDate = this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(rowRange.LastRow, dateCol).Text).Date);
                }
                catch
                {
                    // An unreadable date in the first or last row ends the search, leaving the
                    // whole span in rowRange.
                    return;
                }
                // A target past the last date, with Left, falls back to the last period: PosLeft
                // finds its first row, and LastRow stays rEnd.
                if (this.ComparedDate(enumDateUnit, dt) > lastDate && enumPos == PosWhenNoneEnum.Left)
                {
                    if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                        this.PosLeft(enumDateUnit, rowRange.FirstRow, rowRange.LastRow, dateCol, lastDate, ref rowRange);
                }
                else if (this.ComparedDate(enumDateUnit, dt) < firstDate && enumPos == PosWhenNoneEnum.Right)
                {
                    // Mirrors the case above: before the first date, with Right, PosRight finds
                    // the last row of the first period, and FirstRow stays rStart.
                    if (enumPosRange == PosRangeEnum.Last || enumPosRange == PosRangeEnum.Both)
                        this.PosRight(enumDateUnit, rowRange.FirstRow, rowRange.LastRow, dateCol, firstDate, ref rowRange);
                }
                else
                {
                    // In any other case a target outside the data replaces rowRange with a new
                    // RowRange.
                    if (firstDate > this.ComparedDate(enumDateUnit, dt) || lastDate < this.ComparedDate(enumDateUnit, dt))
                    {
                        rowRange = new RowRange();
                        return;
                    }
                    int firstRow = rowRange.FirstRow;
                    int lastRow = rowRange.LastRow;
                    // Gives enough rounds for the span: 100 rows give (int)log2(100)+1 = 6+1 = 7.
                    int maxRounds = (int)Math.Log(lastRow - firstRow, 2.0) + 1;
                    int rounds = 0;
                    int low = rowRange.FirstRow;
                    int high = rowRange.LastRow;
                    int mid = (high + low) / 2;
                    // mid moves down to the next row that has a date.
                    while (base.Cell(mid, dateCol).Text.Length == 0)
                        ++mid;
                    while (true)
                    {
                        ++rounds;
                        // Halving step: the bound on the far side of the target moves to mid's
                        // nearest non-empty neighbour.
                        if (this.ComparedDate(enumDateUnit, dt.Date) < this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                        {
                            int prevRow = mid - 1;
                            while (base.Cell(prevRow, dateCol).Text.Length == 0)
                                --prevRow;
                            high = prevRow;
                        }
                        else if (this.ComparedDate(enumDateUnit, dt) > this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                        {
                            int nextRow = mid + 1;
                            while (base.Cell(nextRow, dateCol).Text.Length == 0)
                                ++nextRow;
                            low = nextRow;
                        }
                        mid = (high + low) / 2;
                        while (base.Cell(mid, dateCol).Text.Length == 0)
                            ++mid;
                        // If mid is not on the target after more than maxRounds rounds, the unit
                        // counts as not found. Until then, firstRow and lastRow move in to low and
                        // high when those rows are outside the target, which tightens the bounds
                        // later passed to PosLeft and PosRight.
                        if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date) != this.ComparedDate(enumDateUnit, dt))
                        {
                            if (rounds > maxRounds)
                            {
                                found = false;
                                break;
                            }
                            if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(low, dateCol).Text).Date) != this.ComparedDate(enumDateUnit, dt))
                                firstRow = low;
                            if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(high, dateCol).Text).Date) != this.ComparedDate(enumDateUnit, dt))
                                lastRow = high;
                        }
                        else
                            break;
                    }
                    // Found: mid is one matching row. PosLeft searches firstRow to mid for the
                    // first match, and PosRight searches mid to lastRow for the last.
                    if (found)
                    {
                        if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                            this.PosLeft(enumDateUnit, firstRow, mid, dateCol, this.ComparedDate(enumDateUnit, dt), ref rowRange);
                        // With First only, the search stops after FirstRow is set.
                        if (enumPosRange != PosRangeEnum.Both && enumPosRange != PosRangeEnum.Last)
                            return;
                        this.PosRight(enumDateUnit, mid, lastRow, dateCol, this.ComparedDate(enumDateUnit, dt), ref rowRange);
                    }
                    else
                    {
                        int firstRow1 = rowRange.FirstRow;
                        int lastRow1 = rowRange.LastRow;
                        // Not found: Left takes the period of the row high stopped at, Right that
                        // of low, and both ends of that period are searched from the whole span.
                        // None matches no case, so rowRange keeps rStart to rEnd.
                        switch (enumPos)
                        {
                            case PosWhenNoneEnum.Left:
                                dt = DateTime.Parse(base.Cell(high, dateCol).Text).Date;
                                if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                                    this.PosLeft(enumDateUnit, firstRow1, high, dateCol, this.ComparedDate(enumDateUnit, dt), ref rowRange);
                                if (enumPosRange == PosRangeEnum.Both || enumPosRange == PosRangeEnum.Last)
                                    this.PosRight(enumDateUnit, high, lastRow1, dateCol, this.ComparedDate(enumDateUnit, dt), ref rowRange);
                                break;
                            case PosWhenNoneEnum.Right:
                                dt = DateTime.Parse(base.Cell(low, dateCol).Text).Date;
                                if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                                    this.PosLeft(enumDateUnit, firstRow1, low, dateCol, this.ComparedDate(enumDateUnit, dt), ref rowRange);
                                if (enumPosRange == PosRangeEnum.Both || enumPosRange == PosRangeEnum.Last)
                                    this.PosRight(enumDateUnit, low, lastRow1, dateCol, this.ComparedDate(enumDateUnit, dt), ref rowRange);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in the search, for example a date cell that does not parse, are shown in
                // a message box.
                MessageBox.Show(ex.ToString(), "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }

        /// <summary>
        /// Runs the same search as the DateTime overload, but the target is already a
        /// ComparedDate-style key, such as (year &lt;&lt; 16) + period from DocPos. Here an
        /// unreadable first or last date is not caught locally; it ends in the message box below.
        /// </summary>
        public void PosRange(DateUnitEnum enumDateUnit, uint uintDate, ref RowRange rowRange, PosWhenNoneEnum enumPos, PosRangeEnum enumPosRange)
        {
            try
            {
                int dateCol = this.DateNum;
                if (dateCol == -1)
                {
                    return;
                }
                bool found = true;
                rowRange.FirstRow = this.rStart;
                rowRange.LastRow = this.rEnd;
                uint firstDate = this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(rowRange.FirstRow, dateCol).Text).Date);
                uint lastDate = this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(rowRange.LastRow, dateCol).Text).Date);
                if (uintDate > lastDate && enumPos == PosWhenNoneEnum.Left)
                {
                    if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                        this.PosLeft(enumDateUnit, rowRange.FirstRow, rowRange.LastRow, dateCol, lastDate, ref rowRange);
                }
                else if (uintDate < firstDate && enumPos == PosWhenNoneEnum.Right)
                {
                    if (enumPosRange == PosRangeEnum.Last || enumPosRange == PosRangeEnum.Both)
                        this.PosRight(enumDateUnit, rowRange.FirstRow, rowRange.LastRow, dateCol, firstDate, ref rowRange);
                }
                else
                {
                    if (firstDate > uintDate || lastDate < uintDate)
                    {
                        rowRange = new RowRange();
                        return;
                    }
                    int firstRow = rowRange.FirstRow;
                    int lastRow = rowRange.LastRow;
                    int maxRounds = (int)Math.Log(lastRow - firstRow, 2.0) + 1;
                    int rounds = 0;
                    int low = rowRange.FirstRow;
                    int high = rowRange.LastRow;
                    int mid = (high + low) / 2;
                    while (base.Cell(mid, dateCol).Text.Length == 0)
                        ++mid;
                    while (true)
                    {
                        ++rounds;
                        if (uintDate < this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                        {
                            int prevRow = mid - 1;
                            while (base.Cell(prevRow, dateCol).Text.Length == 0)
                                --prevRow;
                            high = prevRow;
                        }
                        else if (uintDate > this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                        {
                            int nextRow = mid + 1;
                            while (base.Cell(nextRow, dateCol).Text.Length == 0)
                                ++nextRow;
                            low = nextRow;
                        }
                        mid = (high + low) / 2;
                        while (base.Cell(mid, dateCol).Text.Length == 0)
                            ++mid;
                        if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date) != uintDate)
                        {
                            if (rounds > maxRounds)
                            {
                                found = false;
                                break;
                            }
                            if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(low, dateCol).Text).Date) != uintDate)
                                firstRow = low;
                            if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(high, dateCol).Text).Date) != uintDate)
                                lastRow = high;
                        }
                        else
                            break;
                    }
                    if (found)
                    {
                        if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                            this.PosLeft(enumDateUnit, firstRow, mid, dateCol, uintDate, ref rowRange);
                        if (enumPosRange != PosRangeEnum.Both && enumPosRange != PosRangeEnum.Last)
                            return;
                        this.PosRight(enumDateUnit, mid, lastRow, dateCol, uintDate, ref rowRange);
                    }
                    else
                    {
                        int firstRow1 = rowRange.FirstRow;
                        int lastRow1 = rowRange.LastRow;
                        switch (enumPos)
                        {
                            case PosWhenNoneEnum.Left:
                                uintDate = this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(high, dateCol).Text).Date);
                                if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                                    this.PosLeft(enumDateUnit, firstRow1, high, dateCol, uintDate, ref rowRange);
                                if (enumPosRange == PosRangeEnum.Both || enumPosRange == PosRangeEnum.Last)
                                    this.PosRight(enumDateUnit, high, lastRow1, dateCol, uintDate, ref rowRange);
                                break;
                            case PosWhenNoneEnum.Right:
                                uintDate = this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(low, dateCol).Text).Date);
                                if (enumPosRange == PosRangeEnum.First || enumPosRange == PosRangeEnum.Both)
                                    this.PosLeft(enumDateUnit, firstRow1, low, dateCol, uintDate, ref rowRange);
                                if (enumPosRange == PosRangeEnum.Both || enumPosRange == PosRangeEnum.Last)
                                    this.PosRight(enumDateUnit, low, lastRow1, dateCol, uintDate, ref rowRange);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }

        /// <summary>
        /// Sets rowRange.FirstRow to the first row in startIndex to stopIndex whose key is at least
        /// uintDate. If the target is at most mid's key, stopIndex moves before mid; otherwise
        /// startIndex moves after it. Example: rows 10–14 with keys 1,1,2,2,2 and target 2 give mid
        /// 12, then 10, then 11 twice, and FirstRow = 12.
        /// </summary>
        private void PosLeft(DateUnitEnum enumDateUnit, int startIndex, int stopIndex, int dateCol, uint uintDate, ref RowRange rowRange)
        {
            // If the range's first row already has the key, FirstRow is kept as it is.
            if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(rowRange.FirstRow, dateCol).Text).Date) == uintDate)
                return;
            // Runs log2(span)+1 rounds plus one more, since the check comes after each round.
            int maxRounds = (int)Math.Log(stopIndex - startIndex, 2.0) + 1;
            int rounds = 0;
            int mid = (startIndex + stopIndex) / 2;
            while (base.Cell(mid, dateCol).Text.Length == 0)
                ++mid;
            do
            {
                ++rounds;
                if (uintDate <= this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                {
                    int neighbour = mid - 1;
                    while (base.Cell(neighbour, dateCol).Text.Length == 0)
                        --neighbour;
                    stopIndex = neighbour;
                }
                else if (uintDate > this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                {
                    int neighbour = mid + 1;
                    while (base.Cell(neighbour, dateCol).Text.Length == 0)
                        ++neighbour;
                    startIndex = neighbour;
                }
                mid = (stopIndex + startIndex) / 2;
                while (base.Cell(mid, dateCol).Text.Length == 0)
                    ++mid;
            }
            while (rounds <= maxRounds);
            rowRange.FirstRow = startIndex;
        }

        /// <summary>
        /// Sets rowRange.LastRow to the last row in startIndex to stopIndex whose key is at most
        /// uintDate; it returns at once if LastRow already has it. Example: rows 12–17 with keys
        /// 2,2,2,3,3,3 and target 2 give mid 14, then 16, then 15, then 14, and LastRow = 14.
        /// </summary>
        private void PosRight(DateUnitEnum enumDateUnit, int startIndex, int stopIndex, int dateCol, uint uintDate, ref RowRange rowRange)
        {
            if (this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(rowRange.LastRow, dateCol).Text).Date) == uintDate)
                return;
            int maxRounds = (int)Math.Log(stopIndex - startIndex, 2.0) + 1;
            int rounds = 0;
            int mid = (startIndex + stopIndex) / 2;
            while (base.Cell(mid, dateCol).Text.Length == 0)
                ++mid;
            do
            {
                ++rounds;
                if (uintDate < this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                {
                    int neighbour = mid - 1;
                    while (base.Cell(neighbour, dateCol).Text.Length == 0)
                        --neighbour;
                    stopIndex = neighbour;
                }
                else if (uintDate >= this.ComparedDate(enumDateUnit, DateTime.Parse(base.Cell(mid, dateCol).Text).Date))
                {
                    int neighbour = mid + 1;
                    while (base.Cell(neighbour, dateCol).Text.Length == 0)
                        ++neighbour;
                    startIndex = neighbour;
                }
                mid = (stopIndex + startIndex) / 2;
                while (base.Cell(mid, dateCol).Text.Length == 0)
                    ++mid;
            }
            while (rounds <= maxRounds);
            rowRange.LastRow = stopIndex;
        }

        /// <summary>
        /// Keeps the column numbers in cols in step with the grid after columns are deleted or
        /// inserted. Deleting columns 3–4 turns column 7 into 5, while numbers inside the deleted
        /// range are left unchanged. Inserting 2 columns at 3 turns 3 into 5. Both reset calls run
        /// after any searchheader value.
        /// </summary>
        protected internal void RefreshColNum(Range range, SearchHeaderEnum searchheader)
        {
            switch (searchheader)
            {
                case SearchHeaderEnum.DeleteCol:
                    foreach (Col col in this.cols)
                    {
                        if (col.Num > range.LastCol)
                            col.Num -= range.Cols;
                    }
                    break;
                case SearchHeaderEnum.InsertCol:
                    foreach (Col col in this.cols)
                    {
                        if (col.Num >= range.FirstCol)
                            col.Num += range.Cols;
                    }
                    break;
            }
            this.ResetAmountNum(0);
            this.UpdatePayoutNum(0);
        }

        /// <summary>
        /// Writes array[i, j] into row firstRow+i, column firstCol+j. A cell that cannot be
        /// written, such as one outside the grid, is skipped and the rest still go in.
        /// </summary>
        protected internal void FillData(int firstRow, int firstCol, string[,] array)
        {
            int length1 = array.GetLength(0);
            int length2 = array.GetLength(1);
            for (int index1 = 0; index1 < length1; ++index1)
            {
                for (int index2 = 0; index2 < length2; ++index2)
                {
                    try
                    {
                        base.Cell(index1 + firstRow, index2 + firstCol).Text = array[index1, index2];
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Clears every cell of range by setting its text to null.
        /// </summary>
        protected internal void FillData(Range range)
        {
            int rows = range.Rows;
            int cols = range.Cols;
            int firstRow = range.FirstRow;
            int firstCol = range.FirstCol;
            for (int row = 0; row < rows; ++row)
            {
                for (int col = 0; col < cols; ++col)
                    base.Cell(row + firstRow, col + firstCol).Text = null;
            }
        }

        /// <summary>
        /// Follows every new operation: clears the redo stack and its menu items, enables Undo,
        /// disables Redo and shows "就绪" in the status label. The buttons change only when their
        /// state differs.
        /// </summary>
        protected internal void FeedBackForOperate()
        {
            this.Redo.Clear();
            this.redoItems.Clear();
            if (!this.form.toolStripMenuItem_Undo.Enabled)
            {
                this.form.toolStripMenuItem_Undo.Enabled = true;
                this.form.toolStripSplitButton_undo.Enabled = true;
            }
            if (this.form.toolStripMenuItem_Redo.Enabled)
            {
                this.form.toolStripMenuItem_Redo.Enabled = false;
                this.form.toolStripSplitButton_redo.Enabled = false;
            }
            frmMain.label_Common.Text = "就绪";
        }

        /// <summary>
        /// Sum of the cells of column col in the given rows; text that is not a number is
        /// skipped, and a column that does not exist (e.g. -1 for no amount column) sums to 0.
        /// </summary>
        public double Sum(int col, RowRange rowRange)
        {
            double sum = 0, value;
            if (col < 1 || col >= base.Cols)
            {
                return 0;
            }
            // Rows past the grid's end are cut off. For example, "12.5", "abc" and "7.5" sum to
            // 20.
            for (int r = rowRange.FirstRow; r <= rowRange.LastRow && r < base.Rows; r++)
            {
                if (double.TryParse(base.Cell(r, col).Text, out value))
                {
                    sum += value;
                }
            }
            return sum;
        }

        /// <summary>
        /// 金额列的合计（记录起始行至最后有数据的行）
        /// </summary>
        public double GetSum
        {
            // With no amount column (hSum -1), the total is 0.
            get { return this.Sum(this.hSum, new RowRange(this.RecordingFirstRow, this.LastDataRow)); }
        }

        /// <summary>
        /// Clears result, then adds up column valueCol per distinct text of column nameCol over
        /// rows firstRow to lastRow. Rows with an empty name or a value that is not a number are
        /// skipped.
        /// </summary>
        protected internal void SubTotal(int firstRow, int lastRow, int nameCol, int valueCol, ref Dictionary<string, float> result)
        {
            // A null result is replaced by a new dictionary, so the caller gets one back, cleared,
            // even when the columns are invalid.
            if (result == null)
            {
                result = new Dictionary<string, float>();
            }
            result.Clear();
            if (nameCol < 0 || valueCol < 0)
            {
                return;
            }
            string name;
            float value;
            // Names are compared exactly as stored, so "a" and "a " are separate keys. For
            // example, (a,1), (b,2), (a,3) give a=4 and b=2.
            for (int r = firstRow; r <= lastRow && r < base.Rows; r++)
            {
                name = base.Cell(r, nameCol).Text;
                if (name.Length == 0 || !float.TryParse(base.Cell(r, valueCol).Text, out value))
                {
                    continue;
                }
                if (result.ContainsKey(name))
                {
                    result[name] += value;
                }
                else
                {
                    result.Add(name, value);
                }
            }
        }

        /// <summary>
        /// Lists in indexer the rows of rowRange whose primaryCol text is not empty, ordered by
        /// that text (by pinyin initials first when bySpell), ascending or descending; equal texts
        /// end up next to each other. validLength gets the count; the rest of indexer is 0.
        /// </summary>
        protected internal void InitStringIndexer(out int validLength, ref int[] indexer, int primaryCol, RowRange rowRange, bool isAscending, bool bySpell)
        {
            // rows and keys are filled in step, so a list position names the same row in both;
            // SortIndexer sorts positions, not rows.
            List<int> rows = new List<int>(rowRange.Rows);
            List<string> keys = new List<string>(rowRange.Rows);
            for (int r = rowRange.FirstRow; r <= rowRange.LastRow; r++)
            {
                if (base.Cell(r, primaryCol).Text.Length > 0)
                {
                    rows.Add(r);
                    keys.Add(base.Cell(r, primaryCol).Text);
                }
            }
            // The bySpell comparer orders by pinyin initials; otherwise the current culture's
            // ordering is used.
            IComparer<string> comparer = bySpell ? (IComparer<string>)new CompareSpellString() : StringComparer.CurrentCulture;
            SortIndexer(rows, delegate (int a, int b) { return comparer.Compare(keys[a], keys[b]); }, isAscending, out validLength, ref indexer);
        }

        /// <summary>
        /// Same as InitStringIndexer, ordered by the date in primaryCol; rows whose text is not a
        /// date are left out.
        /// </summary>
        protected internal void InitDateIndexer(out int validLength, ref int[] indexer, int primaryCol, RowRange rowRange, bool isAscending)
        {
            List<int> rows = new List<int>(rowRange.Rows);
            List<DateTime> keys = new List<DateTime>(rowRange.Rows);
            DateTime date;
            for (int r = rowRange.FirstRow; r <= rowRange.LastRow; r++)
            {
                // Only text that DateTime.TryParse accepts takes part.
                if (DateTime.TryParse(base.Cell(r, primaryCol).Text, out date))
                {
                    rows.Add(r);
                    keys.Add(date);
                }
            }
            SortIndexer(rows, delegate (int a, int b) { return keys[a].CompareTo(keys[b]); }, isAscending, out validLength, ref indexer);
        }

        /// <summary>
        /// Sorts the rows by the keys at the same list positions, keeping grid order among equal
        /// keys, and writes them into indexer.
        /// </summary>
        private void SortIndexer(List<int> rows, Comparison<int> compareKeys, bool isAscending, out int validLength, ref int[] indexer)
        {
            // Sorting positions 0 to n-1 instead of rows lets the comparer read keys by position.
            int[] order = new int[rows.Count];
            for (int k = 0; k < order.Length; k++)
            {
                order[k] = k;
            }
            Array.Sort(order, delegate (int a, int b)
            {
                // Array.Sort is not stable, so equal keys are ordered by position, which is grid
                // order. The sign flip for descending reverses that too, so equal keys then come
                // bottom row first.
                int n = compareKeys(a, b);
                if (n == 0)
                {
                    n = a.CompareTo(b);
                }
                return isAscending ? n : -n;
            });
            // indexer must already be allocated. It is zeroed and only the first validLength
            // entries are set, so rows that do not fit are dropped: 5 matching rows and an indexer
            // of 3 give the first 3 in sort order.
            Array.Clear(indexer, 0, indexer.Length);
            validLength = Math.Min(order.Length, indexer.Length);
            for (int k = 0; k < validLength; k++)
            {
                indexer[k] = rows[order[k]];
            }
        }

        #endregion
    }
}

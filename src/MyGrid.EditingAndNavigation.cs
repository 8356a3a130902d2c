/*
 * Implements the grid's editing commands (delete, cut, copy, paste and clear) and its undo and
 * redo, plus column-name lookups, the date navigation list, paging and selection helpers. Each
 * edit works on one of two targets: the selected characters of the cell being edited, or the
 * selected block of cells. Every edit except Copy detaches grid_CellChanging while it writes
 * cells, so its own writes are not taken as typing. Each recorded edit goes into a new Operate,
 * which is passed to undoMenu, pushed onto Undo and counted in opCount; the Delete path records
 * only when whole rows or columns go. UnDo and ReDo move that Operate between the Undo and Redo
 * stacks, move the matching undoItems and redoItems entries with it, and replay it by its Name.
 * For navigation, PickPosDate fills listDatePos, and ChangeDateOption then turns it into labels
 * that ShowPosList writes into another grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ExcelPlus
{
    partial class MyGrid : FlexCell.Grid
    {
        /// <summary>
        /// Removes whole columns when the selection spans the grid's full height, or whole rows
        /// when it spans the full width. Any other selection deletes nothing but still passes
        /// through the reselect, scroll-restore and redraw steps at the end. A locked grid is left
        /// untouched.
        /// </summary>
        protected internal void Delete()
        {
            if (!Locked)//网格未被锁定
            {
                Range range = new Range(Selection.FirstRow, Selection.FirstCol, Selection.LastRow, Selection.LastCol);
                // Row 0 holds the headers, so a block from row 1 to Rows-1 gives
                // LastRow-FirstRow+2 == Rows. For example, with Rows 10 and rows 1..9 selected,
                // 9-1+2 = 10. When both rows and columns are full, the method returns here, before
                // the handler is detached.
                if (range.LastRow - range.FirstRow + 2 == Rows && range.LastCol - range.FirstCol + 2 == Cols)//全选判断
                    return;
                // The scroll position is saved here and put back after the delete, so the view
                // stays where it was.
                int topRow = TopRow;
                int leftCol = LeftCol;
                // The handler is detached so that these programmatic edits are not recorded as
                // user input. It is attached again near the end, and on the cancel path.
                CellChanging -= grid_CellChanging;//忽略网格的CellChanging事件
                AutoRedraw = false;//禁止网格重绘
                //按列删除
                if (range.LastRow - range.FirstRow + 2 == Rows)
                {
                    bool exists = false;
                    // Looks for any selected column number that cols maps to a header entry.
                    for (int c = range.FirstCol; c <= range.LastCol; c++)
                    {
                        if (cols.GetColByNum(c) != null)
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (exists)
                    {
                        // Cancelling first reverses the two setup steps above, so the grid redraws
                        // and edits are recorded again.
                        if (DialogResult.Cancel == MessageBox.Show("您要删除的列中包含表头列，所有依赖于该表头的公式将受到影响，表头操作不可撤销，只能重新设置，请慎重操作。\r\r1，如果要改变列的位置，请采用鼠标拖放\r2，如果要改变表头位置，请到 表设计器窗口 表头选项卡 中设置\r3，如果要清除该列内容，请选择清除内容 ", "ExcelPlus", MessageBoxButtons.OKCancel,MessageBoxIcon.Warning))
                        {
                            AutoRedraw = true;
                            Refresh();
                            CellChanging += grid_CellChanging;
                            return;
                        }
                        // Runs backwards so that RemoveAt does not shift entries not yet checked.
                        // These removals from cols are not recorded in the Operate that DeleteCol
                        // pushes.
                        for (int c = cols.Count - 1; c >= 0; c--)
                        {
                            if (cols[c].Num <= range.LastCol && cols[c].Num >= range.FirstCol)
                                cols.RemoveAt(c);
                        }
                        DeleteCol(range);
                    }
                    else
                    {
                        DeleteCol(range);
                    }
                }
                //按行删除
                else if (range.LastCol - range.FirstCol + 2 == Cols)
                {

                    // A full-width selection means whole rows are deleted, with the same
                    // snapshot-and-push steps that DeleteCol uses for columns.
                    int rowCount = Rows;
                    operate = new Operate();
                    operate.Name = OpName.DeleteRow;
                    operate.arrOld = new string[range.LastRow - range.FirstRow + 1, range.LastCol - range.FirstCol + 1];
                    // Reading stops at the first exception, and any entries not yet read stay null
                    // in arrOld.
                    try
                    {
                        for (int i = 0; i < range.LastRow - range.FirstRow + 1; i++)
                        {
                            for (int j = 0; j < range.LastCol - range.FirstCol + 1; j++)
                                operate.arrOld[i, j] = Cell(i + range.FirstRow, j + range.FirstCol).Text;
                        }
                    }
                    catch
                    { }
                    // UnDo reselects range1, reinserts the rows there and writes arrOld back.
                    // OldRange and NewRange are what UnDo and ReDo select afterwards.
                    operate.range1 = range;
                    operate.OldRange = range;
                    operate.NewRange = range;
                    undoMenu(operate);
                    Undo.Push(operate);
                    opCount++;//操作计数
                    FeedBackForOperate();
                    // The rows are deleted only after the push, so the snapshot holds the text
                    // they had.
                    Selection.DeleteByRow();
                    Rows = rowCount;//解决删除至最后2行之内不能涨行的问题，如果没删到底，涨行不改变行数。
                }

                // Reselects the original block coordinates and then restores the saved scroll
                // position.
                SelectCells(range.FirstRow, range.FirstCol, range.LastRow, range.LastCol);
                TopRow = topRow;
                LeftCol = leftCol;
                AutoRedraw = true;
                Refresh();
                CellChanging += grid_CellChanging;
                // Every editing method here ends by resetting stringOldText to the active cell's
                // text, so it matches the grid as it now stands.
                stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
            }
        }
        /// <summary>
        /// Records the selected columns' text as a DeleteCol operation and pushes it onto Undo. It
        /// then deletes the columns and calls RefreshColNum with DeleteCol; the UnDo case reverses
        /// this with InsertCol. Delete calls it whether or not header entries were found.
        /// </summary>
        private void DeleteCol(Range range)
        {
            int columnCount = Cols;
            operate = new Operate();
            operate.Name = OpName.DeleteCol;
            // arrOld is sized rows by columns of the selection and indexed from its top-left cell.
            // For example, rows 1..9 and columns 3..4 give a 9×2 array.
            operate.arrOld = new string[range.LastRow - range.FirstRow + 1, range.LastCol - range.FirstCol + 1];
            try
            {
                for (int i = 0; i < range.LastRow - range.FirstRow + 1; i++)
                {
                    for (int j = 0; j < range.LastCol - range.FirstCol + 1; j++)
                        operate.arrOld[i, j] = Cell(i + range.FirstRow, j + range.FirstCol).Text;
                }
            }
            catch
            { }
            operate.range1 = range;
            operate.OldRange = range;
            operate.NewRange = range;
            // undoMenu receives the operation before it is pushed, as in the other editing methods
            // here.
            undoMenu(operate);
            Undo.Push(operate);
            opCount++;//操作计数
            FeedBackForOperate();
            Selection.DeleteByCol();
            RefreshColNum(range, SearchHeaderEnum.DeleteCol);
            Cols = columnCount;//解决删除至最后2列之内不能涨列的问题，如果没删到底，涨列不改变列数。
        }

        /// <summary>
        /// Cuts either the selected characters of the cell being edited or the whole selected
        /// block, putting the text on the clipboard and recording an OpName.Cut operation. In the
        /// edit case the operation carries one Cell entry with the old and new text. In the block
        /// case it carries arrOld and range1 instead. UnDo and ReDo choose between the two by
        /// checking whether Cells is null.
        /// </summary>
        protected internal void Cut()
        {
            if (!Locked)
            {
                CellChanging -= grid_CellChanging;
                // The undo menu entries are enabled before anything else, so they are also enabled
                // on the clipboard-failure return below.
                form.toolStripMenuItem_Undo.Enabled = true;
                form.toolStripSplitButton_undo.Enabled = true;
                operate = new Operate();
                operate.Name = OpName.Cut;
                if (IsFocusedCell)
                {
                    int row = ActiveCell.Row;
                    int col = ActiveCell.Col;
                    operate.Cells = new List<Cell>(1) { };
                    // strNew is the text with the selected span removed. For example, text
                    // "abcdef" with SelectionStart 2 and SelectionLength 3 gives "ab" + "f" =
                    // "abf".
                    cell = new Cell()
                    {
                        point = new Point(row, col),
                        strOld = ActiveCell.Text,
                        strNew = ActiveCell.Text.Substring(0, SelectionStart) + ActiveCell.Text.Substring(SelectionStart + SelectionLength)
                    };

                    operate.NewRange = new Range(row, col, row, col);
                    operate.OldRange = new Range(row, col, row, col);

                    
                    operate.Cells.Add(cell);
                    try
                    {
                        // When the clipboard cannot be set, the method returns before the cell
                        // text is changed, so the cell keeps its text and nothing is pushed.
                        System.Windows.Forms.Clipboard.SetText(ActiveCell.Text.Substring(SelectionStart, SelectionLength));
                    }
                    catch (Exception catched)
                    {
                        CellChanging += grid_CellChanging;
                        FeedBack();
                        // An empty selection has nothing to cut; any other failure is the clipboard's.
                        if (SelectionLength > 0) Ins.fM.AutoMessage("剪切失败：" + catched.Message, 3000);
                        return;
                    }
                    ActiveCell.Text = cell.strNew;
                }
                else
                {
                    Range range = new Range(Selection.FirstRow, Selection.FirstCol, Selection.LastRow, Selection.LastCol);
                    operate.OldRange = range;
                    operate.NewRange = range;

                    operate.range1 = range;
                    operate.arrOld = new string[range.LastRow - range.FirstRow + 1, range.LastCol - range.FirstCol + 1];
                    stringBuilder = new StringBuilder();
                    AutoRedraw = false;

                    // Each cell is read, emptied and stored in turn while tab-separated text is
                    // built. The first inner loop covers every column but the last, adding a tab
                    // after each. The second loop makes one pass and adds the last column without
                    // a tab. A 2×2 block a,b / c,d gives "a\tb\r\nc\td\r\n".
                    for (int i = 0; i < range.LastRow - range.FirstRow + 1; i++)
                    {
                        for (int j = 0; j < range.LastCol - range.FirstCol; j++)
                        {
                            textBuffer = Cell(i + range.FirstRow, j + range.FirstCol).Text;
                            Cell(i + range.FirstRow, j + range.FirstCol).Text = "";
                            operate.arrOld[i, j] = textBuffer;
                            stringBuilder.Append(textBuffer + '\t');
                        }
                        for (int j = range.LastCol - range.FirstCol; j < range.LastCol - range.FirstCol + 1; j++)
                        {
                            textBuffer = Cell(i + range.FirstRow, j + range.FirstCol).Text;
                            Cell(i + range.FirstRow, j + range.FirstCol).Text = "";
                            operate.arrOld[i, j] = textBuffer;
                            stringBuilder.Append(textBuffer);
                        }
                        stringBuilder.Append("\r\n");
                    }
                    System.Windows.Forms.Clipboard.SetText(stringBuilder.ToString());
                    stringBuilder = null;
                }
                // Redraw is switched back on in both cases, including the edit case, where it was
                // never switched off.
                AutoRedraw = true;
                Refresh();
                undoMenu(operate);
                CellChanging += grid_CellChanging;
                Undo.Push(operate);
                opCount++;
                FeedBackForOperate();
                stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
            }
        }

        /// <summary>
        /// Copies the selected characters of the cell being edited, or the selected block as
        /// tab-separated rows, to the clipboard. It writes no cell, pushes nothing onto Undo, and
        /// also runs on a locked grid.
        /// </summary>
        protected internal void Copy()
        {
            if (IsFocusedCell)
            {
                try
                {
                    System.Windows.Forms.Clipboard.SetText(ActiveCell.Text.Substring(SelectionStart, SelectionLength));
                }
                catch (Exception catchedEx)
                {
                    // A clipboard failure here is dropped without any message.
                    return;
                }
            }
            else
            {
                // The Rectangle only holds four numbers: X is FirstRow, Y is FirstCol, Width is
                // LastRow and Height is LastCol. So Width - X + 1 is the row count and Height - Y
                // is the number of columns before the last. For example, rows 2..4 and columns
                // 1..3 give three lines of the form "a\tb\tc\r\n".
                System.Drawing.Rectangle range = new System.Drawing.Rectangle(Selection.FirstRow, Selection.FirstCol, Selection.LastRow, Selection.LastCol);
                stringBuilder = new StringBuilder();
                for (int i = 0; i < (range.Width - range.X + 1); i++)
                {
                    for (int j = 0; j < (range.Height - range.Y); j++)
                    {
                        textBuffer = Cell(i + range.X, j + range.Y).Text;
                        stringBuilder.Append(textBuffer + '\t');
                    }
                    for (int j = range.Height - range.Y; j < (range.Height - range.Y + 1); j++)
                    {
                        textBuffer = Cell(i + range.X, j + range.Y).Text;
                        stringBuilder.Append(textBuffer);
                    }
                    stringBuilder.Append("\r\n");
                }
                System.Windows.Forms.Clipboard.SetText(stringBuilder.ToString());
                stringBuilder = null;
            }
        }

        /// <summary>
        /// Pastes clipboard text at the top-left corner of the selection, whatever the selection's
        /// size. When a cell is being edited, the text goes in at the caret; otherwise doc.ReadTxt
        /// parses it into a block. The grid grows to fit, the overwritten text is saved in arrOld
        /// and the new text in arrNew, and the operation is pushed as OpName.Paster.
        /// </summary>
        protected internal void Paste()
        {
            if (!Locked)
            {
                try
                {
                    if (!System.Windows.Forms.Clipboard.ContainsText())
                        return;
                    string str = System.Windows.Forms.Clipboard.GetText();
                    // Text made only of whitespace counts as empty.
                    if (str.Trim().Length == 0)//字符串为空则返回
                        return;
                    // Row 0 and column 0 hold headers, so a selection touching either is not
                    // pasted into.
                    if (Selection.FirstRow == 0 || Selection.FirstCol == 0 || Selection.LastRow == 0 || Selection.LastCol == 0)
                        return;

                    CellChanging -= this.grid_CellChanging;

                    operate = new Operate();

                    if (this.IsFocusedCell)
                    {
                        operate.arrNew = new string[1, 1];
                        // The clipboard text replaces the selected characters. For example, "abcd"
                        // with SelectionStart 1, SelectionLength 2 and clipboard "XY" gives "a" +
                        // "XY" + "d" = "aXYd".
                        operate.arrNew[0, 0] = this.ActiveCell.Text.Substring(0, this.SelectionStart) + str + this.ActiveCell.Text.Substring(this.SelectionStart + this.SelectionLength);
                    }
                    else
                    {
                        doc.ReadTxt(str, ref operate.arrNew);
                    }

                    // The target block is sized by arrNew, not by the selection. For example, a
                    // 3×2 paste at row 5, column 2 covers rows 5..7 and columns 2..3.
                    Range range = new Range(Selection.FirstRow, Selection.FirstCol, Selection.FirstRow + operate.arrNew.GetLength(0) - 1, Selection.FirstCol + operate.arrNew.GetLength(1) - 1);
                    operate.arrOld = new string[operate.arrNew.GetLength(0), operate.arrNew.GetLength(1)];

                    #region 扩展表格到足够的大小
                    // When the block reaches past the last row, Rows becomes LastRow+2, leaving
                    // one spare row below it. With Rows 6 and LastRow 7, 6 < 8, so Rows becomes 9.
                    // Columns grow the same way.
                    if (this.Rows < range.LastRow + 1)
                        this.Rows = range.LastRow + 2;
                    if (this.Cols < range.LastCol + 1)
                        this.Cols = range.LastCol + 2;
                    #endregion
                    //保存原有内容
                    for (int i = 0; i < range.LastRow - range.FirstRow + 1; i++)
                    {
                        for (int j = 0; j < range.LastCol - range.FirstCol + 1; j++)
                            operate.arrOld[i, j] = this.Cell(i + range.FirstRow, j + range.FirstCol).Text;
                    }

                    // The old text is read before any new text is written, so arrOld holds exactly
                    // what UnDo must put back.
                    AutoRedraw = false;
                    for (int i = 0; i < operate.arrNew.GetLength(0); i++)
                    {
                        for (int j = 0; j < operate.arrNew.GetLength(1); j++)
                            this.Cell(range.FirstRow + i, range.FirstCol + j).Text = operate.arrNew[i, j];
                    }
                    AutoRedraw = true;
                    Refresh();
                    // The pasted block is selected and stored as range1, OldRange and NewRange for
                    // both UnDo and ReDo.
                    Range(range.FirstRow, range.FirstCol, range.LastRow, range.LastCol).SelectCells();
                    operate.Name = OpName.Paster;
                    operate.range1 = range;
                    operate.OldRange = range;
                    operate.NewRange = range;
                    undoMenu(operate);
                    Undo.Push(operate);
                    opCount++;
                    FeedBackForOperate();
                    CellChanging += grid_CellChanging;
                    stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
                }
                catch (Exception catchedEx)
                {
                    // Any exception ends the paste without a message; the handler is reattached
                    // and stringOldText reset, as on the normal path.
                    CellChanging += grid_CellChanging;
                    stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
                    return;
                }
            }
        }

        /// <summary>
        /// Clears the selected characters of the cell being edited, or every cell of the selected
        /// block through Selection.ClearText, and records an OpName.Clear operation. The operation
        /// has the same shape as Cut's: one Cell entry in the edit case, and arrOld with range1 in
        /// the block case.
        /// </summary>
        protected internal void Clear()
        {
            if (!Locked)
            {
                CellChanging -= grid_CellChanging;
                operate = new Operate();
                if (IsFocusedCell)
                {
                    int row = ActiveCell.Row;
                    int col = ActiveCell.Col;
                    //undo-redo记录
                    operate.Cells = new List<Cell>(1) { };
                    // strNew drops the selected span exactly as in Cut, but nothing goes to the
                    // clipboard.
                    cell = new Cell()
                    {
                        point = new Point(row, col),
                        strOld = ActiveCell.Text,
                        strNew = ActiveCell.Text.Substring(0, SelectionStart) + ActiveCell.Text.Substring(SelectionStart + SelectionLength)
                    };
                    operate.OldRange = new Range(row, col, row, col);
                    operate.NewRange = new Range(row, col, row, col);

                    operate.Cells.Add(cell);
                    ActiveCell.Text = cell.strNew;
                }
                else
                {
                    Range range = new Range(Selection.FirstRow, Selection.FirstCol, Selection.LastRow, Selection.LastCol);
                    operate.arrOld = new string[range.LastRow - range.FirstRow + 1, range.LastCol - range.FirstCol + 1];

                    AutoRedraw = false;
                    try
                    {
                        for (int i = 0; i < range.LastRow - range.FirstRow + 1; i++)
                        {
                            for (int j = 0; j < range.LastCol - range.FirstCol + 1; j++)
                                operate.arrOld[i, j] = Cell(i + range.FirstRow, j + range.FirstCol).Text;
                        }
                    }
                    catch
                    { }
                    // The block is cleared only after its text has been saved in arrOld.
                    Selection.ClearText();
                    operate.range1 = range;
                    operate.OldRange = range;
                    operate.NewRange = range;
                }
                operate.Name = OpName.Clear;
                undoMenu(operate);
                AutoRedraw = true;
                Refresh();
                Undo.Push(operate);
                opCount++;
                FeedBackForOperate();
                CellChanging += grid_CellChanging;
                stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
            }
        }

        /// <summary>
        /// Reverses the operation at the top of Undo, moves it to Redo, and writes back its old
        /// state according to operate.Name. Single cells get their old text back, blocks get arrOld
        /// through FillData, deleted rows or columns are reinserted, and inserted ones are removed.
        /// opCount drops by one, and the top undoItems entry moves to redoItems.
        /// </summary>
        protected internal void UnDo()
        {
            if (Undo.Count == 0)
                return;
            // Both handlers are detached so that the restored text is not recorded as a new edit
            // or cell change.
            CellChanging -= grid_CellChanging;
            LeaveCell -= grid_LeaveCell;
            opCount--; //操作计数
            operate = Undo.Pop();//取得撤销栈栈顶操作
            Redo.Push(operate);//加入重做栈
            redoItems.Push(undoItems.Pop());
            switch (operate.Name)
            {
                case OpName.Input:
                    // Input restores strOld, selects the edited cell, then selects OldRange.
                    Cell(operate.Cells[0].point.X, operate.Cells[0].point.Y).Text = operate.Cells[0].strOld;
                    Range(operate.Cells[0].point.X, operate.Cells[0].point.Y, operate.Cells[0].point.X, operate.Cells[0].point.Y).SelectCells();
                    SelectCells(operate.OldRange);
                    break;
                case OpName.Cut:
                    // A Cells list marks an edit-mode cut. Otherwise the block is refilled from
                    // arrOld, starting at range1's top-left corner.
                    if (operate.Cells != null)
                        Cell(operate.Cells[0].point.X, operate.Cells[0].point.Y).Text = operate.Cells[0].strOld;
                    else
                        FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrOld);
                    SelectCells(operate.OldRange);
                    break;
                case OpName.Clear:
                    if (operate.Cells != null)
                        Cell(operate.Cells[0].point.X, operate.Cells[0].point.Y).Text = operate.Cells[0].strOld;
                    else
                        FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrOld);
                    SelectCells(operate.OldRange);
                    break;
                case OpName.Paster:
                    FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrOld);
                    SelectCells(operate.OldRange);
                    break;
                // An insert is undone by selecting the inserted block and deleting it. For
                // columns, RefreshColNum is told DeleteCol, the same call DeleteCol makes.
                case OpName.InsertRow:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.DeleteByRow();
                    SelectCells(operate.OldRange);
                    break;
                case OpName.InsertCol:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.DeleteByCol();
                    RefreshColNum(operate.range1, SearchHeaderEnum.DeleteCol);
                    SelectCells(operate.OldRange);
                    break;
                // Deleted rows come back by selecting range1, inserting rows there and refilling
                // them from arrOld.
                case OpName.DeleteRow:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.InsertRows();
                    FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrOld);
                    SelectCells(operate.OldRange);
                    break;
                // Deleted columns come back the same way; RefreshColNum is called with InsertCol
                // before the text is refilled.
                case OpName.DeleteCol:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.InsertCols();
                    RefreshColNum(operate.range1, SearchHeaderEnum.InsertCol);
                    FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrOld);
                    SelectCells(operate.OldRange);
                    break;
                // Rows and Cols are first grown to at least the cell's position + 2, so the
                // recorded cell exists before it is written. For example, a cell in row 30 needs
                // Rows of at least 32.
                case OpName.Replace:
                    foreach (Cell cell in operate.Cells)
                    {
                        if (Rows < cell.point.X + 2) Rows = cell.point.X + 2;
                        if (Cols < cell.point.Y + 2) Cols = cell.point.Y + 2;
                        Cell(cell.point.X, cell.point.Y).Text = cell.strOld;
                    }
                    SelectCells(operate.OldRange);
                    break;
                case OpName.ReplaceAll:
                    foreach (Cell cell in operate.Cells)
                    {
                        if (Rows < cell.point.X + 2) Rows = cell.point.X + 2;
                        if (Cols < cell.point.Y + 2) Cols = cell.point.Y + 2;
                        Cell(cell.point.X, cell.point.Y).Text = cell.strOld;
                    }
                    SelectCells(operate.OldRange);
                    break;
                // AutoInput restores each cell's strOld but leaves the selection as it is.
                case OpName.AutoInput:
                    foreach (Cell cell in operate.Cells)
                    {
                        Cell(cell.point.X, cell.point.Y).Text = cell.strOld;
                    }
                    break;
                // RangeDrag restores both blocks: range1 from arrOld and range2 from arrOld2.
                case OpName.RangeDrag:
                    FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrOld);
                    FillData(operate.range2.FirstRow, operate.range2.FirstCol, operate.arrOld2);
                    SelectCells(operate.OldRange);
                    break;
                // Sort is reversed by Contradictorily, called with the saved indexer, its last
                // index, its last element and OldRange.
                case OpName.Sort:
                    Contradictorily(operate.indexer, operate.indexer.Length - 1, operate.indexer[operate.indexer.Length - 1], operate.OldRange);
                    SelectCells(operate.OldRange);
                    break;
            }
            CellChanging += grid_CellChanging;
            LeaveCell += grid_LeaveCell;
            stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
            // Both prepare flags are cleared after every undo that ran.
            isPrepareUndo = false;
            isPrepareRedo = false;
        }

        /// <summary>
        /// Mirrors UnDo. It takes the top of Redo, pushes it back onto Undo, raises opCount and
        /// moves the top redoItems entry back to undoItems. It then reapplies the new state
        /// (strNew, arrNew, or the insert or delete run again) and selects NewRange.
        /// </summary>
        protected internal void ReDo()
        {
            if (Redo.Count == 0)
                return;
            CellChanging -= grid_CellChanging;
            LeaveCell -= grid_LeaveCell;
            opCount++;//操作计数
            operate = Redo.Pop();//取得重做栈栈顶操作
            Undo.Push(operate);//加入撤销栈
            undoItems.Push(redoItems.Pop());
            switch (operate.Name)
            {
                case OpName.Input:
                    Cell(operate.Cells[0].point.X, operate.Cells[0].point.Y).Text = operate.Cells[0].strNew;
                    Range(operate.Cells[0].point.X, operate.Cells[0].point.Y, operate.Cells[0].point.X, operate.Cells[0].point.Y).SelectCells();
                    SelectCells(operate.NewRange);
                    break;
                case OpName.Cut:
                    if (operate.Cells != null)
                        Cell(operate.Cells[0].point.X, operate.Cells[0].point.Y).Text = operate.Cells[0].strNew;
                    else
                        FillData(operate.range1);
                    SelectCells(operate.NewRange);
                    break;
                case OpName.Clear:
                    if (operate.Cells != null)
                        Cell(operate.Cells[0].point.X, operate.Cells[0].point.Y).Text = operate.Cells[0].strNew;
                    else
                        FillData(operate.range1);
                    SelectCells(operate.NewRange);
                    break;
                case OpName.Paster:
                    FillData(operate.range1.FirstRow, operate.range1.FirstCol, operate.arrNew);
                    SelectCells(operate.NewRange);
                    break;
                case OpName.InsertRow:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.InsertRows();
                    SelectCells(operate.NewRange);
                    break;
                case OpName.InsertCol:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.InsertCols();
                    RefreshColNum(operate.range1, SearchHeaderEnum.InsertCol);
                    SelectCells(operate.NewRange);
                    break;
                case OpName.DeleteRow:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.DeleteByRow();
                    SelectCells(operate.NewRange);
                    break;
                case OpName.DeleteCol:
                    SelectCells(operate.range1.FirstRow, operate.range1.FirstCol, operate.range1.LastRow, operate.range1.LastCol);
                    Selection.DeleteByCol();
                    RefreshColNum(operate.range1, SearchHeaderEnum.DeleteCol);
                    SelectCells(operate.NewRange);
                    break;
                case OpName.Replace:
                    foreach (Cell cell in operate.Cells)
                    {
                        if (Rows < cell.point.X + 2) Rows = cell.point.X + 2;
                        if (Cols < cell.point.Y + 2) Cols = cell.point.Y + 2;
                        Cell(cell.point.X, cell.point.Y).Text = cell.strNew;
                    }
                    SelectCells(operate.NewRange);
                    break;
                case OpName.ReplaceAll:
                    foreach (Cell cell in operate.Cells)
                    {
                        if (Rows < cell.point.X + 2) Rows = cell.point.X + 2;
                        if (Cols < cell.point.Y + 2) Cols = cell.point.Y + 2;
                        Cell(cell.point.X, cell.point.Y).Text = cell.strNew;
                    }
                    SelectCells(operate.NewRange);
                    break;
                case OpName.AutoInput:
                    foreach (Cell cell in operate.Cells)
                    {
                        Cell(cell.point.X, cell.point.Y).Text = cell.strNew;
                    }
                    break;
                // RangeDrag is redone with the range-only FillData on range1, and range2 is
                // refilled from arrOld.
                case OpName.RangeDrag:
                    FillData(operate.range1);
                    FillData(operate.range2.FirstRow, operate.range2.FirstCol, operate.arrOld);
                    SelectCells(operate.NewRange);
                    break;
                // Sort is reapplied by Convariant, called with the same arguments that UnDo passes
                // to Contradictorily.
                case OpName.Sort:
                    Convariant(operate.indexer, operate.indexer.Length - 1, operate.indexer[operate.indexer.Length - 1], operate.OldRange);
                    SelectCells(operate.NewRange);
                    break;
            }
            CellChanging += grid_CellChanging;
            LeaveCell += grid_LeaveCell;
            stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
            isPrepareUndo = false;
            isPrepareRedo = false;
        }

        /// <summary>
        /// Searches cols in order by header text. It returns true on the first match, and false
        /// when cols is empty or nothing matches.
        /// </summary>
        protected internal bool ExistsCol(string colName)
        {
            foreach (Col col in cols)
            {
                if (col.Text == colName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same search, matching on the column number Num instead of the text.
        /// </summary>
        protected internal bool ExistsCol(int columnNum)
        {
            foreach (Col col in cols)
            {
                if (col.Num == columnNum)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the Id of the first entry whose Text matches, or -1. With duplicate names, only
        /// the first entry counts.
        /// </summary>
        protected internal int GetColIdByName(string name)
        {
            foreach (Col col in cols)
            {
                if (col.Text == name)
                    return col.Id;
            }
            return -1;
        }

        /// <summary>
        /// Returns the Num of the first entry whose Text matches, or -1 when none does.
        /// </summary>
        protected internal int GetColNum(string name)
        {
            foreach (Col col in cols)
            {
                if (col.Text == name)
                    return col.Num;
            }
            return -1;
        }

        /// <summary>
        /// Returns the first matching entry, or null when none matches.
        /// </summary>
        protected internal Col GetColByName(string name)
        {
            foreach (Col col in cols)
            {
                if (col.Text == name)
                    return col;
            }
            return null;
        }

        /// <summary>
        /// 取网格中所有出现过的不重复的日期数据，存入listDatePos中
        /// </summary>
        protected internal void PickPosDate(Object obj)
        {
            // The list is cleared first, so when DateNum is -1 the method leaves it empty.
            listDatePos.Clear();
            int dateCol = DateNum;
            if (dateCol == -1)
                return;//没有时间字段
            // Scans rows rStart through rEnd of the date column. Cells that DateTime.TryParse
            // cannot parse are skipped.
            RowRange rowRange = new RowRange(rStart, rEnd);
            DateTime pickedDateTime = new DateTime();
            DateTime date;
            for (int i = rowRange.FirstRow; i <= rowRange.LastRow; i++)
            {
                if (DateTime.TryParse(Cell(i, dateCol).Text, out date))
                {
                    // A date is added when its day differs from the last date added, so only
                    // adjacent repeats are dropped: days 1,1,2,1 give 1,2,1. The first comparison
                    // is against a default DateTime, 0001-01-01, so a first date on that day is
                    // not added.
                    if( pickedDateTime.Date != date.Date)
                    {
                        listDatePos.Add(date);
                        pickedDateTime = date;
                    }                            
                }
            }
        }
        /// <summary>
        /// Switches the date unit and rebuilds gridA's list.
        /// </summary>
        protected internal void ChangeNavMode(DateUnitEnum enumDataUnit, GridBase gridA)
        {
            ChangeDateOption(enumDataUnit, gridA);
        }
        /// <summary>
        /// Rebuilds gridA's list with the unit already held in enumDatePos.
        /// </summary>
        protected internal void ChangeNavMode(GridBase gridA)
        {
            ChangeDateOption(enumDatePos, gridA);
        }

        /// <summary>
        /// 显示导航网格日期
        /// </summary>
        /// <param name="enumDataUnit"></param>
        /// <param name="gridA"></param>
        protected internal void ChangeDateOption(DateUnitEnum enumDataUnit, GridBase gridA)
        {
            // The chosen unit is kept in enumDatePos, which ShowPosList reads to pick the heading.
            if (enumDataUnit != enumDatePos)
            {
                enumDatePos = enumDataUnit;
            }
            // Labels follow listDatePos in its order, and each is added only when it differs from
            // the previous label. Neighbouring dates in the same year, quarter, month, week or day
            // therefore give one entry.
            List<string> posList = new List<string>();
            string dateTempS = null;
            String dt1;
            uint period;
            uint dateTempI = 0;
            switch (enumDatePos)
            {
                case DateUnitEnum.Year:
                    foreach (DateTime dateTime in listDatePos)
                    {
                        dt1 = dateTime.Year.ToString();
                        if (dt1 != dateTempS)
                        {
                            posList.Add(dt1);
                            dateTempS = dt1;
                        }
                    }
                    break;
                case DateUnitEnum.Quarter:
                    foreach (DateTime dateTime in listDatePos)
                    {
                        // The uint period is printed as its upper 16 bits, a dash, and its lower
                        // 16 bits (the ushort cast). For example, 327683 = 5×65536 + 3 gives
                        // "5-3". dateTempI starts at 0, so a first period equal to 0 is not added.
                        period = Common.GetQuarterOfYear(dateTime);
                        if (period != dateTempI)
                        {
                            posList.Add((period >> 16) + "-" + (ushort)period);
                            dateTempI = period;
                        }
                    }
                    break;
                case DateUnitEnum.Month:
                    foreach (DateTime dateTime in listDatePos)
                    {
                        dt1 = dateTime.Year + "-" + dateTime.Month;
                        if (dt1 != dateTempS)
                        {
                            posList.Add(dt1);
                            dateTempS = dt1;
                        }
                    }
                    break;
                case DateUnitEnum.Week:
                    foreach (DateTime dateTime in listDatePos)
                    {
                        // Week labels are built the same way, from GetWeekOfYear.
                        period = Common.GetWeekOfYear(dateTime);
                        if (period != dateTempI)
                        {
                            posList.Add((period >> 16) + "-" + (ushort)period);
                            dateTempI = period;
                        }
                    }
                    break;
                case DateUnitEnum.Day:
                    foreach (DateTime dateTime in listDatePos)
                    {
                        // ToShortDateString follows the current culture, so the day label format
                        // depends on it.
                        dt1 = dateTime.ToShortDateString();
                        if (dt1 != dateTempS)
                        {
                            posList.Add(dt1);
                            dateTempS = dt1;
                        }
                    }
                    break;
            }
            ShowPosList(posList, gridA);
        }

        /// <summary>
        ///显示日期单位导航列表
        /// </summary>
        /// <param name="PosList"></param>
        /// <param name="gridA"></param>
        private void ShowPosList(List<string> PosList, GridBase gridA)
        {
            gridA.AutoRedraw = false;//禁止表格重绘
            // Row 0 takes the heading, rows 1..n the labels, and row n+1 the 全部 entry. For
            // example, three labels give Rows 5, with 全部 in row 4. Only column 1 is written.
            gridA.Rows = PosList.Count + 2;
            gridA.Cell(PosList.Count + 1, 1).Text = "全部";
            for (int i = 0; i < PosList.Count; i++)
            {
                gridA.Cell(i + 1, 1).Text = PosList[i];
            }
            switch (enumDatePos)
            {
                case DateUnitEnum.Year:
                    gridA.Cell(0, 1).Text = "年";
                    break;
                case DateUnitEnum.Quarter:
                    gridA.Cell(0, 1).Text = "年-季";
                    break;
                case DateUnitEnum.Month:
                    gridA.Cell(0, 1).Text = "年-月";
                    break;
                case DateUnitEnum.Week:
                    gridA.Cell(0, 1).Text = "年-周";
                    break;
                case DateUnitEnum.Day:
                    gridA.Cell(0, 1).Text = "年-月-日";
                    break;
            }
            // Setting PosList to null only clears the local reference; the caller's list is
            // unaffected.
            PosList = null;
            gridA.AutoRedraw = true;//允许表格重绘
            gridA.Refresh();
        }

        /// <summary>
        /// 首页
        /// </summary>
        protected internal void FirstPage()
        {
            // Row 0 holds the headers, so row 1 is the first data row.
            TopRow = 1;
        }

        /// <summary>
        /// 末尾一页
        /// </summary>
        protected internal void LastPage()
        {
            // Scrolls to the last row; the grid keeps a full last page.
            TopRow = Rows - 1;
        }

        /// <summary>
        /// 上一页/下一页
        /// </summary>
        protected internal void MovePage(bool up)
        {
            // Page up moves TopRow back by the visible span BottomRow - TopRow, clamped at 1; for
            // example, TopRow 40 and BottomRow 60 give 20. Page down makes the last visible row
            // the new top, or Rows-1 when BottomRow+1 exceeds Rows; for example, BottomRow 60 with
            // Rows 100 gives 60.
            if (up)
                TopRow = TopRow * 2 - BottomRow < 1 ? 1 : TopRow * 2 - BottomRow;
            else
                TopRow = BottomRow + 1 > Rows ? Rows - 1 : BottomRow;
        }

        /// <summary>
        /// Selects the block; its first cell becomes the active cell.
        /// </summary>
        protected internal void SelectCells(int firstRow, int firstCol, int lastRow, int lastCol)
        {
            Range(firstRow, firstCol, lastRow, lastCol).SelectCells();
        }

        protected internal void SelectCells(Range range)
        {
            // Passes the Range's four bounds on to the overload above.
            SelectCells(range.FirstRow, range.FirstCol, range.LastRow, range.LastCol);
        }

        /// <summary>
        /// Makes one cell the active cell and scrolls it into view. When the cell is the last row
        /// above the frozen rows, the grid first grows by a page, as typing there does.
        /// </summary>
        protected internal void SelectCell(int row, int col)
        {
            // For example, with Rows 20 and FrozenBottomRows 1, row 18 gives 18+1+1 = 20 ≥ 20, so
            // Rows becomes 18+2+1+PageRows.
            if (row + 1 + FrozenBottomRows >= Rows)
            {
                Rows = row + 2 + FrozenBottomRows + PageRows;
            }
            Range(row, col, row, col).SelectCells();
            // Scrolls only when needed. A row above the view becomes TopRow; a row below it moves
            // TopRow down by the overshoot. For example, TopRow 40, BottomRow 60 and row 70 give
            // TopRow 50.
            if (row < TopRow)
                TopRow = row;
            else if (row > BottomRow)
                TopRow += row - BottomRow;
        }

        protected internal void SelectCell(Position position)
        {
            // Passes the Position's Row and Col on to the overload above.
            SelectCell(position.Row, position.Col);
        }
    }
}

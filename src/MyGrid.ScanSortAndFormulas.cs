/*
 * Extends the FlexCell grid with column autosizing, a frozen bottom total row, a sum and average
 * for a multi-row selection, row reordering driven by an index array, header discovery from a
 * selected area, and the rewriting of formulas between quoted column names, quoted column ids and
 * plain numeric text. A background thread started by StartScanLastData keeps finding the last row
 * and column that hold text, and rescans whenever the undo count changes. Its first pass with a
 * document calls FirstScanDataCellEvent, which queues ResetAmountNum, GoToEnd and other work on
 * the thread pool. ResetAmountNum and GoToEnd make their grid changes inside delegates passed to
 * BeginInvoke or Invoke. The formula methods build their result in the shared textBuffer and
 * quotedText fields, resetting textBuffer at the start of each call, and TestFormula chains three
 * of them before Calculate.
 */
using FlexCell;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace ExcelPlus
{
    partial class MyGrid : Grid
    {
        /// <summary>
        /// 根据表头及前 30 行文本的宽度，自动设置第<paramref name="col"/>列的宽度。
        /// </summary>
        public void AutoColumnWidth(int col)
        {
            // measured first holds the header width and later the trimmed average of the content
            // widths; width ends as the larger of the two.
            float measured, sum, width;

            // Widths of the non-empty content cells found in rows 1 to 29.
            List<float> list = new List<float>();

            // Measuring needs a Graphics object of this control; the using block disposes it after
            // the width has been set.
            using (Graphics g = this.CreateGraphics())
            {
                //第0行的文本为表头
                SizeF size = g.MeasureString(Cell(0, col).Text + "MMMM", Ins.fontHeader);//计算表头字符串的虽然宽度
                measured = size.Width;
                for (int i = 1; i < 30; i++)//测量前30 行的数据宽度
                {
                    // Empty cells are skipped, so they neither lower the average nor count toward
                    // the four measurements needed below.
                    if (!string.IsNullOrEmpty(Cell(i, col).Text))
                    {
                        // Content text gets one padding M and is measured in the content font, not
                        // the header font.
                        width = g.MeasureString(Cell(i, col).Text + "M", Ins.fontContent).Width;
                        list.Add(width);//将宽度加入集合
                    }
                }

                //去掉最大值和最小值，再求平均值
                width = measured;
                // With four or more measurements the smallest and the largest are dropped and the
                // rest averaged; with three or fewer only the header width is used. Example:
                // header 80 and widths 40, 60, 90, 100 and 200 leave 60, 90 and 100, which average
                // 83.33; that beats 80, so the column becomes (short)84.33 = 84.
                if (list.Count > 3)
                {
                    list.Sort();//按大小排序
                    list.RemoveAt(0);
                    list.RemoveAt(list.Count - 1);
                    sum = 0f;
                    foreach (float f in list)
                    {
                        sum = sum + f;
                    }
                    measured = sum / list.Count;//求平均值
                    width = measured > width ? measured : width;
                }

                // The cast truncates, and adding 1 first keeps the column at least as wide as the
                // measured width.
                Column(col).Width = (short)(width + 1);
            }
        }

        /// <summary>
        /// 重新求和
        /// </summary>        
        public void ResetAmountNum(object obj)
        {
            DEG deg = null;// local: GoToEnd, queued at the same time, sets the deg field
            // Runs on a pool thread when queued from FirstScanDataCellEvent. The column to total
            // is read from hSum after RefreshColumnNum, and a value of 0 or less leaves deg null.
            RefreshColumnNum();
            intAmountNum = hSum;
            if (intAmountNum > 0)
            {
                // Grid changes are made inside this delegate so they run on the UI thread.
                deg = delegate()
                    {
                        // One frozen bottom row holds the total that grid_OwnerDrawCell paints on
                        // the last row.
                        base.FrozenBottomRows = 1;
                        // Grows the grid so the last row index is at least LastDataRow + 2,
                        // leaving one empty row between the data and the total row. Example:
                        // LastDataRow 10 with Rows 12 gives 13 >= 12, so Rows becomes 13; with
                        // Rows 20 nothing changes.
                        if (LastDataRow + 2 + base.FrozenBottomRows >= base.Rows)
                        {
                            base.Rows = LastDataRow + base.FrozenBottomRows + 2;
                        }
                        // Passes column intAmountNum and rows 1 to Rows - 1 to Sum and keeps the
                        // result in doubleAmount, which the last-row painting shows.
                        doubleAmount = Sum(intAmountNum, new RowRange(1, base.Rows - 1));
                        Refresh();
                    };
            }
            // Without an amount column there is nothing to post.
            if (deg != null && !IsDisposed)
            {
                // BeginInvoke needs a live window handle, hence the disposal check. It returns at
                // once, so the total is painted later on the UI thread.
                // A sheet being loaded gets its handle when its window is shown.
                while (!IsHandleCreated && !IsDisposed) Thread.Sleep(100);
                // A sheet closed between the check and the call throws on this pool thread, which
                // would end the program.
                try { BeginInvoke(deg); }
                catch (InvalidOperationException) { }
            }
        }

        /// <summary>
        /// 要求和的列数
        /// </summary>
        public int AmountNum
        {
            // Setting this does not recompute doubleAmount, which in this file is only set inside
            // ResetAmountNum.
            get { return intAmountNum; }
            set { intAmountNum = value; }
        }

        public int ColorRow
        {
            get { return colorRow; }
            set { colorRow = value; }
        }

        /// <summary>
        /// Paints on top of cells: column numbers or letters in the header row, and the label and
        /// total in the last row.
        /// </summary>
        private void grid_OwnerDrawCell(object Sender, Grid.OwnerDrawCellEventArgs e)
        {
            if (Ins.enumFixedRowShow == FixedRowShowEnum.Number)
            {
                // Only row 0 from column 1 on gets a label; column 0 stays blank.
                if (e.Row == 0 && e.Col > 0)
                {
                    // The label is drawn at the cell's top-left corner with a regular font of the
                    // header font's size, disposed after drawing.
                    using (Font font = new Font("", Ins.fontHeader.Size, FontStyle.Regular))
                    e.Graphics.DrawString(e.Col.ToString(),
                        font,
                        Brushes.Black,
                        e.Bounds.Location);
                }
            }
            else if (Ins.enumFixedRowShow == FixedRowShowEnum.Letter)
            {
                if (e.Row == 0 && e.Col > 0)
                {
                    // The letter form comes from Common.NumToLetter for the column index.
                    using (Font font = new Font("", Ins.fontHeader.Size, FontStyle.Regular))
                    e.Graphics.DrawString(
                        Common.NumToLetter(e.Col),
                        font,
                        Brushes.Black,
                        e.Bounds.Location);
                }
            }

            Rectangle r;

            //合计数据修改
            if ((e.Row + 1) == Rows && intAmountNum > 0)
            {
                // Offset moves r down by 2 and Inflate adds 2 above and below, so the net result
                // keeps the top edge and is 4 pixels taller than the cell.
                r = e.Bounds;

                r.Offset(0, 2);

                r.Inflate(0, 2);

                // Example with intAmountNum 4: column 3 gets a gray fill and the label, column 4
                // the total, columns 1 and 2 only a gray fill, and columns from 5 on are left as
                // they are.
                if (e.Col + 1 == intAmountNum)
                {
                    // The gray fill covers the original bounds, while the text goes into the
                    // taller r using the shared stringFormat.
                    e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
                    e.Graphics.DrawString("合计：", this.DefaultFont, Brushes.Black, r, stringFormat);
                }
                else if (e.Col == intAmountNum)
                {
                    // The total is shown with two decimals, so 1234.5 appears as 1234.50; this
                    // cell keeps its own background.
                    e.Graphics.DrawString(doubleAmount.ToString("f2"), this.DefaultFont, Brushes.Black, r, stringFormat);
                }
                else if ((e.Col + 1) < intAmountNum && e.Col > 0)
                {
                    // Columns from 1 up to two before the amount column get a gray fill with no
                    // text; column 0 is skipped.
                    e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
                }
            }

            e.Handled = false;//非常重要：必须要有这句话，否则系统不会画单元格了。
        }

        /// <summary>
        /// 开启或关闭“单击表格某一单元格”后的动作
        /// </summary>
        public void SelChangeSwitch(bool flag)
        {
            // Two true calls subscribe twice and the handler then runs twice per change; a false
            // call removes one matching subscription, since delegates with the same target and
            // method compare equal.
            if (flag)
            {
                SelChange += new SelChangeEventHandler(grid_SelChange);
            }
            else
            {
                SelChange -= new SelChangeEventHandler(grid_SelChange);
            }
        }
        /// <summary>
        /// Shows the sum and average of the numeric cells in the first column of a multi-row
        /// selection on the form's label_Sum.
        /// </summary>
        public void grid_SelChange(object Sender, Grid.SelChangeEventArgs e)
        {
            double value;
            double result = 0;
            bool anyNumber = false;
            string text;
            int intCount = 0;
            // Only a selection spanning more than one row is summed; a one-row selection clears
            // the label.
            if (e.LastRow > e.FirstRow)
            {
                for (int i = e.FirstRow; i <= e.LastRow; i++)
                {
                    // Only e.FirstCol is read, however many columns the selection spans.
                    text = Cell(i, e.FirstCol).Text;
                    // Text that does not parse as a double is skipped and is not counted in the
                    // average.
                    if (!string.IsNullOrEmpty(text) && double.TryParse(text, out value))
                    {
                        anyNumber = true;
                        result += value;
                        intCount++;
                    }
                }

                // Example: rows holding 2, x and 4 give a sum of 6 over 2 numbers, shown as 6.0
                // and 3.0. With no number at all the label keeps its previous text.
                if (anyNumber)
                {
                    form.label_Sum.Text = "求和=" + result.ToString("f1") + "  平均值=" + (result / intCount).ToString("f1");
                }
            }
            else
            {
                // Assigning null leaves the label empty.
                form.label_Sum.Text = null;
            }
        }

        private void MyGrid_SystemColorsChanged(object sender, EventArgs e)
        {
            // Runs when the system colors change, so the selection background follows the new
            // highlight color.
            ChangeColor();
        }

        /// <summary>
        /// Derives the background of selected fixed cells from the system highlight color.
        /// </summary>
        private void ChangeColor()
        {
            Color color1, color2;

            // Highlight is read on each call, so a theme change picks up the new value.
            color1 = System.Drawing.Color.FromKnownColor(KnownColor.Highlight);

            // For this exact highlight color a fixed color is used instead of the blend.
            if (color1.R == 49 && color1.G == 106 && color1.B == 197)
            {
                BackColorFixedSel = Color.FromArgb(255, 192, 111);
            }
            else
            {
                color2 = System.Drawing.Color.White;

                // Mixes 70% white with 30% highlight per channel, truncating each result. Example:
                // highlight (100, 50, 0) gives (208, 193, 178).
                float t1 = 0.7f, t2 = 0.3f;

                BackColorFixedSel = Color.FromArgb((int)(color2.R * t1 + color1.R * t2), (int)(color2.G * t1 + color1.G * t2), (int)(color2.B * t1 + color1.B * t2));
            }
        }

        /// <summary>
        /// 开启搜寻最后一行的扫描线程
        /// </summary>
        public void StartScanLastData()
        {
            // The flag is set before the thread starts, so the worker's first loop check already
            // passes.
            this.mAutoScanLastDataCell = true;

            // The scan never returns, so it gets a thread of its own: on the pool, each open sheet
            // would hold a pool thread for good and starve the work queued later. A worker of an
            // earlier start that still waits ends when it sees that it is no longer scanThread.
            scanThread = new Thread(this.ScanLastData) { IsBackground = true };
            scanThread.Start();
        }

        /// <summary>
        /// 关闭搜寻最后一行的扫描线程
        /// </summary>
        public void StopScanLastData()
        {
            // This only clears the flag; the worker's waits check it and the worker then ends.
            this.mAutoScanLastDataCell = false;
        }

        /// <summary>
        /// 线程方法
        /// </summary>
        private void ScanLastData(object obj)
        {
            // Runs on its own thread until StopScanLastData, a later start or an exit code ends
            // it. Each pass finds the last row and column holding any text, then waits for the
            // undo count to change. A fresh LastDataCell is made on every start.
            lastDataCell = new LastDataCell();

            // Local counters: the i and j fields are also written on the UI thread.
            int i, j;
            bool found = false;//标志是否找到

            //持续进行扫描
            while (this.mAutoScanLastDataCell && scanThread == Thread.CurrentThread && Ins.enumExitCode == ExitCodeEnum.NoError)
            {
                // Rows are scanned from the bottom; the first row with text in any column from 1
                // on is the last data row, so text found only in column 0 is ignored.
                i = base.Rows;
                found = false;
                // Checking the exit code inside the scan lets a long pass stop as soon as it is no
                // longer NoError.
                while (i > 0 && Ins.enumExitCode == ExitCodeEnum.NoError)
                {
                    i--;
                    j = 1;
                    while (j < base.Cols)
                    {
                        if (Cell(i, j).Text.Length > 0)
                        {
                            lastDataCell.row = i;
                            found = true;
                            break;
                        }
                        j++;
                    }
                    if (found)
                    {
                        break;
                    }
                }

                //搜寻有文本的最后列。先搜寻列，再搜寻对应被搜索列的行，比先搜寻行再搜寻行的对应列快
                #region 搜寻有文本的最后列

                j = base.Cols;

                // With no text in any row, row 0, the header row, is recorded.
                if (!found) lastDataCell.row = 0;

                found = false;
                // Columns are scanned from the right, checking every row including row 0, so a
                // column holding only a header counts as used.
                while (j > 0 && Ins.enumExitCode == ExitCodeEnum.NoError)
                {
                    j--;
                    i = 0;
                    while (i < base.Rows)
                    {
                        if (Cell(i, j).Text.Length > 0)
                        {
                            lastDataCell.col = j;
                            found = true;
                            break;
                        }
                        i++;
                    }
                    if (found)
                    {
                        break;
                    }
                }

                // With no text anywhere, column 1 is recorded.
                if (!found) lastDataCell.col = 1;
                #endregion

                // When no document is attached, the lower branch waits for one before the next
                // pass.
                if (doc != null)
                {
                    // The first pass with a document runs FirstScanDataCellEvent once on this
                    // thread, and that method queues the follow-up work.
                    if (!isFirstScanned)//第一次扫描
                    {
                        isFirstScanned = true;
                        FirstScanDataCellEvent();
                    }
                    isPrepareUndo = false;
                    isPrepareRedo = false;
                    #region 获取当前悔操作步骤数，每200毫秒对两个悔步骤数进行比较，发生变化才继续运行扫描。
                    // Any change of Undo.Count, from an edit or an undo, ends the wait and
                    // continue starts a new pass; the other conditions end the wait too so the
                    // outer loop can exit.
                    lastDataCell.intUndosCount = Undo.Count;
                    while ((lastDataCell.intUndosCount == Undo.Count) && this.mAutoScanLastDataCell && scanThread == Thread.CurrentThread && Ins.enumExitCode == ExitCodeEnum.NoError)
                    {
                        Thread.Sleep(200);
                    }
                    continue;
                    #endregion
                }
                else
                {
                    #region 非活动文档
                    // Polls once a second until a document is set; the outer loop then rescans.
                    while (doc == null && this.mAutoScanLastDataCell && scanThread == Thread.CurrentThread && Ins.enumExitCode == ExitCodeEnum.NoError)
                    {
                        Thread.Sleep(1000);
                    }
                    #endregion
                }
            }//此为“持续进行扫描”的结束花括弧
        }

        /// <summary>
        /// 将索引所指的行依次移到选定区域中的非空行上
        /// </summary>
        protected internal void Convariant(int[] indexer, int validLength, int primary, Range selectedRange)
        {
            // Moves rows so that the count-th row with text in column primary receives the
            // selected columns of row indexer[count]. Redraw is off and the CellChanging handler
            // detached, so these writes neither repaint nor reach grid_CellChanging; both are
            // restored at the end.
            base.AutoRedraw = false;

            base.CellChanging -= new FlexCell.Grid.CellChangingEventHandler(grid_CellChanging);

            string[] saved;

            // Copies of rows overwritten before their content was moved out, keyed by row number.
            // A Tag of "a" on a row's primary cell marks that its content has already been copied
            // elsewhere, so it need not be saved before being overwritten.
            Dictionary<int, string[]> savedRows = new Dictionary<int, string[]>();

            int count = 0;

            int colCount = selectedRange.Cols;

            int row = selectedRange.FirstRow;

            // Expects indexer to hold validLength row numbers and at least validLength rows with
            // text in column primary from selectedRange.FirstRow on.
            while (count < validLength)
            {
                while (Cell(row, primary).Text.Length == 0)
                {
                    row++;
                }

                #region 当前行就是要移入的行时
                // A row that is its own source keeps its content.
                if (row == indexer[count])
                {
                    row = row + 1;
                    count = count + 1;
                    continue;
                }
                #endregion

                #region 交换操作
                // Example with target rows 1, 2, 3 and indexer {3, 1, 2}: row 1 is saved and gets
                // row 3, which is tagged; row 2 is saved and gets the saved row 1; row 3 is
                // tagged, so its tag is cleared without saving and it gets the saved row 2. Rows
                // 1, 2, 3 end up holding old rows 3, 1, 2.
                if (string.IsNullOrEmpty(Cell(row, primary).Tag))
                {
                    saved = new string[colCount];

                    for (int k = selectedRange.FirstCol; k <= selectedRange.LastCol; k++)
                    {
                        saved[k - selectedRange.FirstCol] = Cell(row, k).Text;
                    }

                    savedRows.Add(row, saved);
                }
                else
                {
                    // A tagged row's content already lives on in another row, so the tag is
                    // cleared and the row is overwritten without a copy.
                    Cell(row, primary).Tag = null;
                }

                // The source was already overwritten, so its saved copy is used and then dropped.
                if (savedRows.ContainsKey(indexer[count]))
                {
                    for (int k = 0; k < colCount; k++)
                    {
                        Cell(row, k + selectedRange.FirstCol).Text = savedRows[indexer[count]][k];
                    }

                    savedRows.Remove(indexer[count]);
                }
                else
                {
                    // The source still holds its own content, so it is copied directly.
                    for (int k = selectedRange.FirstCol; k <= selectedRange.LastCol; k++)
                    {
                        Cell(row, k).Text = Cell(indexer[count], k).Text;
                    }

                    // The tag tells a later step, when this row becomes a target, that it can be
                    // overwritten without saving.
                    Cell(indexer[count], primary).Tag = "a";
                }
                #endregion

                row++;
                count++;
            }

            base.CellChanging += new FlexCell.Grid.CellChangingEventHandler(grid_CellChanging);

            base.AutoRedraw = true;

            Refresh();
        }

        /// <summary>
        /// 对当前数据进行反转
        /// </summary>
        protected internal void Contradictorily(int[] indexer, int validLength, int primary, Range selectedRange)
        {
            // Inverse of Convariant: the content of the count-th row with text in column primary
            // moves to row indexer[count]. Called with the same indexer and rows after Convariant,
            // it puts every row back.
            base.AutoRedraw = false;

            base.CellChanging -= new FlexCell.Grid.CellChangingEventHandler(grid_CellChanging);

            string[] saved;

            Dictionary<int, string[]> savedRows = new Dictionary<int, string[]>();

            int count = 0;

            int colCount = selectedRange.Cols;

            int row = selectedRange.FirstRow;

            while (count < validLength)
            {
                while (Cell(row, primary).Text.Length == 0)
                {
                    row++;
                }

                #region 下一行就是要交换的行时
                if (row == indexer[count])
                {
                    row = row + 1;
                    count = count + 1;
                    continue;
                }
                #endregion

                #region 反色操作
                // Here the destination indexer[count] is saved before being overwritten unless
                // tagged, and the source row is tagged once copied. Example with rows 1, 2, 3 and
                // indexer {3, 1, 2}: row 3 is saved and gets row 1; row 1 gets row 2; row 2 gets
                // the saved row 3, so the rows hold old rows 2, 3, 1.
                if (string.IsNullOrEmpty(Cell(indexer[count], primary).Tag))
                {
                    saved = new string[colCount];

                    for (int i = selectedRange.FirstCol; i <= selectedRange.LastCol; i++)
                    {
                        saved[i - selectedRange.FirstCol] = Cell(indexer[count], i).Text;
                    }

                    savedRows.Add(indexer[count], saved);
                }
                else
                {
                    Cell(indexer[count], primary).Tag = null;
                }

                // The source row was overwritten earlier in this call, so its saved copy is used
                // and dropped.
                if (savedRows.ContainsKey(row))
                {
                    for (int i = 0; i < colCount; i++)
                    {
                        Cell(indexer[count], i + selectedRange.FirstCol).Text = savedRows[row][i];
                    }

                    savedRows.Remove(row);
                }
                else
                {
                    for (int i = selectedRange.FirstCol; i <= selectedRange.LastCol; i++)
                    {
                        Cell(indexer[count], i).Text = Cell(row, i).Text;
                    }

                    Cell(row, primary).Tag = "a";
                }

                #endregion

                row++;
                count++;
            }

            base.CellChanging += new FlexCell.Grid.CellChangingEventHandler(grid_CellChanging);

            base.AutoRedraw = true;

            Refresh();
        }

        /// <summary>
        /// 将指定行进行整行突出显示
        /// </summary>
        /// <param name="row">要整行突出显示的行数</param>
        protected internal void RowLighten(int row)
        {
            // Row 0, the header, is never highlighted; columns 1 to Cols - 1 are colored and
            // column 0 is left alone.
            if (row > 0)
            {
                base.Range(row, 1, row, base.Cols - 1).BackColor = Ins.colorRowLighten;
            }
        }

        /// <summary>
        /// 将指定行恢复为普通的隔行背景色
        /// </summary>
        /// <param name="row">要恢复背景色的行数</param>
        protected internal void RowLightenLess(int row)
        {
            if (row > 0)
            {
                // Odd rows get colorBackColor1 and even rows colorBackColor2; row 5, for example,
                // gets colorBackColor1.
                if ((row & 1) == 1)
                {
                    this.Range(row, 1, row, base.Cols - 1).BackColor = Ins.colorBackColor1;
                }
                else
                {
                    base.Range(row, 1, row, base.Cols - 1).BackColor = Ins.colorBackColor2;
                }
            }
        }

        /// <summary>
        /// 重置悔重做操作状态。
        /// </summary>
        public void ResetOperatorMenu()
        {
            isPrepareUndo = false;
            isPrepareRedo = false;
            FeedBack();
        }

        /// <summary>
        /// 第一次扫描到数据时会触发本事件。
        /// </summary>
        protected internal void FirstScanDataCellEvent()
        {
            // Called once per grid from the scan thread; records LastDataRow as it stands after
            // the first scan.
            initialDataRows = LastDataRow;
            if (!IsDisposed && !Disposing)
            {
                // Only documents with the .xss extension, in any letter case, get the payout
                // count, the total and the alarm. The queued items run on pool threads in no set
                // order and may start after this method returns.
                if (doc.Extension.ToLower() == ".xss")
                {
                    ThreadPool.QueueUserWorkItem(this.UpdatePayoutNum);

                    ThreadPool.QueueUserWorkItem(this.ResetAmountNum);//求和

                    if (Ins.isEarlyAlarm) monitors.StartAlarm();
                }

                if (Ins.isAutoEnd)//自动定位
                {
                    ThreadPool.QueueUserWorkItem(this.GoToEnd);
                }

                // Keywords are refreshed for every extension.
                ThreadPool.QueueUserWorkItem(this.RefreshKeywords);
            }

            // Each grid of the document counts itself once, even after disposal. The grid that
            // brings the count to doc.SheetsCount raises the document-opened event. Resetting
            // SheetsCount to 0 keeps later increments from matching again.
            if (Interlocked.Increment(ref this.doc.openedTabPage) == this.doc.SheetsCount)//所有TabPage的Grid都已经扫描到有效数据范围了，应当更新文档形式和统计信息赋值了。
            {
                doc.OpenedDocumentEvent();

                doc.SheetsCount = 0;
            }
        }

        /// <summary>
        /// 自动 Grid 表格滚动到文档的最后一行有数据的行
        /// </summary>
        private void GoToEnd(object obj)
        {
            // Runs on a pool thread queued from FirstScanDataCellEvent.
            Thread.Sleep(20);
            // Invoke needs the window handle, which a sheet being loaded gets when it is shown.
            while (!this.IsHandleCreated && !this.IsDisposed) Thread.Sleep(100);
            if (!this.IsDisposed && !this.Disposing)
            {
                // The scrolling and selection run on the UI thread; Invoke blocks this pool thread
                // until they finish.
                deg = delegate
                {
                    int row;
                    row = LastDataRow;//最后一个含有数据的行
                    // Example: LastDataRow 100 and PageRows 30 give TopRow 80.
                    base.TopRow = row - PageRows + 10;//将最后一行有数据的行滚动到表格底部，实际是最左上角单元格的行+1大于最后有数据的行-总可视行后10行。

                    // For .xss documents with crossing columns, the cell just below the last data
                    // row in the first listed column is selected, and only the grid on the first
                    // tab page takes focus.
                    if (doc.Extension.ToLower() == ".xss" && isCross && intCrosses.Count > 0)
                    {
                        row++;
                        int col = intCrosses[0];
                        Range(row, col, row, col).SelectCells();
                        RemovePostion(col);
                        if (doc.TabControl.TabPages[0].Grid.Equals(this))
                        {
                            Focus();
                        }
                    }
                };
                // A sheet closed between the check and the call throws on this pool thread, which
                // would end the program.
                try { base.Invoke(deg); }
                catch (InvalidOperationException) { }
            }
        }

        /// <summary>
        /// 查找表头
        /// </summary>
        protected internal void SearchHeader()
        {
            if (doc.CheckFileFormat)//xml格式，无需重新查找表头
            {
                return;
            }

            // A one-row selection is taken as the header row itself and needs confirmation; a
            // multi-row selection needs it only when its first row has no text in any selected
            // column. Answering No returns so another area can be chosen.
            if (base.Selection.FirstRow == base.Selection.LastRow)
            {
                if (System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show("请选择一个区域，该区域内的第 1 行作为表头名称，其它非空白行 用来推断表头的数据类型，选择“是”立即查找，选择“否”重新选择", "ExcelPlus", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
                {
                    return;
                }
            }
            else
            {
                bool flag = false;
                for (int i = base.Selection.FirstCol; i <= base.Selection.LastCol; i++)
                {
                    if (!string.IsNullOrEmpty(base.Cell(base.Selection.FirstRow, i).Text))
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag && System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show("请选择一个区域，该区域内的第 1 行作为表头名称，其它的非空白行 用来推断表头的数据类型，单击“是”立即查找，单击“否”重新选择", "ExcelPlus", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
                {
                    return;
                }
            }
            // list collects selected columns with header text but no Col in cols; list2 collects
            // columns whose Col exists but whose text differs, and those are renamed in place.
            List<int> list = new List<int>();
            List<int> list2 = new List<int>();
            for (int j = base.Selection.FirstCol; j <= base.Selection.LastCol; j++)//遍历所选区域的表头
            {
                string text = base.Cell(base.Selection.FirstRow, j).Text;//表头名称
                if (!string.IsNullOrEmpty(text))//表头名称不为空
                {
                    Col col = cols.GetColByNum(j);//根据列序号获取此列所包含的各成员属性
                    if (col == default(Col))//第j列不是表格的成员，含本文档新加入的列，以及为初始化的打印标题行，还有 多TabPage中的某个TabPage的标题行不和当前TabPage相同
                    {
                        list.Add(j);//列序号
                    }
                    else if (text != col.Text)//同名表头（大小写和空白字符数目与表格原始列完全相同）
                    {
                        list2.Add(j);//列序号
                        // A rename updates both the Col and the header row 0.
                        col.Text = text;//同步表格列属性中的表头名称
                        base.Cell(0, j).Text = text;//同步表格最上方的表头名称
                    }
                }
            }
            int index;
            // index is the first row used to guess data types. With a one-row selection it is the
            // header row itself, so the type is guessed from the header text.
            if (base.Selection.FirstRow == base.Selection.LastRow)//只选择一行时，从该行开始。
            {
                index = base.Selection.FirstRow;
            }
            else
            {
                index = base.Selection.FirstRow + 1;
            }
            if (list.Count == 0 && list2.Count == 0)//没有表头找到，也没有表头名称被修改，不作后继操作
            {
                Ins.fM.AutoMessage(list2.Count + " 个表头名称被修改," + list.Count + " 个表头被找到", 3000);
                return;
            }
            if (list.Count > 0)//找到了新的 表头
            {
                Ins.fM.AutoMessage(list2.Count + " 个表头名称被修改," + list.Count + " 个表头被找到并已完成基本设置,详细设置请在 表设计器窗口-表头选项卡 中进行", 3000);
            }
            else
            {
                Ins.fM.AutoMessage(list2.Count + " 个表头名称被修改," + list.Count + " 个表头被找到", 3000);
            }
            // Each new header gets a new id and a data type taken from its column's first
            // non-empty cell in the selection from index on (none: string), and row 0 is updated.
            base.AutoRedraw = false;
            foreach (int colNum in list)//扫描找到新加的表头
            {
                int row = index;
                while (row <= base.Selection.LastRow && string.IsNullOrEmpty(base.Cell(row, colNum).Text))//锁定第一行非空单元格设置表头数据类型
                {
                    row++;
                }
                Col col = new Col();
                col.Text = base.Cell(base.Selection.FirstRow, colNum).Text;
                col.Num = colNum;
                col.Id = this.cols.GetCreateId();
                // Example: a column whose first non-empty cell reads 12.5 becomes 数值; if every
                // cell from index to the last selected row is empty, null is passed and the type
                // is 字符串.
                col.DataType = this.GetDataType(row <= base.Selection.LastRow ? base.Cell(row, colNum).Text : null);
                this.cols.Add(col);
                // Row 0 shows the new header name.
                base.Cell(0, col.Num).Text = col.Text;
            }
            base.AutoRedraw = true;
            base.Refresh();
            if (list.Count > 0 || list2.Count > 0)
            {
                this.VirtualOperations();
            }
        }

        /// <summary>
        /// 通过内容获取对应表头的数据类型
        /// </summary>
        /// <param name="input">此类的表头所在列某单元的文本</param>
        /// <returns>数据类型</returns>
        protected internal DataTypeEnum GetDataType(string input)
        {
            double num;
            DateTime item;
            // Numbers are tried before dates, so text that parses as both is numeric; null or
            // empty text parses as neither and gives 字符串.
            if (double.TryParse(input, out num))
            {
                return DataTypeEnum.数值;
            }
            if (DateTime.TryParse(input, out item))
            {
                return DataTypeEnum.日期;
            }
            return DataTypeEnum.字符串;
        }

        /// <summary>
        /// 为testForm窗体提供的测试方法
        /// </summary>
        /// <param name="forumula">测试公式</param>
        protected internal object TestFormula(string forumula)
        {
            // Runs a formula through the checking chain: quoted names to one fixed quoted token,
            // quoted tokens to 100, integers to decimals, then Calculate. Each of the first three
            // returns null on failure, and the next two pass a null on.
            return this.Calculate(this.TranseformConst(this.TranseformVariableSpecial(this.TransformToInternalSpecial(FormulaTypeEnum.Recorder, forumula))));
        }

        /// <summary>
        /// Rewrites a user formula into stored form: each quoted column name, in ASCII or
        /// full-width quotes, becomes its column id in ASCII quotes, full-width parentheses become
        /// ASCII ones, and the result is lowercased with every space removed. It returns null for
        /// empty input, unbalanced quotes or parentheses, or an unknown column name.
        /// </summary>
        protected internal string TransformToInternal(FormulaTypeEnum type, string orginal)
        {
            int i;
            // Every '=', not only a leading one, becomes a space; spaces outside quotes are
            // removed at the end.
            orginal = orginal.Replace('=', ' ');
            orginal = orginal.Trim();
            if (orginal.Length == 0)
            {
                return null;
            }
            char[] chArray = orginal.ToCharArray();
            this.textBuffer = null;
            this.quotedText = null;
            bool isUnbalanced = false;
            bool inQuotes = false;
            for (i = 0; i < chArray.Length; i++)
            {
                char ch = chArray[i];
                switch (ch)
                {
                    case '"':
                    case '“':
                    case '”':
                        // isUnbalanced flips on every quote and every parenthesis. It only checks that
                        // their total count is even, not that they nest: ("a" fails and )( passes.
                        inQuotes = !inQuotes;
                        isUnbalanced = !isUnbalanced;
                        ch = '"';
                        if (!inQuotes)
                        {
                            // Empty quotes leave quotedText null and give -1, so the formula is
                            // rejected. Example: “Price”*2 with Price of id 7 becomes "7"*2.
                            this.int0 = this.quotedText == null ? -1 : this.GetColIdByName(this.quotedText.Trim());
                            if (this.int0 == -1)
                            {
                                return null;
                            }
                            this.textBuffer = this.textBuffer + '"' + this.int0.ToString() + '"';
                            this.quotedText = null;
                        }
                        break;

                    case '(':
                    case '（':
                        ch = '(';
                        isUnbalanced = !isUnbalanced;
                        this.textBuffer = this.textBuffer + ch;
                        break;

                    case ')':
                    case '）':
                        ch = ')';
                        isUnbalanced = !isUnbalanced;
                        this.textBuffer = this.textBuffer + ch;
                        break;

                    default:
                        // Characters inside quotes build the column name; all others go straight
                        // to the output.
                        if (inQuotes)
                        {
                            this.quotedText = this.quotedText + ch;
                        }
                        else
                        {
                            this.textBuffer = this.textBuffer + ch;
                        }
                        break;
                }
            }
            if (isUnbalanced)
            {
                return null;
            }

            this.textBuffer = this.textBuffer.ToLowerInvariant();
            return this.textBuffer.Replace(" ", "");
        }

        /// <summary>
        /// 将公式中的列名都替换为列数字
        /// </summary>
        /// <param name="type"></param>
        /// <param name="orginal">原公式含列名</param>
        /// <returns>公式中的列名都替换为列数字的字符串</returns>
        protected internal string TransformToInternalSpecial(FormulaTypeEnum type, string orginal)
        {
            int i;
            orginal = orginal.Replace('=', ' ');
            orginal = orginal.Trim();
            if (orginal.Length == 0)
            {
                return null;
            }
            char[] chArray = orginal.ToCharArray();
            this.textBuffer = null;
            this.quotedText = null;
            bool isUnbalanced = false;
            bool inQuotes = false;
            for (i = 0; i < chArray.Length; i++)
            {
                char ch = chArray[i];
                switch (ch)
                {
                    case '"':
                    case '“':
                    case '”':
                        inQuotes = !inQuotes;
                        isUnbalanced = !isUnbalanced;
                        ch = '"';
                        if (!inQuotes)
                        {
                            Col col = this.GetColByName(this.quotedText);
                            if (col == default(Col) || !col.IsNumeric)
                            {
                                return null;
                            }
                            this.textBuffer = this.textBuffer + '"' + "5" + '"';

                            this.quotedText = null;
                        }
                        break;

                    case '(':
                    case '（':
                        ch = '(';
                        isUnbalanced = !isUnbalanced;
                        this.textBuffer = this.textBuffer + ch;
                        break;

                    case ')':
                    case '）':
                        ch = ')';
                        isUnbalanced = !isUnbalanced;
                        this.textBuffer = this.textBuffer + ch;
                        break;

                    default:
                        if (inQuotes)
                        {
                            this.quotedText = this.quotedText + ch;
                        }
                        else
                        {
                            this.textBuffer = this.textBuffer + ch;
                        }
                        break;
                }
            }
            if (isUnbalanced)
            {
                return null;
            }

            // Lowercased and stripped of spaces, as in TransformToInternal.
            this.textBuffer = this.textBuffer.ToLowerInvariant();
            return this.textBuffer.Replace(" ", "");
        }

        /// <summary>
        /// 将内部列标记转换为便于用户理解的列名表述形式
        /// </summary>
        /// <param name="id">公式编号</param>
        /// <returns>含列名的公式</returns>
        protected internal string TransformToUser(ushort id)
        {
            string formula;
            int i;
            bool inQuotes;
            string testStr;
            try
            {
                // Swaps each quoted column id of the stored formula for the header text of that
                // column from row 0, keeping the quotes. Example: "7"*2.0 with id 7 in column 3
                // headed Price gives "Price"*2.0.
                formula = formulas.GetElementById(id).Text;
                if (formula == null)
                {
                    testStr = null;
                }
                else
                {
                    i = 0;
                    this.textBuffer = null;
                    this.quotedText = null;
                    inQuotes = false;
                    while (i < formula.Length)
                    {
                        char ch = formula[i];
                        if (ch == '"')
                        {
                            // Only the ASCII quote is checked, the form TransformToInternal
                            // writes.
                            inQuotes = !inQuotes;

                            if (!inQuotes)
                            {
                                this.textBuffer = this.textBuffer + '"' + base.Cell(0, this.cols.GetColNumById(int.Parse(this.quotedText))).Text + '"';
                                this.quotedText = null;
                            }
                        }
                        else if (inQuotes)
                        {
                            this.quotedText = this.quotedText + formula[i];
                        }
                        else
                        {
                            this.textBuffer = this.textBuffer + formula[i];
                        }
                        i++;
                    }
                    testStr = this.textBuffer;
                }
            }
            catch
            {
                // Any exception thrown while reading or rewriting the formula yields null.
                testStr = null;
            }

            return testStr;
        }

        /// <summary>
        /// 将公式中的列ID都替换为列所在单元
        /// </summary>
        /// <param name="id">公式编号</param>
        /// <param name="row">列ID都替换为列所在单元的行数</param>
        /// <returns>公式中的列名都替换为列所在单元的字符串</returns>
        protected internal string TranseformVariable(ushort id, int row)
        {
            // Unlike TransformToUser, nothing here catches exceptions, so a quoted id that
            // int.Parse rejects throws to the caller.
            string formula = formulas.GetElementById(id).Text;

            if (formula == null) return null;//此公式无效

            int i = 0;
            this.textBuffer = null;
            this.quotedText = null;
            bool inQuotes = false;
            while (i < formula.Length)
            {
                char ch = formula[i];
                if (ch == '"')
                {
                    inQuotes = !inQuotes;
                    if (!inQuotes)
                    {
                        // The cell text at row replaces the quoted id without quotes, giving a
                        // plain expression. Example: id 7 in column 3 holding 12.5 at that row
                        // turns "7"*2.0 into 12.5*2.0; an empty cell adds nothing.
                        this.textBuffer += base.Cell(row, this.cols.GetColNumById(int.Parse(this.quotedText))).Text;
                        this.quotedText = null;
                    }
                }
                else if (inQuotes)
                {
                    this.quotedText = this.quotedText + formula[i];
                }
                else
                {
                    this.textBuffer = this.textBuffer + formula[i];
                }
                i++;
            }
            return this.textBuffer;
        }
        
        /// <summary>
        /// 将公式中的列ID都替换为数字100
        /// </summary>
        /// <param name="formula">含列ID的公式</param>
        /// <returns>公式中的列ID都替换为100的字符串</returns>
        protected internal string TranseformVariableSpecial(string formula)
        {
            // Replaces each quoted id with 100 and returns null when a digit or '.' touches a
            // reference on either side.
            if (formula == null) return null;//此公式无效

            int i = 0;
            char ch1;

            this.textBuffer = null;
            this.quotedText = null;

            bool inQuotes = false;

            while (i < formula.Length)
            {
                char ch0 = formula[i];
                if (ch0 == '"')
                {
                    inQuotes = !inQuotes;
                    if (!inQuotes)
                    {
                        // The character after the closing quote is checked, so "7"3 is rejected.
                        if (i + 1 < formula.Length)
                        {
                            ch1 = formula[i + 1];

                            if (char.IsDigit(ch1) || ch1 == '.') return null;//表头ID后紧接数字或小数点，表达式有误
                        }

                        // textBuffer holds the text before the opening quote, so its last
                        // character is the one just before the reference. Example: 2"7" is
                        // rejected and 2*"7" becomes 2*100; two adjacent references are rejected
                        // because the first has already left 100 in textBuffer.
                        if (!string.IsNullOrEmpty(this.textBuffer))
                        {
                            ch1 = this.textBuffer[this.textBuffer.Length - 1];

                            if (char.IsDigit(ch1) || ch1 == '.') return null;//表头ID前紧接数字或小数点，表达式有误
                            else
                            {
                                this.textBuffer += "100";
                                this.quotedText = null;
                            }
                        }
                        else
                        {
                            this.textBuffer += "100";
                            this.quotedText = null;
                        }
                    }
                }
                else if (inQuotes)
                {
                    this.quotedText = this.quotedText + formula[i];
                }
                else
                {
                    this.textBuffer = this.textBuffer + formula[i];
                }
                i++;
            }
            return this.textBuffer;
        }

        /// <summary>
        /// 将常量先转换成double型
        /// </summary>
        /// <param name="formula">输入一个参数</param>
        /// <returns>处理后的公式</returns>
        protected internal string TranseformConst(string formula)
        {
            // Appends .0 to every number written without a decimal point and leaves numbers that
            // have one unchanged. Example: 100*2 becomes 100.0*2.0, and 1.5+3 becomes 1.5+3.0.
            if (formula == null) return null;

            int i = 0;
            this.textBuffer = null;
            for (; i < formula.Length; i++)
            {

                switch (formula[i])
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':

                        bool isFloat = false;

                        // Digits and dots are copied as one literal; reaching the end of the
                        // formula inside a literal returns at once, because the lines after this
                        // loop would read past the end.
                        while (char.IsDigit(formula[i]) || (formula[i] == '.'))
                        {
                            if (formula[i] == '.') isFloat = true;

                            this.textBuffer = this.textBuffer + formula[i];
                            i++;
                            
                            if (i == formula.Length)
                            {
                                if (!isFloat)
                                {
                                    return this.textBuffer += ".0";
                                }
                                else
                                {
                                    return this.textBuffer;
                                }
                            }
                        }
                        if (!isFloat)
                        {
                            this.textBuffer += ".0";
                        }
                        // The character that ended the literal is copied here, and continue moves
                        // past it through the for loop's increment.
                        this.textBuffer = this.textBuffer + formula[i];
                        continue;
                }
                this.textBuffer = this.textBuffer + formula[i];
            }
            return this.textBuffer;
        }
    }
}

/*
 * Adds data-entry automation to the grid: filling ancestor columns from tree lookups, queuing
 * unknown tree values and turning them into nodes once a row is finished, recomputing formula
 * columns, stamping constants and record dates into a row, and pasting dropped text. Most
 * multi-cell fills are stored as an Operate pushed onto Undo, followed by an opCount increment and
 * FeedBackForOperate. Many methods pass data through instance fields rather than locals (operate,
 * cells, tree, foundNode, textBuffer, nextCol and the nNums/nIds/nLevels queue), so each call
 * overwrites what the last one left there. MoveToNextCol drives the per-row flow: it records code
 * and price pairs, moves the cursor, and posts CreateNodes for a row once that row has no further
 * column. Other members expose column numbers, data extents, selection geometry and input-language
 * switching to the rest of the form.
 */
namespace ExcelPlus
{
    using FlexCell;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    internal partial class MyGrid : Grid
    {
        /// <summary>
        /// Records a sort for undo. The first validLength entries of indexer are copied and primary
        /// is appended after them, so validLength 3 gives a four-entry array whose last entry is
        /// primary. OldRange, NewRange and range1 all get the same range, because a sort reorders
        /// rows without changing the area it covers.
        /// </summary>
        protected internal void PushSort(int[] indexer, int validLength, int primary, Range range)
        {
            operate = new Operate();
            operate.Name = OpName.Sort;
            operate.OldRange = range;
            operate.NewRange = range;
            operate.range1 = range;
            operate.indexer = new int[validLength + 1];
            int i = 0;
            for (; i < validLength; i++)
            {
                operate.indexer[i] = indexer[i];
            }
            operate.indexer[i] = primary;
            this.Undo.Push(operate);
            opCount++;
            undoMenu(operate);
            FeedBackForOperate();
        }

        /// <summary>
        /// Fills ancestor columns across a row range. For every row in rowRange whose cell in col
        /// equals s exactly, each column of the same tree with a smaller TreeLevel is overwritten
        /// with the matching ancestor's text, empty or not, and nothing is pushed to Undo. The
        /// result counts cells written, so two matching rows and two ancestor columns return 4. It
        /// is 0 when col is not a text column with a tree, the tree is missing, the node is at
        /// level 0, or no ancestor column exists.
        /// </summary>
        public int AutoCompleteNode(string s, RowRange rowRange, Col col, MyTreeViews trees)
        {
            int i;
            if (col == null || col.DataType != DataTypeEnum.字符串 || col.TreeId == 0) return 0;
            tree = trees.GetElementById(col.TreeId);
            if (tree == null) return 0;
            foundNode = trees.GetNode(tree, col.TreeLevel, s);
            if (foundNode != null)
            {
                if (foundNode.Level == 0) return 0;
                // Sized by the column count, which is the most ancestor columns there can be; only
                // the first cindex entries are used.
                int[] arrayColNums = new int[cols.Count];
                int[] arrayColLevels = new int[cols.Count];
                int i1, j;
                int cindex = 0;
                foreach (Col item in cols)
                {
                    if (item.TreeId == col.TreeId && item.TreeLevel < col.TreeLevel)
                    {
                        arrayColNums[cindex] = item.Num;
                        arrayColLevels[cindex] = item.TreeLevel;
                        cindex++;
                    }
                }
                if (cindex == 0) return 0;
                //冒泡排序
                for (i1 = 0; i1 <= cindex; i1++)
                {
                    // Orders the columns by TreeLevel, largest first, swapping level and column
                    // number together with XOR swaps, which work because j and j - 1 are different
                    // slots. A pass with no swap ends the sort early. Levels 0, 2, 1 become 2, 1,
                    // 0 after two passes.
                    bool hasSort = true;
                    for (j = cindex - 1; j > i1; j--)
                    {
                        if (arrayColLevels[j] > arrayColLevels[j - 1])
                        {
                            arrayColLevels[j] ^= arrayColLevels[j - 1];
                            arrayColLevels[j - 1] ^= arrayColLevels[j];
                            arrayColLevels[j] ^= arrayColLevels[j - 1];
                            arrayColNums[j] ^= arrayColNums[j - 1];
                            arrayColNums[j - 1] ^= arrayColNums[j];
                            arrayColNums[j] ^= arrayColNums[j - 1];

                            hasSort = false;
                        }
                    }
                    if (hasSort) break;
                }
                // Walks up from foundNode collecting one text per level above it. For a node at
                // level 3 the array holds its level-2, level-1 and level-0 ancestors in that
                // order, so a column at TreeLevel 1 reads index 3 - 1 - 1 = 1.
                ancestorTexts = new string[foundNode.Level];
                ancestor = foundNode;
                for (i1 = 0; i1 < ancestorTexts.Length; i1++)
                {
                    ancestorTexts[i1] = ancestor.Parent.Text;
                    if (ancestor.Parent == null) break;
                    ancestor = ancestor.Parent;
                }
                cells = new List<Cell>(1);
                string cellText;
                int rindex = 0;
                // Empty cells are skipped before the comparison, and only an exact match with s is
                // filled; rows holding other values are left as they are.
                for (i = rowRange.FirstRow; i <= rowRange.LastRow; i++)
                {
                    cellText = Cell(i, col.Num).Text;
                    if (!string.IsNullOrEmpty(cellText))
                    {
                        if (cellText == s)
                        {
                            // Each ancestor column gets the ancestor of its own level:
                            // ancestorTexts[k] is the ancestor at level foundNode.Level - 1 - k.
                            for (int i2 = 0; i2 < cindex; i2++)
                            {
                                Cell(i, arrayColNums[i2]).Text = ancestorTexts[foundNode.Level - 1 - arrayColLevels[i2]];
                                // rindex counts cells written, not rows, so it grows by cindex for
                                // each matching row.
                                rindex++;
                            }
                        }
                    }
                }
                return rindex;
            }
            else
            {
                // The value is not in the tree at this column's level, so the column is queued for
                // node creation. nNums, nIds and nLevels are parallel lists created on first use,
                // a column number already queued is not added twice, and CreateNodes drains them
                // later.
                if (nNums == null) nNums = new List<int>(5);
                if (nLevels == null) nLevels = new List<byte>(5);
                if (nIds == null) nIds = new List<byte>(5);
                if (!nNums.Contains(col.Num))
                {
                    nNums.Add(col.Num);
                    nIds.Add(col.TreeId);
                    nLevels.Add(col.TreeLevel);
                }
                return 0;
            }
        }

        /// <summary>
        /// Fills the active row's empty ancestor columns for the value just typed in the active
        /// cell. ActiveCell.Text is looked up at the active column's tree level, and each empty
        /// same-tree column of lower level gets its ancestor's text. Every write is saved as a Cell
        /// with old and new text, and the batch becomes one AutoInput undo step. The result is a
        /// column number that was written, or 0 when nothing was filled or the value was queued for
        /// node creation.
        /// </summary>
        private int AutoCompleteNode()
        {
            colActive = cols.GetColByNum(ActiveCell.Col);
            if (colActive == null || colActive.DataType != DataTypeEnum.字符串 || colActive.TreeId == 0) return 0;
            tree = treeViews.GetElementById(colActive.TreeId);
            if (tree == null) return 0;
            foundNode = treeViews.GetNode(tree, colActive.TreeLevel, ActiveCell.Text);
            //查找相应等级的树节点树值
            if (foundNode != null)
            {
                if (foundNode.Level == 0) return 0;
                int[] arrayColNums = new int[cols.Count];
                int[] arrayColLevels = new int[cols.Count];
                int i1, j;
                int cindex = 0;
                foreach (Col item in cols)
                {
                    // The Text.Length == 0 test limits filling to empty cells, so a value already
                    // typed into an ancestor column is never overwritten.
                    if (item.TreeId == colActive.TreeId && item.TreeLevel < colActive.TreeLevel && Cell(ActiveCell.Row, item.Num).Text.Length == 0)
                    {
                        arrayColNums[cindex] = item.Num;
                        arrayColLevels[cindex] = item.TreeLevel;
                        cindex++;
                    }
                }
                if (cindex == 0) return 0;
                //冒泡排序
                for (i1 = 0; i1 <= cindex; i1++)
                {
                    // Sorting by level, largest first, does not change which text a column gets,
                    // because each column reads the ancestor of its own level; it only decides
                    // which column is written last and therefore returned.
                    bool hasSort = true;
                    for (j = cindex - 1; j > i1; j--)
                    {
                        if (arrayColLevels[j] > arrayColLevels[j - 1])
                        {
                            arrayColLevels[j] ^= arrayColLevels[j - 1];
                            arrayColLevels[j - 1] ^= arrayColLevels[j];
                            arrayColLevels[j] ^= arrayColLevels[j - 1];
                            arrayColNums[j] ^= arrayColNums[j - 1];
                            arrayColNums[j - 1] ^= arrayColNums[j];
                            arrayColNums[j] ^= arrayColNums[j - 1];

                            hasSort = false;
                        }
                    }
                    if (hasSort) break;
                }
                ancestorTexts = new string[foundNode.Level];
                ancestor = foundNode;
                for (i1 = 0; i1 < ancestorTexts.Length; i1++)
                {
                    // The first entry is the direct parent and later entries go upward, so
                    // ancestorTexts[k] is the ancestor at level foundNode.Level - 1 - k.
                    ancestorTexts[i1] = ancestor.Parent.Text;
                    if (ancestor.Parent == null) break;
                    ancestor = ancestor.Parent;
                }
                // cells is a shared field. A fresh list is made for each fill, and PushAutoInput
                // copies it into the undo operation.
                cells = new List<Cell>(1);
                // Each empty ancestor column gets the ancestor of its own level.
                for (i1 = 0; i1 < cindex; i1++)
                {
                    cells.Add(new Cell(new System.Drawing.Point(ActiveCell.Row, arrayColNums[i1]), Cell(ActiveCell.Row, arrayColNums[i1]).Text, ancestorTexts[foundNode.Level - 1 - arrayColLevels[i1]]));
                    Cell(ActiveCell.Row, arrayColNums[i1]).Text = ancestorTexts[foundNode.Level - 1 - arrayColLevels[i1]];

                    csCopy.Remove(arrayColNums[i1]);
                }
                PushAutoInput(cells);
                // After the loop i1 equals cindex, so this returns the last column written,
                // which is the highest-level ancestor column after the descending sort.
                return arrayColNums[i1 - 1];
            }
            else
            {
                if (nNums == null) nNums = new List<int>(5);
                if (nLevels == null) nLevels = new List<byte>(5);
                if (nIds == null) nIds = new List<byte>(5);
                if (!nNums.Contains(colActive.Num))
                {
                    nNums.Add(colActive.Num);
                    nIds.Add(colActive.TreeId);
                    nLevels.Add(colActive.TreeLevel);
                }
                return 0;
            }
        }

        /// <summary>
        /// Performs the same fill as the parameterless overload, but for an explicit row, column
        /// and text instead of the active cell. Filled columns go through RemovePostion, as the
        /// other automatic fills in this file do, and the batch becomes one AutoInput undo step.
        /// </summary>
        public int AutoCompleteNode(int row, int col, string s)
        {
            colActive = cols.GetColByNum(col);
            if (colActive == null || colActive.DataType != DataTypeEnum.字符串 || colActive.TreeId == 0) return 0;
            tree = treeViews.GetElementById(colActive.TreeId);
            if (tree == null) return 0;
            foundNode = treeViews.GetNode(tree, colActive.TreeLevel, s);
            //查找相应等级的树节点树值
            if (foundNode != null)
            {
                if (foundNode.Level == 0) return 0;
                int[] arrayColNums = new int[cols.Count];
                int[] arrayColLevels = new int[cols.Count];
                int i1, j;
                int cindex = 0;
                foreach (Col item in cols)
                {
                    if (item.TreeId == colActive.TreeId && item.TreeLevel < colActive.TreeLevel && Cell(row, item.Num).Text.Length == 0)
                    {
                        arrayColNums[cindex] = item.Num;
                        arrayColLevels[cindex] = item.TreeLevel;
                        cindex++;
                    }
                }
                if (cindex == 0) return 0;
                //冒泡排序
                for (i1 = 0; i1 <= cindex; i1++)
                {
                    bool hasSort = true;
                    for (j = cindex - 1; j > i1; j--)
                    {
                        if (arrayColLevels[j] > arrayColLevels[j - 1])
                        {
                            arrayColLevels[j] ^= arrayColLevels[j - 1];
                            arrayColLevels[j - 1] ^= arrayColLevels[j];
                            arrayColLevels[j] ^= arrayColLevels[j - 1];
                            arrayColNums[j] ^= arrayColNums[j - 1];
                            arrayColNums[j - 1] ^= arrayColNums[j];
                            arrayColNums[j] ^= arrayColNums[j - 1];

                            hasSort = false;
                        }
                    }
                    if (hasSort) break;
                }
                ancestorTexts = new string[foundNode.Level];
                ancestor = foundNode;
                for (i1 = 0; i1 < ancestorTexts.Length; i1++)
                {
                    ancestorTexts[i1] = ancestor.Parent.Text;
                    if (ancestor.Parent == null) break;
                    ancestor = ancestor.Parent;
                }
                cells = new List<Cell>(1);
                // Each empty ancestor column gets the ancestor of its own level.
                for (i1 = 0; i1 < cindex; i1++)
                {
                    cells.Add(new Cell(new System.Drawing.Point(row, arrayColNums[i1]), Cell(row, arrayColNums[i1]).Text, ancestorTexts[foundNode.Level - 1 - arrayColLevels[i1]]));
                    Cell(row, arrayColNums[i1]).Text = ancestorTexts[foundNode.Level - 1 - arrayColLevels[i1]];

                    RemovePostion(arrayColNums[i1]);
                }
                PushAutoInput(cells);
                // i1 equals cindex here, so this is the last column written, which after the
                // descending sort is the one with the smallest TreeLevel. With columns at levels
                // 2, 1 and 0 filled, the level-0 column is returned.
                return arrayColNums[i1 - 1];
            }
            else
            {
                // For an unknown value the column is queued once for CreateNodes and the method
                // returns 0.
                if (nNums == null) nNums = new List<int>(5);
                if (nLevels == null) nLevels = new List<byte>(5);
                if (nIds == null) nIds = new List<byte>(5);
                if (!nNums.Contains(colActive.Num))
                {
                    nNums.Add(colActive.Num);
                    nIds.Add(colActive.TreeId);
                    nLevels.Add(colActive.TreeLevel);
                }
                return 0;
            }
        }

        /// <summary>
        /// Builds lookup data from a row. When the code list is not marked complete and a code
        /// column exists, a numeric code maps to the row's item text. When the price list is not
        /// complete and a price column exists, the trimmed item text maps to the numeric price.
        /// Keys already present are kept, so the first row seen for a code or item wins. Column
        /// numbers come from UpdatePayoutNum, where 0 means absent.
        /// </summary>
        private void AddCodePrice(int row)
        {
            string text, item;
            double value;
            if (!isCompleteItem && col_Code > 0)
            {
                item = Cell(row, col_Item).Text.Trim();
                // An empty item returns from the whole method, so the price step below is skipped
                // as well as the code step.
                if (string.IsNullOrEmpty(item)) return;
                text = Cell(row, col_Code).Text;
                // The code key is the parsed double, so "0012" and "12" share one entry. The
                // stored item text is untrimmed here, while the price table keys on the trimmed
                // text; the price is narrowed to float.
                if (double.TryParse(text, out value) && !payService.codeItems.ContainsKey(value))
                    payService.codeItems.Add(value, Cell(row, col_Item).Text);
            }
            if (!isCompletePrice && col_Price > 0)
            {
                item = Cell(row, col_Item).Text.Trim();
                if (string.IsNullOrEmpty(item)) return;
                text = Cell(row, col_Price).Text;
                if (double.TryParse(text, out value) && !payService.itemPrices.ContainsKey(item))
                    payService.itemPrices.Add(item, (float)value);
            }
        }

        /// <summary>
        /// 创建新的子节点
        /// </summary>
        private void CreateNodes(object ob)
        {
            // Drains the queue filled by AutoCompleteNode's not-found branch, adding one node per
            // queued column from the texts in row k. Each pass takes the tree id of the first
            // queued entry and moves every entry with that id into the temp lists, scanning from
            // the end so that RemoveAt does not shift entries still to be visited. It sorts them
            // by level and adds them through that tree's AddNode. The outer loop ends because each
            // pass removes at least entry 0.
            int i, j, id, cindex;
            // Posted to the UI thread, which alone reads the row and fills the queues; the row
            // number is passed boxed and converted back here.
            int k = Convert.ToInt32(ob);
            #region 相对k行创建新子节点
            string s = null;
            string s1 = null;
            // The temp lists are fields created once and reused; tempNums and tempLevels are
            // cleared after each tree.
            if (tempNums == null) tempNums = new List<int>(nIds.Count);
            if (tempLevels == null) tempLevels = new List<byte>(nIds.Count);
            if (tempIds == null) tempIds = new List<byte>(nIds.Count);
            while (nNums.Count > 0)
            {
                id = nIds[0];
                cindex = 0;
                //一次性创建相同ID的子节点
                for (i = nNums.Count - 1; i >= 0; i--)
                {
                    if (nIds[i] == id)
                    {
                        tempNums.Add(nNums[i]);
                        tempLevels.Add(nLevels[i]);
                        tempIds.Add(nIds[i]);

                        cindex++;

                        nNums.RemoveAt(i);
                        nLevels.RemoveAt(i);
                        nIds.RemoveAt(i);
                    }
                }
                //按级别对新节点排序
                for (i = 0; i < cindex; i++)
                {
                    // Sorts by level in ascending order, so within one tree the lower levels are
                    // added first: queued levels 2, 0, 1 are added in the order 0, 1, 2.
                    bool hasSort = true;
                    for (j = 0; j < cindex - i - 1; j++)
                    {
                        if (tempLevels[j] > tempLevels[j + 1])
                        {
                            tempLevels[j] ^= tempLevels[j + 1];
                            tempLevels[j + 1] ^= tempLevels[j];
                            tempLevels[j] ^= tempLevels[j + 1];

                            tempNums[j] ^= tempNums[j + 1];
                            tempNums[j + 1] ^= tempNums[j];
                            tempNums[j] ^= tempNums[j + 1];
                            hasSort = false;
                        }
                    }
                    if (hasSort) break;
                }

                tree = treeViews.GetElementById(id);
                for (i = 0; i < tempNums.Count; i++)
                {
                    s1 = Cell(k, tempNums[i]).Text;
                    // Only levels above 0 read a parent text. GetColByTree finds this tree's
                    // column at level - 1, and that cell's text in row k becomes AddNode's first
                    // argument.
                    if (tempLevels[i] > 0)
                    {
                        s = Cell(k, cols.GetColByTree(id, tempLevels[i] - 1).Num).Text;
                    }
                    tree.AddNode(s, s1, tempLevels[i]);
                }
                tempNums.Clear();
                tempLevels.Clear();
            }
            #endregion
        }

        /// <summary>
        /// Evaluates column col's formula for the active row. TranseformVariable takes the formula
        /// id and the row, its output passes through TranseformConst, and Calculate evaluates the
        /// result through Expressions. The value is converted to double and kept in doubleResult.
        /// When written, it is rounded to the column's DecimalDigits, the column is recorded in
        /// ResultNums without duplicates, and the cell text is replaced.
        /// </summary>
        private void StartCalculate(Col col)
        {
            doubleResult = Convert.ToDouble(Calculate(
                TranseformConst(
                TranseformVariable(col.FormulaId, ActiveCell.Row))));
            // textBuffer is a shared field; the result is written only when it already holds a value.
            if (textBuffer != null)
            {
                textBuffer = FormatDigit(doubleResult, col.DecimalDigits, DataTypeEnum.数值).ToString();
                if (ResultNums == null) ResultNums = new List<int>(3);
                if (!ResultNums.Contains(col.Num)) ResultNums.Add(col.Num);
                Cell(ActiveCell.Row, col.Num).Text = textBuffer;
                RemovePostion(col.Num);
            }
        }

        /// <summary>
        /// Recomputes formula column col in the active row.
        /// </summary>
        protected internal void ReCalculate(int col)
        {
            // Only a defined column with FormulaId above 0 is recomputed; any other column number
            // does nothing.
            Col c = cols.GetColByNum(col);
            if (c != null && c.FormulaId > 0)
            {
                StartCalculate(c);
            }
        }

        /// <summary>
        /// Recomputes, in the active row, every formula column whose formula uses column col, the
        /// cell just edited. Formulas name their columns by id in quotes, e.g. "7"*"8".
        /// </summary>
        protected internal void ReCalculate(int row, int col)
        {
            // An edited column number with no Col definition has no id to search for, so nothing
            // is recomputed.
            Col edited = cols.GetColByNum(col);
            if (edited == null)
            {
                return;
            }
            // The quotes keep id 7 from matching a formula that names "17", because the search
            // text needs a quote directly before the 7.
            string id = "\"" + edited.Id + "\"";
            foreach (Col c in cols)
            {
                // Columns without a formula are skipped, and so is the edited column itself, so a
                // formula column is never recomputed because of its own edit.
                if (c.FormulaId == 0 || c.Num == col)
                {
                    continue;
                }
                string text = formulas.GetElementById(c.FormulaId).Text;
                if (text != null && text.Contains(id))
                {
                    StartCalculate(c);
                }
            }
        }

        protected internal object Calculate(string formula)
        {
            return Expressions.Calculate(formula);
        }

        protected internal bool MoveToNextCol()
        {
            return MoveToNextCol(ActiveCell.Col);
        }
        /// <summary>
        /// Moves the cursor to the next defined column after num, or to the first column of the
        /// next row when num is the last. It first takes code and price data from the active row.
        /// It returns false without moving when num is not a defined column or the active row is
        /// the grid's last row. With input switching on, it saves the language in use when leaving
        /// a text column and then sets the language by the destination column's type.
        /// </summary>
        protected internal bool MoveToNextCol(int num)
        {
            AddCodePrice(ActiveCell.Row);
            if (cols.GetColByNum(num) == null || ActiveCell.Row + 1 == Rows) return false;
            if (Ins.isSwitchInput)
            {
                if (cols.GetColByNum(ActiveCell.Col).DataType == DataTypeEnum.字符串)
                {
                    // Saved so that SetInputLanguage(false) can restore the language chosen for
                    // text columns rather than the zh-CN default.
                    inputLanguage = System.Windows.Forms.InputLanguage.CurrentInputLanguage;
                }
            }
            nextCol = GetNextCol(num,false);
            // With no next column the row is complete: queued new tree values are turned into
            // nodes on the UI thread once this key is handled, then the cursor wraps to the first
            // column of the next row.
            if (nextCol == null)
            {
                if (nNums != null && nNums.Count > 0)
                {
                    BeginInvoke(new WaitCallback(CreateNodes),
                        ActiveCell.Row);
                }
                // GetNextCol(0, false) picks the smallest defined column number above 0, for
                // example column 2 when columns 2, 5 and 9 are defined.
                nextCol = GetNextCol(0,false);
                SelectCell(ActiveCell.Row + 1, nextCol.Num);
            }
            else SelectCell(ActiveCell.Row, nextCol.Num);
            if (nextCol == null) return true;
            if (Ins.isSwitchInput)
            {
                switch (nextCol.DataType)
                {
                    case DataTypeEnum.字符串:
                    case DataTypeEnum.None:
                        // Text and untyped columns get the saved or Chinese input language; every
                        // other type gets English.
                        SetInputLanguage(false);
                        break;
                    default:
                        SetInputLanguage(true);
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// The defined column with the smallest number after num, or null when there is none.
        /// With skipNoCrosses, the columns listed in intNoCrosses are passed over.
        /// </summary>
        protected internal Col GetNextCol(int num, bool skipNoCrosses)
        {
            // A single pass keeps the smallest qualifying number, so cols need not be ordered.
            // With columns 2, 5 and 9, num 5 gives 9 and num 9 gives null; num 2 with 5 in
            // intNoCrosses and skipNoCrosses true gives 9.
            Col next = null;
            foreach (Col c in cols)
            {
                if (c.Num > num && (next == null || c.Num < next.Num) && !(skipNoCrosses && intNoCrosses.Contains(c.Num)))
                {
                    next = c;
                }
            }
            return next;
        }

        /// <summary>
        /// Runs the same search, but returns -1 instead of null, which is the value grid_EditRow
        /// checks for.
        /// </summary>
        protected internal int GetNextColNum(int num, bool skipNoCrosses)
        {
            Col next = GetNextCol(num, skipNoCrosses);
            return next == null ? -1 : next.Num;
        }

        /// <summary>
        /// true selects the en-US layout; false restores the language saved in inputLanguage or,
        /// when none is saved, the zh-CN layout.
        /// </summary>
        protected internal void SetInputLanguage(bool en)
        {
            if (en)
            {
                // FromCulture returns null when no matching keyboard layout is installed.
                System.Windows.Forms.InputLanguage.CurrentInputLanguage = System.Windows.Forms.InputLanguage.FromCulture
                    (new System.Globalization.CultureInfo("en-US"));
            }
            else
            {
                if (inputLanguage == null)
                    System.Windows.Forms.InputLanguage.CurrentInputLanguage = System.Windows.Forms.InputLanguage.FromCulture(new System.Globalization.CultureInfo("zh-CN"));
                else System.Windows.Forms.InputLanguage.CurrentInputLanguage = inputLanguage;
            }
        }

        /// <summary>
        /// Records a batch of automatic cell fills as one AutoInput undo step. The cells are copied
        /// into a new list owned by the operation, so later changes to the caller's list do not
        /// alter it.
        /// </summary>
        private void PushAutoInput(List<Cell> cells)
        {
            operate = new Operate();
            operate.Name = OpName.AutoInput;
            operate.Cells = new List<Cell>();
            operate.Cells.AddRange(cells);
            undoMenu(operate);
            Undo.Push(operate);
            opCount++;
            FeedBackForOperate();
        }

        /// <summary>
        /// Only 数值 values are formatted. The value's text is parsed as a double and printed with a
        /// fixed number of decimals, so 3.14159 with digit 2 gives "3.14" and 5 gives "5.00". Text
        /// that does not parse, and values of every other type, come back as the original object.
        /// </summary>
        protected internal object FormatDigit(object ob, byte digit, DataTypeEnum type)
        {
            double value;
            switch (type)
            {
                case DataTypeEnum.数值:
                    if (Double.TryParse(ob.ToString(), out value))
                        return value.ToString("F" + digit);
                    else return ob;
                default:
                    return ob;
            }
        }

        /// <summary>
        /// Applies each numeric column's decimal setting to the grid column's input mask and
        /// decimal length; columns of other types are not touched.
        /// </summary>
        protected internal void SetDigit()
        {
            foreach (Col item in cols)
            {
                switch (item.DataType)
                {
                    case DataTypeEnum.数值:
                        // A column with decimal digits takes a decimal point.
                        this.Column(item.Num).Mask = item.DecimalDigits > 0 ? MaskEnum.Number : MaskEnum.Integral;
                        this.Column(item.Num).DecimalLength = item.DecimalDigits;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the colours and fonts from Ins with redraw suspended, then redraws once. Rows
        /// are sized from the content font, with 20 added when a barcode column exists, and the
        /// header row from the header font plus 3.
        /// </summary>
        protected internal void SetGridFontColor()
        {
            AutoRedraw = false;
            GridColor = Ins.colorGridLine;
            BackColor1 = Ins.colorBackColor1;
            BackColor2 = Ins.colorBackColor2;
            DefaultFont = Ins.fontContent;
            DefaultRowHeight = this.IsContainsBarCode ? (short)(Ins.fontContent.Height + 20) : (short)Ins.fontContent.Height;
            Row(0).Height = (short)(Ins.fontHeader.Height + 3);
            SetFirstColWidth();
            AutoRedraw = true;
            this.Refresh();
        }
        /// <summary>
        /// Lists the dated rows between rStart and rEnd as two parallel lists: listDates holds each
        /// date as an OLE Automation day number and listNums holds the row it came from. The record
        /// date column is used if present, otherwise the record date-time column; with neither,
        /// both lists are null. Rows with an empty date cell are left out, so the lists can be
        /// shorter than the range.
        /// </summary>
        protected internal void GetDatePosIndex(out List<int> listDates, out List<int> listNums)
        {
            int dateCol;
            if (hRecordDate != -1) dateCol = hRecordDate;
            else if (hRecordDateTime != -1) dateCol = hRecordDateTime;
            else
            {
                listDates = null;
                listNums = null;
                return;
            }
            RowRange rowRange = new RowRange(rStart, rEnd);
            int count = rowRange.LastRow - rowRange.FirstRow + 1;
            listDates = new List<int>(count);
            listNums = new List<int>(count);
            string s;
            for (int i = rowRange.FirstRow; i <= rowRange.LastRow; i++)
            {
                s = Cell(i, dateCol).Text;
                if (s.Length > 0)
                {
                    // .Date drops the time, so the OA date is a whole number and the cast loses
                    // nothing. A non-empty text that DateTime.Parse cannot read throws
                    // FormatException.
                    listDates.Add((int)DateTime.Parse(s).Date.ToOADate());
                    listNums.Add(i);
                }
            }
        }
        /// <summary>
        /// Counts a change in opCount without pushing anything to Undo; the alignment commands
        /// below use it.
        /// </summary>
        protected internal void VirtualOperations()
        {
            opCount++;
        }

        /// <summary>
        /// Aligns whole columns, from the selection's first column to its last, not just the
        /// selected cells.
        /// </summary>
        protected internal void LeftAligment()
        {
            for (int i = Selection.FirstCol; i <= Selection.LastCol; i++)
            {
                Column(i).Alignment = AlignmentEnum.LeftCenter;
            }
            this.VirtualOperations();
        }

        /// <summary>
        /// Works like LeftAligment, but centres the text.
        /// </summary>
        protected internal void MiddleAligment()
        {
            for (int i = Selection.FirstCol; i <= Selection.LastCol; i++)
            {
                Column(i).Alignment = AlignmentEnum.CenterCenter;
            }
            this.VirtualOperations();
        }

        /// <summary>
        /// Works like LeftAligment, but aligns the text to the right.
        /// </summary>
        protected internal void RightAligment()
        {
            for (int i = Selection.FirstCol; i <= Selection.LastCol; i++)
            {
                Column(i).Alignment = AlignmentEnum.RightCenter;
            }
            this.VirtualOperations();
        }

        /// <summary>
        /// False when no column definitions are loaded; grid_EditRow checks it before reading cols.
        /// </summary>
        private bool Check_Cols
        {
            get
            {
                if (cols == null || cols.Count == 0) return false;
                else return true;
            }
        }
        /// <summary>
        /// Writes the current time into the active cell in a form chosen by its column type: a long
        /// time for 时间, a short date plus a space and a long time for 日期和时间, and a short date
        /// otherwise. The short date is also used when the column has no definition or no columns
        /// are defined. Nothing is written while the grid is locked.
        /// </summary>
        public void InsertDateTime()
        {
            if (Locked) return;
            if (cols.Count > 0)
            {
                Col col = cols.GetColByNum( ActiveCell.Col);
                if (col != null)
                {
                    if (col.DataType == DataTypeEnum.时间)
                        ActiveCell.Text = DateTime.Now.ToLongTimeString();
                    else if (col.DataType == DataTypeEnum.日期和时间)
                        ActiveCell.Text = DateTime.Now.ToShortDateString() + ' ' +
                            DateTime.Now.ToLongTimeString();
                    else ActiveCell.Text = DateTime.Now.ToShortDateString();
                }
                else ActiveCell.Text = DateTime.Now.ToShortDateString();
            }
            else ActiveCell.Text = DateTime.Now.ToShortDateString();
        }

        /// <summary>
        /// Pre-fills the edited row. Constant formulas go into empty formula cells, and the record
        /// date, time and date-time columns whose number is not -1 get the current value when
        /// empty. It does nothing unless columns are defined, the row is a recording row other than
        /// the grid's last, the active column is defined, the grid is unlocked, and the next column
        /// exists and is still empty. A row whose next cell is already filled is therefore not
        /// stamped again.
        /// </summary>
        private void grid_EditRow(object Sender, Grid.EditRowEventArgs e)
        {
            if (!Check_Cols) return;
            if (e.Row < RecordingFirstRow || e.Row + 1 == this.Rows
                || cols.GetColByNum(this.ActiveCell.Col) == null) return;
            if (this.Locked) return;
            nextColNum = GetNextColNum(this.ActiveCell.Col,false);
            if (nextColNum == -1) return;
            if (Cell(ActiveCell.Row, nextColNum).Text.Length > 0) return;
            cells = new List<Cell>();
            foreach (Col col in cols)
            {
                if (col.FormulaId > 0)
                {
                    Formula formula = formulas.GetElementById(col.FormulaId);
                    if (formula.IsConst && string.IsNullOrEmpty(Cell(e.Row, col.Num).Text))
                    {
                        Cell(e.Row, col.Num).Text = formula.Text;
                        // The old text is recorded as empty because only empty cells are filled
                        // here.
                        cells.Add(new Cell(new System.Drawing.Point(ActiveCell.Row, col.Num), "", formula.Text));
                        RemovePostion(col.Num);
                    }
                }
            }
            if (hRecordDate != -1 && Cell(ActiveCell.Row, hRecordDate).Text.Length == 0)
            {
                Cell(ActiveCell.Row, hRecordDate).Text = DateTime.Now.ToShortDateString();
                cells.Add(new Cell(new System.Drawing.Point(ActiveCell.Row, hRecordDate), "", 
                    DateTime.Now.ToShortDateString()));
                RemovePostion(hRecordDate);
            }
            if (hRecordTime != -1 && Cell(ActiveCell.Row, hRecordTime).Text.Length == 0)
            {
                Cell(ActiveCell.Row, hRecordTime).Text = DateTime.Now.ToLongTimeString();
                cells.Add(new Cell(new System.Drawing.Point(ActiveCell.Row, hRecordTime),
                    "", DateTime.Now.ToLongTimeString()));
                RemovePostion(hRecordTime);
            }
            if (hRecordDateTime != -1 && Cell(ActiveCell.Row, hRecordDateTime).Text.Length == 0)
            {
                Cell(ActiveCell.Row, hRecordDateTime).Text = DateTime.Now.ToShortDateString() + ' ' +
                    DateTime.Now.ToLongTimeString();
                cells.Add(new Cell(new System.Drawing.Point(ActiveCell.Row, hRecordDateTime),
                    "", DateTime.Now.ToShortDateString() + ' ' + DateTime.Now.ToLongTimeString()));
                RemovePostion(hRecordDateTime);
            }
            // All fills for this row become one undo step; when nothing was filled, nothing is
            // pushed.
            if (cells.Count > 0) PushAutoInput(cells);
        }

        /// <summary>
        /// Dropped files are accepted as a copy, and text as a move that marks an outside drag in
        /// progress; anything else is refused.
        /// </summary>
        private void grid_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                return;
            }
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.StringFormat))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
                this.outsidedrag = OutSideDragEnum.Enter;
            }
            else e.Effect = System.Windows.Forms.DragDropEffects.None;
        }

        /// <summary>
        /// Dropped files go to the main form. Dropped text is parsed by doc.ReadTxt into a 2D array
        /// and pasted at the mouse cell as one Paster undo step.
        /// </summary>
        private void grid_DragDrop(object send, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                frmMain.ProcessDragDrop(send, e);
                return;
            }
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.StringFormat))
            {
                outsidedrag = OutSideDragEnum.None;
                this.textBuffer = e.Data.GetData(System.Windows.Forms.DataFormats.StringFormat).ToString();
                operate = new Operate();
                Range range;
                int i = 0, j = 0;
                doc.ReadTxt(textBuffer, ref operate.arrNew);
                form.toolStripMenuItem_Undo.Enabled = true;
                form.toolStripSplitButton_undo.Enabled = true;
                // The paste area starts at the mouse cell and takes the array's size, so a 3 by 2
                // block dropped at row 5, column 4 covers rows 5 to 7 and columns 4 to 5.
                range = new Range(this.MouseRow, MouseCol,
                    MouseRow + operate.arrNew.GetLength(0) - 1, MouseCol + operate.arrNew.GetLength(1) - 1);
                operate.arrOld = new string[operate.arrNew.GetLength(0), operate.arrNew.GetLength(1)];

                AutoRedraw = false;
                // Grows the grid so that row LastRow + 1 exists beyond the pasted data.
                // MoveToNextCol and grid_EditRow treat the row at Rows - 1 as the last row.
                if (this.Rows < range.LastRow + 2) this.Rows = range.LastRow + 2;
                if (this.Cols < range.LastCol + 2) this.Cols = range.LastCol + 2;
                for (i = 0; i < range.LastRow - range.FirstRow + 1; i++)
                {
                    for (j = 0; j < range.LastCol - range.FirstCol + 1; j++)
                    {
                        // Each old text is kept before it is overwritten, so the Paster step holds
                        // both arrays.
                        operate.arrOld[i, j] = Cell(i + range.FirstRow,
                            j + range.FirstCol).Text;
                        Cell(i + range.FirstRow, j + range.FirstCol).Text = operate.arrNew[i, j];
                    }
                }
                operate.Name = OpName.Paster;
                operate.range1 = range;
                operate.OldRange = range;
                operate.NewRange = range;
                undoMenu(operate);
                Undo.Push(operate);
                opCount++;
                FeedBackForOperate();
                this.Range(range.FirstRow, range.FirstCol, range.LastRow, range.LastCol).SelectCells();
                AutoRedraw = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Recomputes the first column's width on every scroll and hides box if it is showing.
        /// </summary>
        private void grid_Scroll(object Sender, EventArgs e)
        {
            SetFirstColWidth();
            if (box.Visible)
                box.Visible = false;
        }

        /// <summary>
        /// Resets the status label and matches the undo and redo menu items and split buttons to
        /// the stack counts: disabled when the stack is empty and enabled when it is not. Enabled
        /// is set to true only when it is currently false.
        /// </summary>
        protected internal void FeedBack()
        {
            frmMain.label_Common.Text ="就绪";
            if (Undo.Count == 0)
            {
                form.toolStripMenuItem_Undo.Enabled = false;
                form.toolStripSplitButton_undo.Enabled = false;
            }
            else if(!form.toolStripMenuItem_Undo.Enabled)
            {
                form.toolStripMenuItem_Undo.Enabled = true;
                form.toolStripSplitButton_undo.Enabled = true;
            }

            if (Redo.Count == 0)
            {
                form.toolStripMenuItem_Redo.Enabled = false;
                form.toolStripSplitButton_redo.Enabled = false;
            }
            else if(!form.toolStripMenuItem_Redo.Enabled)
            {
                form.toolStripMenuItem_Redo.Enabled = true;
                form.toolStripSplitButton_redo.Enabled = true;
            }
        }

        public bool HiddenContentMenu
        {
            get
            {
                return isHiddenContentMenu;
            }
            set
            {
                isHiddenContentMenu = value;
            }
        }
        /// <summary>
        /// Finds the barcode, item, unit-price and amount columns that the Enter key fills from
        /// the barcode library: by the header names of that library (条码, 支出项目, 单价) and by the
        /// amount column. A column that is not there gives 0. The object parameter lets this be
        /// queued on the thread pool.
        /// </summary>
        public void UpdatePayoutNum(object obj)
        {
            int code = 0, item = 0, price = 0;
            foreach (Col col in cols)
            {
                string text = col.Text == null ? "" : col.Text.Trim();
                if (text == "条码") code = col.Num;
                else if (text == "支出项目") item = col.Num;
                else if (text == "单价") price = col.Num;
            }
            // An hSum of 0 or below, such as -1, is stored as 0, so all four fields use 0 for a
            // missing column.
            int sum = hSum;
            col_Code = code;
            col_Item = item;
            col_Price = price;
            col_Sum = sum > 0 ? sum : 0;
        }

        public int Col_Code
        {
            get { return col_Code; }
            set { col_Code = value; }
        }
        public int Col_Price
        {
            get { return col_Price; }
            set { col_Price = value; }
        }
        public int Col_Item
        {
            get { return col_Item; }
            set { col_Item = value; }
        }
        public int Col_Sum
        {
            get { return col_Sum; }
            set { col_Sum = value; }
        }
        public int Col_Type
        {
            get { return col_Type; }
            set { col_Type = value; }
        }

        /// <summary>
        /// Any barcode column number above 0 counts as present; SetGridFontColor uses this to make
        /// rows taller.
        /// </summary>
        public bool IsContainsBarCode
        {
            get
            {
                return col_Code > 0;
            }
        }

        protected internal SelectionShapeEnum SelectionShape
        {
            get { return enumSelectionShape; }
            set
            {
                enumSelectionShape = value;
            }
        }

        public Position MousePositon
        {
            get
            {
                return posMousePosition;
            }
        }
        public int LastDataRow
        {
            get { return lastDataCell.row; }
        }
        public int LastDataCol
        {
            get { return lastDataCell.col; }
            set { lastDataCell.col = value; }
        }
        public Position LastDataPosition
        {
            get
            {
                return new Position(lastDataCell.row, lastDataCell.col);
            }
        }

        /// <summary>
        /// A single-row selection stands for all data, rows 1 to LastDataRow; a selection of rows 3
        /// to 8 gives rows 3 to 8.
        /// </summary>
        protected internal RowRange SelectedRowRange
        {
            get
            {
                if (Selection.FirstRow == Selection.LastRow)
                    return new RowRange(1, LastDataRow);
                else return new RowRange(Selection.FirstRow, Selection.LastRow);
            }
        }

        /// <summary>
        /// Counts the visible rows with both ends included, so TopRow 3 and BottomRow 12 give 10.
        /// </summary>
        protected internal int PageRows
        {
            get
            {
                return this.BottomRow - this.TopRow + 1;
            }
        }

        /// <summary>
        /// Counts the visible columns the same way, so LeftCol 2 and RightCol 6 give 5.
        /// </summary>
        protected internal int PageCols
        {
            get
            {
                return this.RightCol - this.LeftCol + 1;
            }
        }

        /// <summary>
        /// True only when the selection spans more than one row; the columns it covers are not
        /// considered.
        /// </summary>
        protected internal bool IsValidRange
        {
            get
            {
                if (Selection.FirstRow == Selection.LastRow) return false;
                else return true;
            }
        }
        /// <summary>
        /// The getter compares the active cell with the position saved when the flag was last set.
        /// Setting true saves the active cell and shows the input status text. Setting false writes
        /// the same status text FeedBack uses and resets the saved position to row 0, column 0.
        /// </summary>
        public bool IsFocusedCell
        {
            get
            {
                if (posFocusedCell.Row == ActiveCell.Row && posFocusedCell.Col == ActiveCell.Col)
                    return true;
                else return false;
            }
            set
            {
                if (value)
                {
                    posFocusedCell.Row = ActiveCell.Row;
                    posFocusedCell.Col = ActiveCell.Col;
                    frmMain.label_Common.Text = "输入";
                }
                else
                {
                    frmMain.label_Common.Text = "就绪";
                    posFocusedCell.Row = 0;
                    posFocusedCell.Col = 0;
                }
            }
        }

        /// <summary>
        /// Scans rows 1 to LastDataRow, and within each row the columns 1 to Cols - 1, returning
        /// the first row that has any text; it returns 0 when none does.
        /// </summary>
        protected internal int FirstDataRow
        {
            get
            {
                for (int i = 1; i <= this.LastDataRow; i++)
                {
                    for (int j = 1; j < Cols; j++)
                    {
                        if (Cell(i, j).Text.Length > 0) return i;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Scans column by column over 1 to LastDataCol, and within each column the rows 1 to Rows
        /// - 1. Unlike FirstDataRow, an empty grid gives 1, not 0.
        /// </summary>
        protected internal int FirstDataCol
        {
            get
            {
                for (int i = 1; i <= this.LastDataCol; i++)
                {
                    for (int j = 1; j < Rows; j++)
                    {
                        if (Cell(j, i).Text.Length > 0) return i;
                    }
                }
                return 1;
            }
        }

        /// <summary>
        /// Loads the recognized speech results into box and starts selection in it while
        /// grid_CellChanging is detached, so that handler does not run during these steps. With
        /// Ins.isAutoCursor set, box also places its cursor. The handler is attached again at the
        /// end.
        /// </summary>
        public void SetSpeechRecognizedResult(List<String> recognizedResults)
        {
            CellChanging -= new CellChangingEventHandler(grid_CellChanging);
            ProcessBox(recognizedResults);
            box.BeginSelect();
            if (Ins.isAutoCursor)
            {
                box.SetCursor();
            }
            CellChanging += new CellChangingEventHandler(grid_CellChanging);
        }

        /// <summary>
        /// Acts as if Enter were pressed by calling grid_KeyDown with a null sender, then clears
        /// HiddenContentMenu; a locked grid ignores the call.
        /// </summary>
        public void ExecuteSpeechRecognizedResult()
        {
            if (Locked) return;
            grid_KeyDown(null, new KeyEventArgs(Keys.Return));
            HiddenContentMenu = false;
        }
        /// <summary>
        /// Behaves the same as the parameterless overload.
        /// </summary>
        public void ExecuteSpeechRecognizedResult(bool flag)
        {
            if (Locked) return;
            grid_KeyDown(null, new KeyEventArgs(Keys.Return));
            HiddenContentMenu = false;
        }
        /// <summary>
        /// Simulates Enter in the same way, but leaves HiddenContentMenu unchanged.
        /// </summary>
        public void ExecuteInput()
        {
            if (Locked) return;
            grid_KeyDown(null, new KeyEventArgs(Keys.Return));
        }
    }
}

/*
 * UI tests that drive the spreadsheet grid of the main window through its handlers, Windows
 * messages and menu items. They check cell text, selection, column positions, undo steps and the
 * status labels. Sheet creates the main form once per process and gives each test the first grid
 * of a new document. Its helpers pump the message loop, add typed columns, and type text as the
 * keyboard does. They also deliver mouse messages either straight to the grid's window target or
 * only through the hook filter that a running drag or pan installs. Every test body runs through
 * Ui.RunSta, and all four classes share the "UI" collection, because they share the static Ins
 * settings, the main form and the clipboard.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// Sheets made as the main window makes them: the main form is shown once, and each test gets
    /// the first sheet of a new document.
    /// </summary>
    internal static class Sheet
    {
        /// <summary>
        /// Held in a static field, so one main form serves every test in the process; New builds a
        /// fresh one only when this is null or the form has been disposed.
        /// </summary>
        private static frmMain main;

        /// <summary>
        /// Each call adds a new document to Ins.docs and makes it Ins.doc, then pumps for 300 ms so
        /// messages posted while the document is set up are handled before its SelectedGrid is
        /// read. Documents from earlier tests stay in the list.
        /// </summary>
        internal static MyGrid New()
        {
            if (main == null || main.IsDisposed)
            {
                main = new frmMain(new string[0]);
                // Show and the 200 ms pump give the form a handle and a first layout before any
                // document is added to it.
                main.Show();
                Pump(200);
            }
            Document d = new Document(DocTypeEnum.None);
            Ins.docs.Add(d);
            Ins.doc = d;
            Pump(300);
            return d.SelectedGrid;
        }

        /// <summary>
        /// Runs the message loop for at least ms milliseconds, in passes of DoEvents plus a 5 ms
        /// sleep. The do-while makes one pass even for 0 or a negative value, and the end is
        /// checked against wall-clock time, so the last pass may overrun it by a few milliseconds.
        /// </summary>
        internal static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            while (DateTime.Now < end);
        }

        /// <summary>
        /// Polls done, pumping 50 ms between checks, until it holds or five seconds pass. A
        /// condition that is already true returns at once without pumping, and a timeout returns
        /// silently, so it is the caller's next assertion that fails.
        /// </summary>
        internal static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                Pump(50);
            }
        }

        /// <summary>
        /// Registers a column description in g.cols and writes its text into row 0, the header row,
        /// of column num. Id and num are set separately: num is the position that whole-column
        /// inserts and deletes shift, as InsertAndDeleteWholeColumnsAndRowsKeepColumnNumbers
        /// checks.
        /// </summary>
        internal static Col AddCol(MyGrid g, int id, int num, string text, DataTypeEnum type)
        {
            Col col = new Col();
            col.Id = id;
            col.Num = num;
            col.Text = text;
            col.DataType = type;
            g.cols.Add(col);
            g.Cell(0, num).Text = text;
            return col;
        }

        /// <summary>Types text into a cell as the keyboard does; the next move records it.</summary>
        internal static void Type(MyGrid g, int row, int col, string text)
        {
            g.SelectCell(row, col);
            // A letter key-down is what opens the cell for editing, so the text set next goes
            // through the same path as typed input rather than being a direct cell write.
            g.grid_KeyDown(g, new KeyEventArgs(Keys.A));
            g.ActiveCell.Text = text;
        }

        /// <summary>
        /// Integer midpoint of the cell's bounds: a cell at left 64 with width 75 gives x = 64 + 75
        /// / 2 = 64 + 37 = 101.
        /// </summary>
        internal static Point Center(MyGrid g, int row, int col)
        {
            Rectangle b = g.Cell(row, col).Bounds;
            return new Point(b.Left + b.Width / 2, b.Top + b.Height / 2);
        }

        /// <summary>
        /// Packs a client point the way mouse messages carry it, with Y in the high 16 bits and X
        /// in the low 16. For (30, 40) this is (40 &lt;&lt; 16) | 30 = 2621470. X is masked, so a
        /// negative value such as -1 becomes 0xFFFF and does not spill into the Y half.
        /// </summary>
        internal static IntPtr LParam(Point p)
        {
            return (IntPtr)((p.Y << 16) | (p.X & 0xFFFF));
        }

        /// <summary>
        /// Delivers a mouse message to the grid with the pointer at p (client coordinates). A
        /// pointer elsewhere is moved and its own move handled first, so nothing else arrives
        /// afterwards; a pointer already there is not moved again, as the real move it makes
        /// would reach a running drag with no button held and drop the block at once.
        /// </summary>
        internal static void Send(MyGrid g, int msg, Point p)
        {
            Point screen = g.PointToScreen(p);
            if (Cursor.Position != screen)
            {
                Cursor.Position = screen;
                // The short pump lets the move that setting Cursor.Position produces reach the
                // grid now, before the message built below.
                Pump(20);
            }
            // WParam is zero, so the message reports no button or modifier key held. OnMessage
            // runs the grid's window procedure chain directly, so the handler has finished when
            // Send returns.
            Message m = Message.Create(g.Handle, msg, IntPtr.Zero, LParam(p));
            g.WindowTarget.OnMessage(ref m);
        }

        /// <summary>Passes a mouse message through the hook, as the message loop does.</summary>
        internal static void Hooked(MyGrid g, int msg, Point p)
        {
            Message m = Message.Create(g.Handle, msg, IntPtr.Zero, LParam(p));
            // Unlike Send, this bypasses the grid's window entirely, so only the installed filter
            // sees the message. Hook.Filter must be set at this point, since calling through a
            // null reference throws.
            Hook.Filter.PreFilterMessage(ref m);
        }
    }

    /// <summary>
    /// xUnit never runs tests of one collection in parallel, and all four classes share "UI".
    /// </summary>
    [Collection("UI")]
    public class GridEditingTests
    {
        /// <summary>
        /// Expected trace: Enter trims " 123 " to 123 because isTrimSpace is on, and code 123 looks
        /// up the item 苹果 for column 2. The item's price 2.5 fills column 3, and the formula of
        /// column 5 yields 2.5 × 2 = 5, shown with two decimals.
        /// </summary>
        [Fact]
        public void EnterTrimsFillsFromBarcodeAndMovesToNextPendingColumn()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Sheet.AddCol(g, 1, 1, "条码", DataTypeEnum.数值);
                Sheet.AddCol(g, 2, 2, "支出项目", DataTypeEnum.字符串);
                Sheet.AddCol(g, 3, 3, "单价", DataTypeEnum.数值);
                Sheet.AddCol(g, 4, 4, "数量", DataTypeEnum.数值);
                Col sum = Sheet.AddCol(g, 5, 5, "金额", DataTypeEnum.数值);
                sum.enumHeader = DefinedHeaderEnum.Amount;
                sum.DecimalDigits = 2;
                sum.FormulaId = 1;
                // The quoted number refers to a column (here column 3, whose id and number are
                // both 3) and the bare 2 is a constant.
                g.formulas.Add(new Formula(FormulaTypeEnum.Recorder, 1, "\"3\"*2"));
                g.RefreshColumnNum();
                g.UpdatePayoutNum(0);
                // The code and price tables live in the service shared through the main form, so
                // the finally block removes both entries for later tests.
                Ins.fM.payItemService.codeItems[123] = "苹果";
                Ins.fM.payItemService.itemPrices["苹果"] = 2.5f;
                Ins.isTrimSpace = true;
                Ins.isAutoRecording = true;
                try
                {
                    g.SelectCell(1, 1);
                    g.ActiveCell.Text = " 123 ";
                    g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));

                    Assert.Equal("123", g.Cell(1, 1).Text);
                    Assert.Equal("苹果", g.Cell(1, 2).Text);
                    Assert.Equal(2.5f.ToString(), g.Cell(1, 3).Text);
                    Assert.Equal(5.0.ToString("F2"), g.Cell(1, 5).Text);
                    // Item, price and sum are filled, so the next pending column is 数量.
                    Assert.Equal(1, g.ActiveCell.Row);
                    Assert.Equal(4, g.ActiveCell.Col);
                }
                finally
                {
                    Ins.isTrimSpace = true;
                    Ins.isAutoRecording = true;
                    Ins.fM.payItemService.codeItems.Remove(123);
                    Ins.fM.payItemService.itemPrices.Remove("苹果");
                }
            });
        }

        /// <summary>
        /// Enter in row 1 after filling column 3 is expected to move back to column 1, the first
        /// empty one, even with no columns added to g.cols.
        /// </summary>
        [Fact]
        public void EnterAfterJumpingAheadGoesBackToTheFirstPendingColumn()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Ins.isAutoRecording = true;
                try
                {
                    g.SelectCell(1, 3);
                    g.ActiveCell.Text = "x";
                    g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                    Assert.Equal(1, g.ActiveCell.Row);
                    Assert.Equal(1, g.ActiveCell.Col);
                }
                finally
                {
                    Ins.isAutoRecording = true;
                }
            });
        }

        [Fact]
        public void UndoSeveralStepsFromDropDownThenRedo()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "a";
                g.Cell(2, 1).Text = "b";
                // Selecting columns 1 to Cols - 1 of row 2 spans the whole row, so Insert adds a
                // row and b moves down to row 3. Clear below is the second recorded step.
                g.SelectCells(2, 1, 2, g.Cols - 1);
                g.Insert();
                Assert.Equal("b", g.Cell(3, 1).Text);
                g.SelectCells(1, 1, 1, 1);
                g.Clear();
                Assert.Equal("", g.Cell(1, 1).Text);

                g.isUndo = true;
                // With isUndo set, toolStrip_Preparing is expected to leave at least two items in
                // the undo split button's drop-down.
                g.toolStrip_Preparing();
                // The second item of the drop-down undoes two steps.
                ((ToolStripMenuItem)Ins.fM.toolStripSplitButton_undo.DropDownItems[1]).PerformClick();
                Assert.Equal("a", g.Cell(1, 1).Text);
                Assert.Equal("b", g.Cell(2, 1).Text);

                // The one step redone is the older one, the insert, so row 2 empties again and b
                // is back in row 3.
                g.redo_Click();
                Assert.Equal("", g.Cell(2, 1).Text);
                Assert.Equal("b", g.Cell(3, 1).Text);
            });
        }

        [Fact]
        public void CopyPasteAndCutABlockAsTabSeparatedText()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "1";
                g.Cell(1, 2).Text = "2";
                g.Cell(2, 1).Text = "3";
                g.Cell(2, 2).Text = "4";
                g.SelectCells(1, 1, 2, 2);
                g.Copy();
                // Copy writes tab-separated cells with CRLF after every row, the last row
                // included.
                Assert.Equal("1\t2\r\n3\t4\r\n", Clipboard.GetText());

                g.SelectCells(5, 3, 5, 3);
                // A single selected cell is enough: the 2 × 2 block fills from (5, 3) to (6, 4).
                g.Paste();
                Assert.Equal("1", g.Cell(5, 3).Text);
                Assert.Equal("4", g.Cell(6, 4).Text);

                g.SelectCells(1, 1, 2, 2);
                // Cut empties the source cells and leaves the same text on the clipboard that Copy
                // produced.
                g.Cut();
                Assert.Equal("", g.Cell(1, 1).Text);
                Assert.Equal("", g.Cell(2, 2).Text);
                Assert.Equal("1\t2\r\n3\t4\r\n", Clipboard.GetText());
            });
        }

        [Fact]
        public void InsertAndDeleteWholeColumnsAndRowsKeepColumnNumbers()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Col amount = Sheet.AddCol(g, 1, 3, "金额", DataTypeEnum.数值);
                g.Cell(1, 2).Text = "x";
                g.Cell(3, 1).Text = "r3";

                // Rows 1 to Rows - 1 of column 2 is a whole column, so Insert adds a column there
                // and everything from column 2 rightwards moves one place: amount's number goes
                // from 3 to 4 and x from column 2 to column 3.
                g.SelectCells(1, 2, g.Rows - 1, 2);
                g.Insert();
                Assert.Equal(4, amount.Num);
                Assert.Equal("x", g.Cell(1, 3).Text);

                g.SelectCells(1, 2, g.Rows - 1, 2);
                // Deleting that whole column reverses the shift, 4 back to 3 and x back to column
                // 2.
                g.Delete();
                Assert.Equal(3, amount.Num);
                Assert.Equal("x", g.Cell(1, 2).Text);

                g.SelectCells(2, 1, 2, g.Cols - 1);
                // Columns 1 to Cols - 1 of row 2 is the whole row, so deleting it pulls r3 up from
                // row 3 to row 2.
                g.Delete();
                Assert.Equal("r3", g.Cell(2, 1).Text);
            });
        }

        [Fact]
        public void SuggestionListFollowsTypingAndCategoryTreeFillsAncestors()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "苹果";
                g.Cell(2, 1).Text = "苹果汁";
                g.Cell(3, 1).Text = "香蕉";
                g.RefreshKeywords(null);

                g.SelectCell(4, 1);
                g.ActiveCell.Text = "苹";
                // The typed 苹 matches 苹果 and 苹果汁 but not 香蕉, so the list holds two items.
                Assert.True(g.box.Visual);
                Assert.Equal(2, g.box.Items.Count);
                // Down selects the second item, and Return writes it into the cell and closes the
                // list.
                g.grid_KeyDown(g, new KeyEventArgs(Keys.Down));
                g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                Assert.Equal("苹果汁", g.Cell(4, 1).Text);
                Assert.False(g.box.Visible);

                // A two-level tree with 食品 at level 0 and 水果 under it at level 1. Column 5, whose
                // TreeLevel is not set, shows level 0, and column 6 shows level 1; both are bound
                // to the tree by TreeId 1.
                MyTreeView tree = new MyTreeView();
                tree.id = 1;
                tree.AddNode(null, "食品", 0);
                tree.AddNode("食品", "水果", 1);
                g.treeViews.Add(tree);
                Col top = Sheet.AddCol(g, 1, 5, "大类", DataTypeEnum.字符串);
                top.TreeId = 1;
                Col sub = Sheet.AddCol(g, 2, 6, "小类", DataTypeEnum.字符串);
                sub.TreeId = 1;
                sub.TreeLevel = 1;
                Ins.isAutoRecording = true;
                try
                {
                    g.SelectCell(1, 6);
                    g.ActiveCell.Text = "水果";
                    // Committing 水果 in the level-1 column is expected to fill its level-0 ancestor
                    // 食品 into column 5 of the same row.
                    g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                    Assert.Equal("食品", g.Cell(1, 5).Text);
                }
                finally
                {
                    Ins.isAutoRecording = true;
                }
            });
        }

        [Fact]
        public void FormulaColumnFollowsItsInputsAndEqualsCellIsEvaluated()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Sheet.AddCol(g, 1, 1, "单价", DataTypeEnum.数值);
                Sheet.AddCol(g, 2, 2, "数量", DataTypeEnum.数值);
                Col amount = Sheet.AddCol(g, 3, 3, "金额", DataTypeEnum.数值);
                amount.FormulaId = 1;
                amount.DecimalDigits = 2;
                // Columns 1 and 2 multiplied: with 4 already in column 2, setting 3 in column 1
                // gives 3 × 4 = 12, shown as 12.00. Setting the editor text alone, with no Enter,
                // is expected to update column 3 at once.
                g.formulas.Add(new Formula(FormulaTypeEnum.Recorder, 1, "\"1\"*\"2\""));
                g.Cell(1, 2).Text = "4";

                g.SelectCell(1, 1);
                g.ActiveCell.Text = "3";
                Assert.Equal(12.0.ToString("F2"), g.Cell(1, 3).Text);

                // A cell text starting with = is evaluated when the cell is left, so moving to (3,
                // 5) commits =1+2 and leaves 3.
                Sheet.Type(g, 2, 5, "=1+2");
                g.SelectCell(3, 5);
                Assert.Equal("3", g.Cell(2, 5).Text);
            });
        }

        [Fact]
        public void ExpiredSheetIsLockedAndTypingChangesNothing()
        {
            Ui.RunSta(() =>
            {
                // Set before New, so the sheet is created locked.
                Ins.isExpired = true;
                try
                {
                    MyGrid g = Sheet.New();
                    Assert.True(g.Locked);

                    g.SelectCell(1, 1);
                    // A character message for x with lParam 1, delivered straight to the grid as
                    // in Send. Together with Paste and Enter it covers typing, clipboard and key
                    // handling, and none of them may write the cell or record an undo step.
                    Message m = Message.Create(g.Handle, 0x102, (IntPtr)'x', (IntPtr)1);
                    g.WindowTarget.OnMessage(ref m);
                    Clipboard.SetText("z");
                    g.Paste();
                    g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                    // Lets anything the three inputs posted run before the assertions.
                    Sheet.Pump(50);

                    Assert.Equal("", g.Cell(1, 1).Text);
                    Assert.Empty(g.Undo);
                }
                finally
                {
                    // Resets the shared flag so the sheets of later tests are not locked.
                    Ins.isExpired = false;
                }
            });
        }
    }

    [Collection("UI")]
    public class GridViewTests
    {
        [Fact]
        public void TotalsRowAndSelectionSum()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                // The amount column is number 2 with the Amount header. Each Type is committed by
                // the next selection, the last one by SelectCell(3, 2).
                Sheet.AddCol(g, 1, 2, "金额", DataTypeEnum.数值).enumHeader = DefinedHeaderEnum.Amount;
                Sheet.Type(g, 1, 2, "10");
                Sheet.Type(g, 2, 2, "6");
                g.SelectCell(3, 2);

                // The pump lets posted work finish. Afterwards one bottom row is frozen as the
                // totals row and doubleAmount is 10 + 6 = 16.
                g.ResetAmountNum(0);
                Sheet.Pump(200);
                Assert.Equal(1, g.FrozenBottomRows);
                Assert.Equal(16.0, g.doubleAmount);
                // LastDataRow can lag behind, so the test waits for it before reading GetSum.
                Sheet.WaitFor(() => g.LastDataRow == 2);
                Assert.Equal(16.0, g.GetSum);

                g.SelectCells(1, 2, 2, 2);
                // Selecting both amounts puts their sum 16 and average 16 / 2 = 8 in the sum
                // label, each with one decimal.
                Assert.Equal("求和=" + 16.0.ToString("f1") + "  平均值=" + 8.0.ToString("f1"), Ins.fM.label_Sum.Text);
            });
        }

        [Fact]
        public void HighlightEqualValuesThenRemoveHighlight()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "x";
                g.Cell(2, 1).Text = "y";
                g.Cell(3, 1).Text = "x";
                g.SelectCells(1, 1, 3, 1);
                // With the pointer over the x in (1, 1), AddBgColor is expected to mark the equal
                // cells: two of the three, as the status text counts.
                Sheet.Send(g, 0x204, Sheet.Center(g, 1, 1));

                g.AddBgColor();
                Assert.Equal("2 项", frmMain.label_Common.Text);
                Assert.True(g.AutoRedraw);

                // RemoveBgColor puts the status text back to 就绪.
                g.RemoveBgColor();
                Assert.Equal("就绪", frmMain.label_Common.Text);
            });
        }

        [Fact]
        public void DateNavigationListsMonthsAndSelectsAPeriod()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Sheet.AddCol(g, 1, 1, "日期", DataTypeEnum.日期).enumHeader = DefinedHeaderEnum.RecordingDate;
                Sheet.AddCol(g, 2, 2, "金额", DataTypeEnum.数值).enumHeader = DefinedHeaderEnum.Amount;
                // Three dated rows: 5 and 20 January 2024 with amounts 10 and 5, and 3 February
                // with 7. SelectCell(4, 1) commits the last value.
                Sheet.Type(g, 1, 1, new DateTime(2024, 1, 5).ToShortDateString());
                Sheet.Type(g, 1, 2, "10");
                Sheet.Type(g, 2, 1, new DateTime(2024, 1, 20).ToShortDateString());
                Sheet.Type(g, 2, 2, "5");
                Sheet.Type(g, 3, 1, new DateTime(2024, 2, 3).ToShortDateString());
                Sheet.Type(g, 3, 2, "7");
                g.SelectCell(4, 1);
                Sheet.WaitFor(() => g.LastDataRow == 3);

                // nav is a separate grid that receives the period list. In month mode it lists
                // each month present as year-month without zero padding, then 全部 last.
                GridBase nav = new GridBase();
                g.RefreshDatePosList(nav);
                g.ChangeNavMode(DateUnitEnum.Month, nav);
                Assert.Equal("2024-1", nav.Cell(1, 1).Text);
                Assert.Equal("2024-2", nav.Cell(2, 1).Text);
                Assert.Equal("全部", nav.Cell(3, 1).Text);

                // Choosing the first period selects its rows 1 to 2 and reports their amount
                // subtotal, 10 + 5 = 15, with two decimals.
                g.DocPos(1, nav);
                Assert.Equal(1, g.Selection.FirstRow);
                Assert.Equal(2, g.Selection.LastRow);
                Assert.Equal("1 - 2", frmMain.label_Common.Text);
                Assert.Equal("金额小计：" + 15.0.ToString("f2"), Ins.fM.label_Sum.Text);
            });
        }

        [Fact]
        public void PagingHeaderSearchDateAndColumnWidth()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                // 300 rows make several pages, so the last page starts below row 200.
                g.Rows = 300;
                g.LastPage();
                Assert.True(g.TopRow > 200);
                g.FirstPage();
                Assert.Equal(1, g.TopRow);
                int bottom = g.BottomRow;
                // Paging down makes the old bottom row the new top, so one row stays in view
                // across the move.
                g.MovePage(false);
                Assert.Equal(bottom, g.TopRow);
                g.FirstPage();

                g.Cell(1, 1).Text = "日期";
                g.Cell(1, 2).Text = "金额";
                g.Cell(2, 1).Text = new DateTime(2024, 1, 5).ToShortDateString();
                g.Cell(2, 2).Text = "3";
                g.SelectCells(1, 1, 2, 2);
                // Row 1 of the selection supplies column names and row 2 the values that set each
                // new column's type. The name also becomes the header text in row 0.
                g.SearchHeader();
                Assert.Equal(DataTypeEnum.日期, g.GetColByName("日期").DataType);
                Assert.Equal(DataTypeEnum.数值, g.GetColByName("金额").DataType);
                Assert.Equal("金额", g.Cell(0, 2).Text);

                g.SelectCell(3, 1);
                g.InsertDateTime();
                Assert.Equal(DateTime.Now.ToShortDateString(), g.Cell(3, 1).Text);

                // Forty M characters in rows 4 to 9 are wider than the starting width, so
                // AutoColumnWidth must widen column 3.
                for (int r = 4; r < 10; r++)
                {
                    g.Cell(r, 3).Text = new string('M', 40);
                }
                short width = g.Column(3).Width;
                g.AutoColumnWidth(3);
                Assert.True(g.Column(3).Width > width);
            });
        }
    }

    [Collection("UI")]
    public class GridMouseTests
    {
        [Fact]
        public void RowLightenThenDragABlockByItsEdgeAndUndoTheDrag()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Ins.isRowLighten = true;
                try
                {
                    // With isRowLighten on, a press at (5, 1) colours row 5.
                    Sheet.Send(g, 0x201, Sheet.Center(g, 5, 1));
                    Assert.Equal(5, g.ColorRow);

                    g.Cell(2, 2).Text = "a";
                    g.Cell(3, 2).Text = "b";
                    g.SelectCells(2, 2, 3, 2);
                    Rectangle b = g.Cell(2, 2).Bounds;
                    // One pixel left of the block's first cell, on its border. Move, press and
                    // move there arm a drag and install the hook, and Send does not move the
                    // cursor between them since it is already at that point.
                    Point edge = new Point(b.Left - 1, b.Top + b.Height / 2);
                    Sheet.Send(g, 0x200, edge);
                    Sheet.Send(g, 0x201, edge);
                    Sheet.Send(g, 0x200, edge);
                    Assert.True(Ins.IsHookControl);

                    // The pointer reaches (5, 4) with the button already up: the block drops there.
                    Sheet.Hooked(g, 0x200, Sheet.Center(g, 5, 4));
                    // The drop also removes the hook: the top cell of the block lands at (5, 4),
                    // the one below it at (6, 4), and (2, 2) is cleared.
                    Assert.False(Ins.IsHookControl);
                    Assert.Null(Hook.Filter);
                    Assert.Equal("a", g.Cell(5, 4).Text);
                    Assert.Equal("b", g.Cell(6, 4).Text);
                    Assert.Equal("", g.Cell(2, 2).Text);

                    // One undo reverses the whole move.
                    g.undo_Click();
                    Assert.Equal("a", g.Cell(2, 2).Text);
                    Assert.Equal("b", g.Cell(3, 2).Text);
                    Assert.Equal("", g.Cell(5, 4).Text);
                }
                finally
                {
                    Ins.isRowLighten = false;
                }
            });
        }

        [Fact]
        public void DroppedTextIsPastedUnderThePointerAndCanBeUndone()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                // The drag arguments carry the point (0, 0), so the target cell is expected to
                // come from the cursor, which is placed over (2, 2) first.
                Cursor.Position = g.PointToScreen(Sheet.Center(g, 2, 2));
                DataObject data = new DataObject(DataFormats.StringFormat, "p\tq\r\nr\ts");
                DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Move);
                // OnDragDrop is protected, hence the reflection call. The text is a 2 × 2 block
                // separated by tabs and CRLF.
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, new object[] { e });

                Assert.Equal("p", g.Cell(2, 2).Text);
                Assert.Equal("q", g.Cell(2, 3).Text);
                Assert.Equal("s", g.Cell(3, 3).Text);

                // Undo empties the pasted block and puts the active cell back in row 2.
                g.undo_Click();
                Assert.Equal("", g.Cell(2, 2).Text);
                Assert.Equal("", g.Cell(3, 3).Text);
                Assert.Equal(2, g.ActiveCell.Row);
            });
        }

        [Fact]
        public void HighlightFromAHeaderRightClickLeavesTheSheetRepainting()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                // Row 0 is the header row, so the press lands on the header of column 2. After
                // AddBgColor the sheet must still repaint itself.
                Sheet.Send(g, 0x204, Sheet.Center(g, 0, 2));
                g.AddBgColor();
                Assert.True(g.AutoRedraw);
            });
        }

        [Fact]
        public void RangeDragArmsAgainAfterTheContextMenuCloses()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.SelectCells(2, 2, 3, 2);
                // A press inside the selection, then a context menu shown and closed, with a pump
                // so the close is handled.
                Sheet.Send(g, 0x204, Sheet.Center(g, 2, 2));
                g.ContextMenuStrip.Show(g, Sheet.Center(g, 2, 2));
                g.ContextMenuStrip.Close();
                Sheet.Pump(50);

                Rectangle b = g.Cell(2, 2).Bounds;
                // Hovering one pixel left of the block must give the hand cursor again, which
                // shows that a drag can start.
                Sheet.Send(g, 0x200, new Point(b.Left - 1, b.Top + b.Height / 2));
                Assert.Equal(Cursors.Hand, g.Cursor);
            });
        }

        [Fact]
        public void HandPanGivesTheMouseBackOnMiddleButtonUp()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                // Saved and restored in finally, since the mode is shared through Ins.
                MButtonEnum old = Ins.enumMButton;
                Ins.enumMButton = MButtonEnum.MouseHand;
                try
                {
                    // In MouseHand mode this press starts panning and installs the hook. The
                    // release then goes only to the filter, which must give the mouse back and
                    // clear Hook.Filter.
                    Sheet.Send(g, 0x207, Sheet.Center(g, 3, 3));
                    Assert.True(Ins.IsHookControl);
                    Sheet.Hooked(g, 0x208, Sheet.Center(g, 3, 3));
                    Assert.False(Ins.IsHookControl);
                    Assert.Null(Hook.Filter);
                }
                finally
                {
                    Ins.enumMButton = old;
                }
            });
        }

        [Fact]
        public void TotalsWithoutAnAmountColumnPostNothing()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                // With no Amount column, ResetAmountNum and the work the pump runs must throw
                // nothing and freeze no totals row.
                Exception ex = Xunit.Record.Exception(() => { g.ResetAmountNum(0); Sheet.Pump(100); });
                Assert.Null(ex);
                Assert.Equal(0, g.FrozenBottomRows);
            });
        }
    }

    [Collection("UI")]
    public class GridFaultTests
    {
        /// <summary>
        /// Sends a keyboard message straight to a control's window procedure: wParam carries the
        /// key or character code, and lParam 1 a repeat count of one.
        /// </summary>
        static void Key(Control c, int msg, int key)
        {
            Message m = Message.Create(c.Handle, msg, (IntPtr)key, (IntPtr)1);
            c.WindowTarget.OnMessage(ref m);
        }

        [Fact]
        public void CutAndDragAreOneUndoStepEachAndDeleteClearsTheBlock()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "a1";
                g.Cell(3, 2).Text = "b3";
                g.SelectCells(1, 1, 3, 2);
                // ctrl+x: the Ctrl key reaches the grid, then the menu's shortcut.
                g.grid_KeyDown(g, new KeyEventArgs(Keys.ControlKey | Keys.Control));
                Ins.fM.剪切ToolStripMenuItem.PerformClick();
                g.SelectCell(5, 5);
                // Exactly one undo step is expected for the cut, read after SelectCell(5, 5) has
                // moved away.
                Assert.Single(g.Undo);
                g.undo_Click();

                // Held a pixel right of its edge, the block follows the pointer to F7's first pixel.
                Rectangle b = g.Cell(2, 2).Bounds;
                // Rectangle.Right is the first pixel past (2, 2), so the grab point lies in (2,
                // 3). Dropping at (7, 6) moves the block 5 rows and 3 columns: a1 goes from (1, 1)
                // to (6, 4) and b3 from (3, 2) to (8, 5).
                Point edge = new Point(b.Right, b.Top + b.Height / 2);
                Sheet.Send(g, 0x200, edge);
                Sheet.Send(g, 0x201, edge);
                Sheet.Send(g, 0x200, edge);
                Sheet.Hooked(g, 0x200, new Point(g.Cell(7, 6).Bounds.Left, Sheet.Center(g, 7, 6).Y));
                Assert.Equal("a1", g.Cell(6, 4).Text);
                Assert.Equal("b3", g.Cell(8, 5).Text);
                // One undo puts the whole moved block back.
                g.undo_Click();
                Assert.Equal("a1", g.Cell(1, 1).Text);
                Assert.Equal("", g.Cell(6, 4).Text);

                // Delete goes through the key handling up to the main window's 清除内容.
                Message del = Message.Create(g.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero);
                // The Delete key-down goes through PreProcessMessage, the way the message loop
                // routes it.
                g.PreProcessMessage(ref del);
                Assert.Equal("", g.Cell(1, 1).Text);
                Assert.Equal("", g.Cell(3, 2).Text);
            });
        }

        [Fact]
        public void SuggestionListHidesWithoutAMatchAndOnEscape()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "apricot";
                g.Cell(2, 1).Text = "banana";
                g.RefreshKeywords(null);
                g.SelectCell(3, 1);
                g.ActiveCell.Text = "zz";
                // Neither word matches zz, so no list shows.
                Assert.False(g.box.Visible);
                g.ActiveCell.Text = "";

                // Character messages rather than setting Text, so the list opens from typed input,
                // and ba matches banana.
                Key(g, 0x102, 'b');
                Key(g, 0x102, 'a');
                Assert.True(g.box.Visible);
                foreach (Control c in g.Controls)
                    if (c is TextBox) Key(c, 0x100, (int)Keys.Escape);
                g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                Assert.False(g.box.Visible);
                Assert.Equal("", g.Cell(3, 1).Text);
            });
        }

        [Fact]
        public void DateTypedIntoTheStampedCellOfANewRowStands()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                Sheet.AddCol(g, 1, 1, "录入日期", DataTypeEnum.日期).enumHeader = DefinedHeaderEnum.RecordingDate;
                Sheet.AddCol(g, 2, 2, "金额", DataTypeEnum.数值);
                g.SelectCell(1, 1);
                foreach (char ch in "2023-11-05")
                    Key(g, 0x102, ch);
                Assert.Equal("2023-11-05", g.Cell(1, 1).Text);
            });
        }

        [Fact]
        public void TreeColumnsGetTheAncestorOfTheirOwnLevel()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                MyTreeView tree = new MyTreeView();
                tree.id = 1;
                tree.AddNode(null, "食品", 0);
                tree.AddNode("食品", "水果", 1);
                tree.AddNode("水果", "苹果", 2);
                g.treeViews.Add(tree);
                // Levels 0, 1 and 2 in one tree. Columns 5 and 7 show levels 0 and 2, with no
                // column for level 1 yet.
                Col top = Sheet.AddCol(g, 1, 5, "大类", DataTypeEnum.字符串);
                top.TreeId = 1;
                Col leaf = Sheet.AddCol(g, 3, 7, "小类", DataTypeEnum.字符串);
                leaf.TreeId = 1;
                leaf.TreeLevel = 2;
                // No column of level 1: typed, and as the designer fills a range.
                Sheet.Type(g, 1, 7, "苹果");
                g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                g.Cell(2, 7).Text = "苹果";
                // Row 2 is filled the way the designer fills a range: the text is set directly,
                // then AutoCompleteNode runs over rows 2 to 2.
                g.AutoCompleteNode("苹果", new RowRange(2, 2), leaf, g.treeViews);
                // A level-1 column the user already filled is kept.
                Sheet.AddCol(g, 2, 6, "中类", DataTypeEnum.字符串).TreeId = 1;
                g.cols.GetColByNum(6).TreeLevel = 1;
                g.Cell(3, 6).Text = "水果";
                Sheet.Type(g, 3, 7, "苹果");
                g.grid_KeyDown(g, new KeyEventArgs(Keys.Return));
                // Every row gets its level-0 ancestor 食品 in column 5, not the level-1 水果, and
                // nothing is written to column 0.
                for (int r = 1; r <= 3; r++)
                {
                    Assert.Equal("食品", g.Cell(r, 5).Text);
                    Assert.Equal("", g.Cell(r, 0).Text);
                }
                Assert.Equal("水果", g.Cell(3, 6).Text);
            });
        }

        [Fact]
        public void SearchHeaderTypesEachNewColumnFromItsOwnFirstValue()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Cell(1, 1).Text = "名称";
                g.Cell(1, 2).Text = "数量";
                g.Cell(2, 2).Text = "5";
                g.Cell(3, 1).Text = "x";
                g.SelectCells(1, 1, 3, 2);
                // 名称 is empty in row 2, so its first value is x in row 3 and it becomes 字符串, while
                // 数量 becomes 数值 from 5. One column's type must not come from another column's
                // value.
                g.SearchHeader();
                Assert.Equal(DataTypeEnum.字符串, g.GetColByName("名称").DataType);
                Assert.Equal(DataTypeEnum.数值, g.GetColByName("数量").DataType);
            });
        }

        [Fact]
        public void CutOfNoTextInTheCellEditorLeavesUndoOff()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.SelectCell(1, 1);
                Message down = Message.Create(g.Handle, 0x100, (IntPtr)Keys.A, IntPtr.Zero);
                // The A key-down opens the editor and the character message types a into it. Cut
                // then runs with no text selected in the editor.
                g.PreProcessMessage(ref down);
                Key(g, 0x102, 'a');
                Assert.True(g.IsFocusedCell);
                g.Cut();
                Assert.Empty(g.Undo);
                Assert.False(Ins.fM.toolStripSplitButton_undo.Enabled);
                Assert.Equal("a", g.ActiveCell.Text);
            });
        }

        [Fact]
        public void PreviousPageAfterLastPageMovesUpAPage()
        {
            Ui.RunSta(() =>
            {
                MyGrid g = Sheet.New();
                g.Rows = 100;
                // With 100 rows, the last-page item scrolls so that row 99 is the bottom row.
                Ins.fM.末页ToolStripMenuItem.PerformClick();
                int top = g.TopRow;
                Assert.Equal(g.Rows - 1, g.BottomRow);
                Ins.fM.上一页ToolStripMenuItem.PerformClick();
                // Up by one page: the old top row is still in view, at the bottom.
                Assert.True(g.TopRow < top && g.BottomRow >= top);
            });
        }
    }
}

/*
 * Runs Program.Main through reflection on its own STA thread and does every check from the first
 * Application.Idle, once the main window and its first document are up. The checks close the main
 * window at the end, which ends Main's message loop, so the test can then rethrow what the handler
 * caught. The same thread also drives a FlatTabControl directly, to check how inserting and
 * removing tabs moves the selection, the selected marks and the tab positions. StartRuleTests
 * checks document ids and temporary file names with no window at all.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// Start-up: the main window as Program.Main runs it, and the sheet-tab bookkeeping it rests on.
    /// </summary>
    [Collection("UI")]
    public class StartTests
    {
        [Fact]
        public void ProgramMainOpensNewDocumentWithThreeSheetsAndTheTabMenuInsertsASheet()
        {
            Ui.RunSta(() =>
            {
                // Ins is static and shared with every test, so whatever a test before this one
                // left in it is cleared before Main starts.
                Ins.docs.Clear();
                Ins.doc = null;
                Ins.enumExitCode = ExitCodeEnum.NoError;
                // A failed assertion inside the Idle handler is caught and kept here, then
                // rethrown after Main returns, so it reaches xUnit on this test's thread.
                Exception failure = null;
                bool idled = false;
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    // Idle is raised each time the message queue empties, so the handler detaches
                    // itself first and runs only once.
                    Application.Idle -= idle;
                    // If Main returns without ever going idle, this stays false and the assertion
                    // after Main fails.
                    idled = true;
                    frmMain main = Ins.fM;
                    try
                    {
                        Assert.NotNull(main);
                        Assert.True(main.IsMdiContainer);
                        Document doc = Assert.Single(Ins.docs);
                        Assert.Same(doc, Ins.doc);
                        Assert.Same(main, doc.fGrid.MdiParent);
                        Assert.Equal(3, doc.TabControl.TabPages.Count);
                        string names = "";
                        foreach (TabPageGrid tab in doc.TabControl.TabPages)
                        {
                            Assert.NotNull(tab.Grid);
                            Assert.Same(tab, tab.Grid.Parent);
                            names += tab.Text + " ";
                        }
                        Assert.Equal("Sheet1 Sheet2 Sheet3 ", names);
                        Assert.Same(doc.TabControl.TabPages[0].Grid, Ins.SelectedGrid);
                        Assert.True(main.保存ToolStripMenuItem.Enabled);

                        // The sheet goes in before the selected one and becomes the selected sheet.
                        main.插入工作表ToolStripMenuItem.PerformClick();
                        // Three sheets with index 0 selected: the new sheet takes index 0 and the
                        // name Sheet4, and Sheet1 to Sheet3 move to indexes 1 to 3.
                        Assert.Equal(4, doc.TabControl.TabPages.Count);
                        Assert.Equal(0, doc.TabControl.SelectedIndex);
                        Assert.Equal("Sheet4", doc.TabControl.SelectedTab.Text);
                        Assert.Same(doc.TabControl.TabPages[0].Grid, Ins.SelectedGrid);

                        // Several steps undone from the undo drop-down, then redone from the redo
                        // drop-down, whose items were in the undo list before.
                        MyGrid g = Ins.SelectedGrid;
                        // Two inputs, in (1,1) and (1,2), each started with a key press through
                        // grid_KeyDown and then given its text.
                        foreach (int col in new[] { 1, 2 })
                        {
                            g.SelectCell(1, col);
                            g.grid_KeyDown(g, new KeyEventArgs(Keys.A));
                            g.ActiveCell.Text = "v" + col;
                        }
                        g.SelectCell(2, 1);
                        main.toolStripSplitButton_undo.ShowDropDown();
                        main.toolStripSplitButton_undo.HideDropDown();
                        // Clicking the second drop-down item undoes both inputs, so the two cells
                        // read empty together.
                        main.toolStripSplitButton_undo.DropDownItems[1].PerformClick();
                        Assert.Equal("", g.Cell(1, 1).Text + g.Cell(1, 2).Text);
                        main.toolStripSplitButton_redo.ShowDropDown();
                        // The item is taken while the redo drop-down is open, and it must belong
                        // to that drop-down and not to the undo list its entries came from.
                        ToolStripItem redoTwo = main.toolStripSplitButton_redo.DropDownItems[1];
                        Assert.Same(main.toolStripSplitButton_redo.DropDown, redoTwo.GetCurrentParent());
                        main.toolStripSplitButton_redo.HideDropDown();
                        redoTwo.PerformClick();
                        Assert.Equal("v1v2", g.Cell(1, 1).Text + g.Cell(1, 2).Text);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        // Nothing to save: close without the save prompt.
                        foreach (Document d in Ins.docs)
                        {
                            // Document and sheet counts are set equal to their saved counts, so
                            // closing finds nothing unsaved and no prompt blocks the loop.
                            d.OpCountSaved = d.OpCount;
                            foreach (TabPageGrid tab in d.TabControl.TabPages)
                                tab.Grid.opCountSaved = tab.Grid.opCount;
                        }
                        // main is null when Main never set Ins.fM; then nothing here closes the
                        // window.
                        if (main != null)
                            main.Close();
                    }
                };
                // The handler is attached before Main runs, so it is already in place when Main's
                // loop first goes idle.
                Application.Idle += idle;
                // Program is found by its name in the frmMain assembly, and both binding flags are
                // given so Main is found whether it is public or not.
                MethodInfo programMain = typeof(frmMain).Assembly.GetType("ExcelPlus.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                try
                {
                    // Invoke returns only after Main's message loop ends; an exception thrown
                    // inside Main comes back wrapped in a TargetInvocationException.
                    programMain.Invoke(null, new object[] { new string[0] });
                }
                finally
                {
                    // Closing the window ends the grids' scan threads; give them time to see it.
                    Thread.Sleep(600);
                    // Main and its closing may change the exit code, so it is set back to NoError
                    // for the tests that follow.
                    Ins.enumExitCode = ExitCodeEnum.NoError;
                }
                // Capture keeps the stack trace from inside the handler.
                if (failure != null)
                    ExceptionDispatchInfo.Capture(failure).Throw();
                Assert.True(idled, "the main window never ran");
                // Closing the main window closed the document window, which left Ins.docs.
                Assert.Empty(Ins.docs);
            });
        }

        /// <summary>
        /// Lists the captions in order, marks the one whose ItemState is the selected state with *,
        /// and ends with SelectedIndex, for example "A D* B C 1".
        /// </summary>
        private static string Tabs(FlatTabControl tabs)
        {
            string s = "";
            foreach (TabPage tab in tabs.TabPages)
                s += tab.Text + (tab.ItemState == FlatTabControl.ItemSelectedState ? "* " : " ");
            return s + tabs.SelectedIndex;
        }

        [Fact]
        public void InsertAndRemoveTabKeepSelectionStatesAndLayoutInStep()
        {
            Ui.RunSta(() =>
            {
                using (Form form = new Form())
                {
                    FlatTabControl tabs = new FlatTabControl();
                    tabs.Dock = DockStyle.Fill;
                    form.Controls.Add(tabs);
                    form.Show();
                    int changed = 0;
                    tabs.SelectedIndexChanged += (s, e) => changed++;
                    foreach (string name in new[] { "A", "B", "C" })
                        tabs.AddTabPage(new TabPage(tabs, name));
                    int firstX = tabs.TabPages[0].X;

                    TabPage d = new TabPage(tabs, "D");
                    // Inserting at index 1 selects D and raises the event once, and D is laid out
                    // between A and B, edge to edge.
                    tabs.InsertTabPage(1, d);
                    Assert.Equal("A D* B C 1", Tabs(tabs));
                    Assert.Same(d, tabs.SelectedTab);
                    Assert.Equal(1, changed);
                    Assert.Equal(tabs.TabPages[0].RightX, d.X);
                    Assert.Equal(d.RightX, tabs.TabPages[2].X);

                    // A tab before the selection goes: the same tab stays selected.
                    Assert.True(tabs.RemoveTabPage(0));
                    Assert.Equal("D* B C 0", Tabs(tabs));
                    Assert.Equal(1, changed);
                    Assert.Equal(firstX, d.X);

                    // The selected tab goes: the one taking its place is selected.
                    Assert.True(tabs.RemoveTabPage(0));
                    Assert.Equal("B* C 0", Tabs(tabs));
                    Assert.Equal(2, changed);
                    Assert.True(d.IsDisposed);

                    // The selected last tab goes: the new last tab is selected.
                    tabs.InsertTabPage(2, new TabPage(tabs, "E"));
                    Assert.True(tabs.RemoveTabPage(2));
                    Assert.Equal("B C* 1", Tabs(tabs));
                }
            });
        }

        [Fact]
        public void LastTabIsNotRemoved()
        {
            Ui.RunSta(() =>
            {
                using (Form form = new Form())
                {
                    FlatTabControl tabs = new FlatTabControl();
                    form.Controls.Add(tabs);
                    form.Show();
                    TabPage only = new TabPage(tabs, "A");
                    tabs.AddTabPage(only);

                    // RemoveTabPage returns false for the only tab, and leaves that tab in place,
                    // selected and not disposed.
                    Assert.False(tabs.RemoveTabPage(0));
                    Assert.Equal(1, tabs.TabPages.Count);
                    Assert.Same(only, tabs.SelectedTab);
                    Assert.False(only.IsDisposed);
                }
            });
        }
    }

    /// <summary>
    /// Rules of the document list and the temporary copies that need no window (Ins holds
    /// WinForms objects, hence the UI collection).
    /// </summary>
    [Collection("UI")]
    public class StartRuleTests
    {
        [Fact]
        public void GetCreateIdGivesAnIdNoOpenDocumentHas()
        {
            Documents docs = new Documents();
            // An empty list gives 1. With ids 1 and 3 left after id 2 is removed it gives 4, so
            // the freed 2 is not handed out again.
            Assert.Equal(1, docs.GetCreateId);
            Document a = new Document("a.xss") { Id = 1 };
            Document b = new Document("b.xss") { Id = 2 };
            Document c = new Document("c.xss") { Id = 3 };
            docs.AddRange(new[] { a, b, c });
            docs.Remove(b);
            Assert.Equal(4, docs.GetCreateId);
        }

        [Fact]
        public void FileToTemporaryGivesAFlatNameThatKeepsPathsApart()
        {
            // The two paths differ only in one folder, so folder names must stay part of the flat
            // name for the results to differ.
            string one = Ins.FileToTemporary(@"C:\帐本\2023\支出.xss");
            string two = Ins.FileToTemporary(@"C:\帐本\2024\支出.xss");
            Assert.Equal(-1, one.IndexOfAny(new[] { '\\', '/', ':' }));
            Assert.NotEqual(one, two);
        }
    }
}

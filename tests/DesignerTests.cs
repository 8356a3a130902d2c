/*
 * Drives the table designer and the budget window through their own event handlers, found by name
 * with reflection, and checks what lands in the document, its sheet and the designer's status
 * label. DesignerSession must set Ins.doc before it builds frmDesigner, since the form reads the
 * document while it is built and loaded. Each Call passes a null sender and EventArgs.Empty, and
 * Field<T> reads private controls by field name. Answer runs beside a session and clicks the
 * message boxes a handler opens, so a modal box does not stall the test. Every test class is in
 * the xUnit collection "UI", so none of its tests run in parallel with another test of that
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// The table designer opened on a document as the main window's 表设计器 command does: the document is
    /// Ins.doc and the designer reads it in its constructor and Load.
    /// </summary>
    internal sealed class DesignerSession : IDisposable
    {
        /// <summary>
        /// Only instance members, public or private, are matched, so Call and Field cannot reach
        /// static handlers or fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// The ThreadException handler is added once per process; adding it in every session would
        /// stack one handler per test.
        /// </summary>
        static bool hooked;
        /// <summary>
        /// Static, so it holds the last UI-thread exception of any form; the constructor clears it
        /// and Dispose asserts it is still null.
        /// </summary>
        static Exception uiError;
        internal readonly Document doc;
        internal readonly frmDesigner form;

        /// <summary>A new document from the main window, which is started once.</summary>
        internal static Document NewDocument()
        {
            if (!hooked)
            {
                hooked = true;
                Application.ThreadException += (s, e) => uiError = e.Exception;
            }
            // A new frmMain is made only when Ins.fM is null or disposed, so later sessions in a
            // run reuse it.
            if (Ins.fM == null || Ins.fM.IsDisposed)
                new frmMain(new string[0]).Show();
            return Ins.fM.NewDocument();
        }

        internal DesignerSession(Document existing = null)
        {
            // Passing an existing document lets a second session reopen a document that a first
            // session already saved trees or columns into.
            doc = existing ?? NewDocument();
            // Cleared before the form is built, so an exception thrown by the constructor or Load
            // is caught, but one left over from a previous test is not.
            uiError = null;
            // Building the form before this assignment would have it read whatever document the
            // previous test left in Ins.doc.
            Ins.doc = doc;
            form = new frmDesigner(Ins.fM);
            form.Show();
        }

        internal GridBase Header { get { return form.gridBase_Header; } }
        internal MyTreeView Tree { get { return form.selectedTree; } }
        internal string Label { get { return form.label_Common.Text; } }

        /// <summary>Fills a header row from column 1: name, type, number, attribute, tree, level, digits, formula.</summary>
        internal void Row(int row, params string[] cells)
        {
            // Cell i of the arguments goes to column i + 1, and columns past the last argument are
            // left as they were. Row(3, "") therefore clears only the name, which the save takes
            // as deleting that column, while Row(2, "金额", "数值", "2") fills columns 1 to 3.
            for (int i = 0; i < cells.Length; i++)
                Header.Cell(row, i + 1).Text = cells[i];
        }

        /// <summary>
        /// A one-cell range, so handlers that act on the selection act on just this cell.
        /// </summary>
        internal void Select(int row, int col) { Header.Range(row, col, row, col).SelectCells(); }

        internal void Call(string handler) { Call(form, handler); }

        internal static void Call(Form f, string handler)
        {
            // An unknown handler name makes GetMethod return null and the call throw
            // NullReferenceException. A handler that reads its sender gets null.
            f.GetType().GetMethod(handler, Any).Invoke(f, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// GetField on the runtime type does not return private fields declared in a base class,
        /// and a field of another type throws InvalidCastException.
        /// </summary>
        internal static T Field<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

        internal void TreePage()
        {
            // Page 1 holds the tree editor. DoEvents lets the page switch be processed before the
            // next handler runs.
            Field<TabControl>(form, "tabControl1").SelectedIndex = 1;
            Application.DoEvents();
        }

        /// <summary>Adds a node with 添加节点 (or 添加子节点) and names it with 确定, as a user does.</summary>
        internal TreeNode AddNode(string text, bool child = false)
        {
            // The child menu adds under the selected node. AddNode leaves the node it named
            // selected, so AddNode("支出") then AddNode("房租", true) puts 房租 under 支出.
            Call(child ? "添加子项ToolStripMenuItem_Click" : "btn_addNode_Click");
            Field<TextBox>(form, "txt_nodeText").Text = text;
            Call("btn_saveMyTreeViewChange_Click");
            // Returns whichever node is selected after 确定, taken to be the node just added.
            return Tree.SelectedNode;
        }

        /// <summary>
        /// Pre-order search, so the first node with that text wins. First throws
        /// InvalidOperationException when no node matches.
        /// </summary>
        internal TreeNode Node(string text) { return All(Tree.Nodes).First(n => n.Text == text); }

        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>Drops a node on a target of the visible tree through the tree's DragDrop event.</summary>
        internal void Drop(TreeNode node, TreeNode target)
        {
            // Expanding and letting layout run gives the target real Bounds; a node under a
            // collapsed parent has no usable bounds, and the drop point would miss it.
            Tree.ExpandAll();
            Application.DoEvents();
            Rectangle b = target.Bounds;
            // DragEventArgs carries screen coordinates, so the centre of the target's bounds is
            // converted from tree coordinates.
            Point p = Tree.PointToScreen(new Point(b.Left + b.Width / 2, b.Top + b.Height / 2));
            DragEventArgs e = new DragEventArgs(new DataObject(node), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move);
            // OnDragDrop is protected; invoking it raises the tree's DragDrop handlers as if a
            // drag had ended at p, with no mouse input.
            typeof(Control).GetMethod("OnDragDrop", Any).Invoke(Tree, new object[] { e });
        }

        public void Dispose()
        {
            // A test may already have closed the form itself, as the first test does before it
            // checks opCount.
            if (!form.IsDisposed)
                form.Close();
            // Checked after closing, so an exception thrown while the form closes also fails the
            // test.
            Assert.Null(uiError);
        }
    }

    /// <summary>
    /// Answers every message box shown while it lives (Mono shows them as modal forms) and counts them.
    /// </summary>
    internal sealed class Answer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread through the message loop, so it still fires
        /// while a modal box runs its own loop.
        /// </summary>
        readonly Timer timer = new Timer();
        readonly List<Form> answered = new List<Form>();
        internal int Count { get { return answered.Count; } }

        internal Answer(DialogResult result)
        {
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // The open forms are copied first, so a form that opens or closes during the loop
                // does not change the collection being enumerated.
                foreach (Form box in new ArrayList(Application.OpenForms))
                {
                    // The answered list keeps a box that has not yet closed from being counted
                    // again on the next tick.
                    if (box.Modal && box.GetType().FullName.Contains("MessageBox") && !answered.Contains(box))
                    {
                        answered.Add(box);
                        // Setting DialogResult on a modal form ends its ShowDialog with that
                        // result.
                        box.DialogResult = result;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Boxes shown after Dispose are no longer answered and would block the test.
        /// </summary>
        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    [Collection("UI")]
    public class DesignerTests
    {
        [Fact]
        public void HeaderPage_SaveWritesColumnsIntoTheSheet_AndCountsAsChange()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    MyGrid grid = s.doc.SelectedGrid;
                    // Baseline for the check at the end: the two saves below must add exactly two
                    // changes.
                    int opCount = grid.opCount;
                    // Columns per row: name, type, column number, attribute, tree, level, digits,
                    // formula. Rows 3 and 4 put levels 1 and 2 of tree 收支 on sheet columns 3 and
                    // 4.
                    s.Row(1, "日期", "日期", "1", "录入日期");
                    s.Row(2, "金额", "数值", "2", "金额", "", "", "2");
                    s.Row(3, "类别", "字符串", "3", "", "收支", "1");
                    s.Row(4, "子类", "字符串", "4", "", "收支", "2");
                    s.Call("btn_saveHeaderChange_Click");

                    Assert.Equal("设置已经保存", s.Label);
                    Assert.Equal(4, s.doc.cols.Count);
                    Assert.Equal("录入日期", s.doc.GetDefinedHeader(s.doc.cols.GetColByNum(1).enumHeader));
                    Col amount = s.doc.cols.GetColByNum(2);
                    Assert.Equal(DataTypeEnum.数值, amount.DataType);
                    Assert.Equal(2, amount.DecimalDigits);
                    // Row 0 of the sheet holds the captions, at the column's number.
                    Assert.Equal("金额", grid.Cell(0, 2).Text);
                    int treeId = s.doc.treeViews.ExistsElement("收支");
                    Assert.True(treeId > 0);
                    // The save creates tree 收支, and the level-2 column is tied to the same tree
                    // id.
                    Assert.Equal(treeId, s.doc.cols.GetColByNum(4).TreeId);
                    Assert.Equal(1, s.doc.cols.GetColByNum(4).TreeLevel);

                    // rename and renumber 金额, delete 类别 by clearing its name
                    s.Row(2, "支出", "数值", "5");
                    s.Row(3, "");
                    s.Call("btn_saveHeaderChange_Click");

                    // 金额 keeps its Id under number 5. Its caption moves from sheet column 2 to 5,
                    // and the captions at 2 and 3 are cleared.
                    Assert.Equal(3, s.doc.cols.Count);
                    Assert.Equal(amount.Id, s.doc.cols.GetColByNum(5).Id);
                    Assert.Equal("支出", grid.Cell(0, 5).Text);
                    Assert.True(string.IsNullOrEmpty(grid.Cell(0, 2).Text));
                    Assert.True(string.IsNullOrEmpty(grid.Cell(0, 3).Text));
                    // Closed before the count check, so closing the form adds no change of its
                    // own.
                    s.form.Close();
                    Assert.Equal(opCount + 2, grid.opCount);
                }
            });
        }

        [Fact]
        public void HeaderPage_CutCopyPasteClearAndInsertRow()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    s.Row(1, "金额", "数值", "2");
                    s.Call("btn_saveHeaderChange_Click");
                    int id = s.doc.cols[0].Id;

                    // Copies name, type and number of row 1. Pasting at (3,1) fills three cells to
                    // the right.
                    s.Header.Range(1, 1, 1, 3).SelectCells();
                    s.Call("复制CToolStripMenuItem_Click");
                    s.Select(3, 1);
                    s.Call("粘贴VToolStripMenuItem_Click");
                    Assert.Equal(new[] { "金额", "数值", "2" }, new[] { 1, 2, 3 }.Select(c => s.Header.Cell(3, c).Text));

                    s.Header.Range(3, 1, 3, 3).SelectCells();
                    s.Call("剪切TToolStripMenuItem_Click");
                    Assert.Equal("", s.Header.Cell(3, 1).Text);
                    // Cut puts the cells' text on the clipboard; only its start is checked.
                    Assert.StartsWith("金额", Clipboard.GetText());

                    s.Row(4, "备注");
                    s.Select(4, 1);
                    s.Call("清除内容ToolStripMenuItem_Click");
                    Assert.Equal("", s.Header.Cell(4, 1).Text);

                    // an inserted row moves the column down; the save still finds it as the same column
                    s.Select(1, 1);
                    // Inserting at row 1 shifts every row down one, so 金额 is now on row 2.
                    s.Call("插入行ToolStripMenuItem_Click");
                    Assert.Equal("金额", s.Header.Cell(2, 1).Text);
                    s.Row(2, "收入");
                    s.Call("btn_saveHeaderChange_Click");
                    Assert.Single(s.doc.cols);
                    // Renamed on a moved row, the column is still matched to its old Id, so no
                    // second column is made.
                    Assert.Equal(id, s.doc.cols[0].Id);
                    Assert.Equal("收入", s.doc.cols[0].Text);
                }
            });
        }

        [Fact]
        public void TreePage_EditNodes_SaveThemToTheDocument_RevertAndDeleteTree()
        {
            Ui.RunSta(() =>
            {
                Document doc;
                using (DesignerSession s = new DesignerSession())
                {
                    doc = s.doc;
                    // A column on tree 收支 at level 1 makes the save create the tree, so the tree
                    // page has one to edit.
                    s.Row(1, "类别", "字符串", "2", "", "收支", "1");
                    s.Call("btn_saveHeaderChange_Click");
                    s.TreePage();
                    s.AddNode("收入");
                    s.AddNode("支出");
                    s.AddNode("房租", true);
                    Assert.Equal("支出", s.Node("房租").Parent.Text);

                    s.Tree.SelectedNode = s.Node("支出");
                    // 支出 moves above 收入 among the top-level nodes.
                    s.Call("btn_upNode_Click");
                    Assert.Equal(new[] { "支出", "收入" }, s.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    s.Call("全部展开ToolStripMenuItem_Click");
                    Assert.True(s.Node("支出").IsExpanded);
                    s.Call("全部折叠ToolStripMenuItem_Click");
                    Assert.False(s.Node("支出").IsExpanded);

                    s.Tree.SelectedNode = s.Node("收入");
                    s.Call("btn_deleteNode_Click");
                    // The tree is written to doc.treeViews only here; before this, node edits live
                    // only in the form.
                    s.Call("btn_saveMyTreeView_Click");

                    MyTreeView saved = doc.treeViews.GetElementById(doc.treeViews.ExistsElement("收支"));
                    Assert.Single(saved.Nodes);
                    Assert.Equal("支出", saved.Nodes[0].Text);
                    Assert.Equal("房租", saved.Nodes[0].Nodes[0].Text);
                }
                // A fresh designer on the same document reloads the saved tree, which the cancel
                // below restores.
                using (DesignerSession s = new DesignerSession(doc))
                {
                    s.TreePage();
                    s.Tree.SelectedNode = s.Node("支出");
                    s.Call("btn_deleteNode_Click");
                    Assert.Empty(s.Tree.Nodes);
                    s.Call("btn_cancelMyTreeView_Click");
                    Assert.Equal("房租", s.Node("支出").Nodes[0].Text);

                    using (Answer yes = new Answer(DialogResult.Yes))
                    {
                        // Deleting the tree asks once for confirmation; it is removed from the
                        // document only by the later save, after which ExistsElement gives -1.
                        s.Call("btn_deleteMyTreeView1_Click");
                        Assert.Equal(1, yes.Count);
                    }
                    s.Call("btn_saveMyTreeView_Click");
                    Assert.Equal(-1, doc.treeViews.ExistsElement("收支"));
                }
            });
        }

        [Fact]
        public void FormulaEditorAndNodeSearch_OpenFromTheirMenus_AndDoTheirJob()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    s.Row(1, "金额", "数值", "2");
                    s.Row(2, "数量", "数值", "3");
                    s.Row(3, "合计", "数值", "4");
                    s.Row(4, "类别", "字符串", "5", "", "收支", "1");
                    s.Call("btn_saveHeaderChange_Click");

                    s.Select(3, 1);
                    s.Call("公式编辑器FToolStripMenuItem_Click");
                    // Last is the editor just opened, in case an earlier one is still open.
                    frmFormula editor = Application.OpenForms.OfType<frmFormula>().Last();
                    DesignerSession.Field<TextBox>(editor, "txt_formula").Text = "\"金额\"*\"数量\"";
                    DesignerSession.Call(editor, "btn_ok_Click");
                    Assert.True(editor.IsDisposed);
                    // OK writes the formula into column 8 of the row selected when the editor
                    // opened (row 3, 合计).
                    Assert.Equal("\"金额\"*\"数量\"", s.Header.Cell(3, 8).Text);
                    s.Call("btn_saveHeaderChange_Click");
                    Col total = s.doc.cols.GetColByNum(4);
                    Assert.True(total.FormulaId > 0);
                    // The saved formula is stored by id, and TransformToUser turns it back into
                    // the column names typed.
                    Assert.Equal("\"金额\"*\"数量\"", s.doc.SelectedGrid.TransformToUser(total.FormulaId));

                    s.TreePage();
                    s.AddNode("收入");
                    s.AddNode("支出");
                    s.Tree.SelectedNode = s.Node("收入");
                    s.Call("查找ToolStripMenuItem_Click");
                    frmSearchNode search = Application.OpenForms.OfType<frmSearchNode>().Last();
                    // A part of the text is enough: 支 finds 支出. A failed search below leaves the
                    // selection where it was.
                    DesignerSession.Field<TextBox>(search, "txt_text").Text = "支";
                    DesignerSession.Call(search, "btn_search_Click");
                    Assert.Equal("支出", s.Tree.SelectedNode.Text);
                    Assert.Contains("找到节点", s.Label);
                    DesignerSession.Field<TextBox>(search, "txt_text").Text = "工资";
                    DesignerSession.Call(search, "btn_search_Click");
                    Assert.Equal("支出", s.Tree.SelectedNode.Text);
                    Assert.Contains("没有找到", s.Label);
                }
            });
        }
    }

    [Collection("UI")]
    public class DesignerFaultTests
    {
        [Fact]
        public void FirstSave_TakesAFormulaOnANewNumericColumnAndAnEntryDateWithoutType_TreeSaveReloadsCleanRows()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    // A 录入日期 attribute with no type is saved as a date column.
                    s.Row(1, "Date", "", "1", "录入日期");
                    s.Row(2, "Gone", "字符串", "2", "", "T", "1");
                    s.Row(3, "Amount", "数值", "3");
                    s.Row(4, "Total", "数值", "4", "", "", "", "", "\"Amount\"*2");
                    s.Call("btn_saveHeaderChange_Click");
                    Assert.Equal("设置已经保存", s.Label);
                    Assert.Equal(DataTypeEnum.日期, s.doc.cols.GetColByNum(1).DataType);
                    Assert.True(s.doc.cols.GetColByNum(4).FormulaId > 0);

                    // Clearing 2's name deletes column Gone; the tree save then reloads the grid
                    // without gaps, so Amount moves up to row 2, its tree cell is empty, and row 4
                    // and its formula cell are empty.
                    s.Header.Cell(2, 1).Text = "";
                    s.Call("btn_saveHeaderChange_Click");
                    s.TreePage();
                    s.Call("btn_saveMyTreeView_Click");
                    Assert.Equal("Amount", s.Header.Cell(2, 1).Text);
                    Assert.Equal("", s.Header.Cell(2, 5).Text);
                    Assert.Equal("", s.Header.Cell(4, 1).Text);
                    Assert.Equal("", s.Header.Cell(4, 8).Text);
                }
            });
        }

        [Fact]
        public void HeaderSave_ListsEveryValidationError_AndChangesNoColumn()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    // Rows 1 and 7 are valid; each other row has one fault, reported as
                    // row,column. Row 8 repeats tree T at level 1, already taken by row 7.
                    s.Row(1, "A", "数值", "2");
                    s.Row(2, "A", "数值", "3");
                    s.Row(3, "B", "数值", "0");
                    s.Row(4, "C", "", "4");
                    s.Row(5, "D", "字符串", "5", "", "T", "0");
                    s.Row(6, "E", "数值", "6", "", "", "", "16");
                    s.Row(7, "F", "字符串", "7", "", "T", "1");
                    s.Row(8, "G", "字符串", "8", "", "T", "1");
                    s.Call("btn_saveHeaderChange_Click");

                    ListView list = DesignerSession.Field<ListView>(s.form, "lsv_error");
                    List<string> errors = list.Items.Cast<ListViewItem>()
                        .Select(i => i.SubItems[1].Text + "@" + i.SubItems[2].Text + "," + i.SubItems[3].Text).ToList();
                    // Six errors and six Contains checks pin the list exactly.
                    Assert.Equal(6, errors.Count);
                    Assert.Contains("表头名称重复@2,1", errors);
                    Assert.Contains("列号小于1@3,3", errors);
                    Assert.Contains("缺少数据类型@4,2", errors);
                    Assert.Contains("节点层次超出范围[1-255]@5,5", errors);
                    Assert.Contains("小数位数超出范围[0-15]@6,7", errors);
                    Assert.Contains("节点层次重复@8,6", errors);
                    Assert.StartsWith("6 个错误", s.Label);
                    // Any error blocks the whole save, so not even the valid rows become columns.
                    Assert.Empty(s.doc.cols);
                }
            });
        }

        [Fact]
        public void Revert_RestoresColumnsAndTheSheetsColumnCount()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    int cols = s.doc.SelectedGrid.Cols;
                    s.Row(1, "备注", "字符串", "30");
                    s.Call("btn_saveHeaderChange_Click");
                    // Column number 30 widens the sheet, and revert has to shrink it back.
                    Assert.True(s.doc.SelectedGrid.Cols > 30);

                    s.Call("btn_cancelHeader_Click");
                    Assert.Empty(s.doc.cols);
                    Assert.Equal("", s.Header.Cell(1, 1).Text);
                    Assert.Equal(cols, s.doc.SelectedGrid.Cols);
                }
            });
        }

        [Fact]
        public void HeaderGrid_Shows36Columns_AndSavesTheLastOne()
        {
            Ui.RunSta(() =>
            {
                // a sheet that already holds 36 columns, as read from a file
                Document doc = DesignerSession.NewDocument();
                doc.SelectedGrid.Cols = 38;
                for (int i = 1; i <= 36; i++)
                    doc.cols.Add(new Col { Id = i, Num = i, Text = "列" + i, DataType = DataTypeEnum.数值 });
                using (DesignerSession s = new DesignerSession(doc))
                {
                    // The header grid needs a row for each of the 36 columns, plus at least one
                    // spare.
                    Assert.True(s.Header.Rows > 37);
                    Assert.Equal("列36", s.Header.Cell(36, 1).Text);
                    s.Row(36, "末列");
                    s.Call("btn_saveHeaderChange_Click");
                    Assert.Equal("末列", doc.cols.GetElementById(36).Text);
                }
            });
        }

        [Fact]
        public void FormulaEditor_SavesOnce_WhenOpenedBeforeSaving_AndRejectsABadFormula()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    MyGrid grid = s.doc.SelectedGrid;
                    int opCount = grid.opCount;
                    s.Row(1, "金额", "数值", "2");
                    s.Select(1, 1);
                    // Opening the editor on an unsaved row shows one message box and saves the
                    // header first; the single column below confirms that save.
                    using (Answer ok = new Answer(DialogResult.OK))
                    {
                        s.Call("公式编辑器FToolStripMenuItem_Click");
                        Assert.Equal(1, ok.Count);
                    }
                    Assert.Single(s.doc.cols);
                    frmFormula editor = Application.OpenForms.OfType<frmFormula>().Last();
                    DesignerSession.Field<TextBox>(editor, "txt_formula").Text = "\"不存在\"+1";
                    // A formula naming an unknown column leaves the editor open with 公式错误 and
                    // writes nothing into the formula cell.
                    DesignerSession.Call(editor, "btn_ok_Click");
                    Assert.Equal("公式错误", DesignerSession.Field<Label>(editor, "lbl_state").Text);
                    Assert.False(editor.IsDisposed);
                    Assert.Equal("", s.Header.Cell(1, 8).Text);

                    s.form.Close();
                    // Only the save made on opening the editor counts as a change.
                    Assert.Equal(opCount + 1, grid.opCount);
                }
            });
        }

        [Fact]
        public void DragDrop_AfterTreeSave_MovesOnceAndAppliesToCells_ButNotOntoADescendant()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    s.Row(1, "类别", "字符串", "2", "", "收支", "1");
                    s.Row(2, "子类", "字符串", "3", "", "收支", "2");
                    s.Call("btn_saveHeaderChange_Click");
                    MyGrid grid = s.doc.SelectedGrid;
                    // Sheet row 1 holds 支出 at level 1 and 房租 at level 2, to see the drop change
                    // the cells.
                    grid.Cell(1, 2).Text = "支出";
                    grid.Cell(1, 3).Text = "房租";
                    s.TreePage();
                    s.AddNode("收入");
                    s.AddNode("支出");
                    s.AddNode("房租", true);
                    s.Call("btn_saveMyTreeView_Click");

                    using (Answer yes = new Answer(DialogResult.Yes))
                    {
                        // Dropping 支出 onto its own child 房租 asks nothing and moves nothing.
                        s.Drop(s.Node("支出"), s.Node("房租"));
                        Assert.Equal(0, yes.Count);
                        Assert.Equal("支出", s.Node("房租").Parent.Text);

                        // Moving 房租 under 收入 asks once. Answered Yes, it also rewrites the level-1
                        // cell of the row holding 房租 from 支出 to 收入.
                        s.Drop(s.Node("房租"), s.Node("收入"));
                        Assert.Equal(1, yes.Count);
                    }
                    Assert.Single(s.Node("收入").Nodes);
                    Assert.Empty(s.Node("支出").Nodes);
                    Assert.Equal("收入", grid.Cell(1, 2).Text);
                }
            });
        }

        [Fact]
        public void HeaderSave_WithABadFormula_KeepsColumnsAndCaptions_UntilTheFormulaIsRight()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    s.Row(1, "金额", "数值", "2");
                    s.Call("btn_saveHeaderChange_Click");
                    s.Row(1, "收入");
                    s.Row(2, "合计", "数值", "3", "", "", "", "", "\"不存在\"+1");
                    s.Call("btn_saveHeaderChange_Click");
                    // The bad formula rejects the whole save, so the pending rename to 收入 is kept
                    // out of the columns and the sheet caption.
                    Assert.StartsWith("1 个错误", s.Label);
                    Assert.Equal("金额", Assert.Single(s.doc.cols).Text);
                    Assert.Equal("金额", s.doc.SelectedGrid.Cell(0, 2).Text);

                    // Once the formula names the new caption 收入, the rename and the new column
                    // both save.
                    s.Row(2, "合计", "数值", "3", "", "", "", "", "\"收入\"*2");
                    s.Call("btn_saveHeaderChange_Click");
                    Assert.Equal("设置已经保存", s.Label);
                    Assert.Equal(new[] { "收入", "合计" }, s.doc.cols.Select(c => c.Text));
                }
            });
        }

        [Fact]
        public void TreePage_NodeEditsActOnTheTreeShown_AndMoveWithoutANodeDoesNothing()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    s.Row(1, "类别", "字符串", "2", "", "甲", "1");
                    s.Row(2, "项目", "字符串", "3", "", "乙", "1");
                    s.Call("btn_saveHeaderChange_Click");
                    s.TreePage();
                    // Move up with no node selected must do nothing; an exception would show up in
                    // uiError at Dispose.
                    s.Call("上移ToolStripMenuItem_Click");
                    s.AddNode("收入");
                    ComboBox trees = DesignerSession.Field<ComboBox>(s.form, "cmb_selectMyTreeView");
                    // Switching to tree 乙, naming a node and deleting it must leave tree 甲, shown
                    // again below, with only 收入.
                    trees.SelectedIndex = 1;
                    DesignerSession.Field<TextBox>(s.form, "txt_nodeText").Text = "工资";
                    s.Call("btn_saveMyTreeViewChange_Click");
                    s.Call("btn_deleteNode_Click");
                    trees.SelectedIndex = 0;
                    Assert.Equal("收入", Assert.Single(s.Tree.Nodes.Cast<TreeNode>()).Text);
                }
            });
        }

        /// <summary>The budget window (frmAlarm) on the same document: an item named on two rows is reported.</summary>
        [Fact]
        public void AlarmSave_WithAnItemOnTwoRows_ReportsTheRow()
        {
            Ui.RunSta(() =>
            {
                Document doc = DesignerSession.NewDocument();
                doc.cols.Add(new Col { Id = 1, Num = 1, Text = "项目", DataType = DataTypeEnum.字符串 });
                doc.cols.Add(new Col { Id = 2, Num = 2, Text = "金额", DataType = DataTypeEnum.数值 });
                Ins.doc = doc;
                frmAlarm f = new frmAlarm();
                f.Show();
                // Index 0 in each combo box picks the first choice, so the window has a name
                // column and a value column to save against.
                foreach (string box in new[] { "comboBoxNameId", "comboBoxValueId", "comboBoxCompare", "comboBoxAuto" })
                    DesignerSession.Field<ComboBox>(f, box).SelectedIndex = 0;
                DesignerSession.Field<RadioButton>(f, "radioButton1").Checked = true;
                DesignerSession.Call(f, "btn_new_Click");
                GridBase grid = DesignerSession.Field<GridBase>(f, "gridAlarm");
                for (int i = 1; i <= 2; i++)
                {
                    grid.Cell(i, 1).Text = "早餐";
                    // Both rows name 早餐, with values 10 and 20.
                    grid.Cell(i, 2).Text = i + "0";
                }
                using (Answer ok = new Answer(DialogResult.OK))
                {
                    DesignerSession.Call(f, "btn_save_Click");
                    Assert.Equal(1, ok.Count);
                }
                // This test opens no DesignerSession, so UI-thread exceptions are not checked
                // here.
                f.Close();
            });
        }

        [Fact]
        public void CopyAndPaste_WithNothingSelectedOrOnTheClipboard_DoNothing()
        {
            Ui.RunSta(() =>
            {
                using (DesignerSession s = new DesignerSession())
                {
                    s.Row(1, "金额");
                    Clipboard.SetText("x");
                    s.Select(1, 1);
                    // With IsFocusedCell set, copy leaves the clipboard as it was ("x").
                    s.Header.IsFocusedCell = true;
                    s.Call("复制CToolStripMenuItem_Click");
                    Assert.Equal("x", Clipboard.GetText());

                    s.Header.IsFocusedCell = false;
                    Clipboard.Clear();
                    // Pasting from an empty clipboard leaves the cell's text unchanged.
                    s.Call("粘贴VToolStripMenuItem_Click");
                    Assert.Equal("金额", s.Header.Cell(1, 1).Text);
                }
            });
        }
    }
}

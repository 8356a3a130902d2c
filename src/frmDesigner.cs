/*
 * Edits the document's column headers and its trees on two tabs, and writes the results back into
 * doc and its selected grid. Load takes two clones of doc.treeViews: oldTrees is the restore
 * point, and opTrees holds the working trees that are shown and edited. It also clones doc.cols
 * into oldCols and fills the header grid with one row per Col, with dicRowId mapping each Col.Id
 * to its grid row. SaveHeaderChanged validates the rows, then creates, removes or updates columns,
 * checks formulas, writes the remaining fields and rebuilds both tree copies from doc.treeViews. A
 * tree save copies opTrees into doc.treeViews, and a tree cancel restores both from oldTrees.
 * hCount and tCount count saves and are added to the grid's opCount when the form closes.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Util;
namespace ExcelPlus
{
    /// <summary>
    /// 表头和树的设计窗口
    /// </summary>
    public partial class frmDesigner : Form
    {
        /// <summary>
        /// 表头名称
        /// </summary>
        const int nName = 1;
        /// <summary>
        /// 数据类型
        /// </summary>
        const int nDataType = 2;
        /// <summary>
        /// 列号
        /// </summary>
        const int nNum = 3;
        /// <summary>
        /// 属性
        /// </summary>
        const int nAttribute = 4;
        /// <summary>
        /// Grid column for the tree name. Its combo box is refilled from the opTrees names each
        /// time Load_tabPage_TreeView runs.
        /// </summary>
        const int nTreeName = 5;
        /// <summary>
        /// Grid column for the tree level, shown one-based. LoadHeaders writes TreeLevel + 1 and
        /// the save stores the value minus one, so a stored 0 appears as "1".
        /// </summary>
        const int nTreeLevel = 6;
        /// <summary>
        /// Grid column for decimal digits. An empty cell means 0, and validation accepts 0 to 15.
        /// </summary>
        const int nDigit = 7;
        /// <summary>
        /// 公式
        /// </summary>
        const int nFormula = 8;
        /// <summary>
        ///  语音词典
        /// </summary>
        const int nVoice = 9;
        /// <summary>
        /// Status text for each tab: key 0 is the header tab and key 1 the tree tab, matching
        /// tabControl1.SelectedIndex. tabControl1_SelectedIndexChanged shows the entry for the tab
        /// that is selected.
        /// </summary>
        protected internal Dictionary<int, string> pageText;
        /// <summary>
        /// Header saves since Load or since the last header cancel, which resets it to 0. It is
        /// added to the grid's opCount on close.
        /// </summary>
        int hCount;
        /// <summary>
        /// Tree saves since Load or since the last tree cancel. It is added to opCount together
        /// with hCount.
        /// </summary>
        int tCount;
        /// <summary>
        /// Foreground for cells that fail validation. The next save run sets them back to black on
        /// white before checking again.
        /// </summary>
        readonly Color errorColor = Color.Red;
        /// <summary>
        /// The document read from Ins.doc when the form is constructed. Every column, tree and
        /// formula edit goes to it.
        /// </summary>
        Document doc;
        //原键值，对应的行号，可以不重复，用于排序。例如两调换行，必行增加不重复的键值。很累。
        Dictionary<int, int> dicRowId;

        /// <summary>
        /// The selected grid of doc, taken at construction. The code uses both this field and
        /// doc.SelectedGrid.
        /// </summary>
        MyGrid grid;
        /// <summary>
        /// Copy of dicRowId, taken by LoadHeaders and after each row insert or delete. A header
        /// cancel copies it back into dicRowId.
        /// </summary>
        Dictionary<int, int> dicRowIdOld;
        /// <summary>
        /// The tree control shown on the tree tab. Set by Load_tabPage_TreeView and by the tree
        /// combo; node commands act on it.
        /// </summary>
        protected internal MyTreeView selectedTree;
        /// <summary>
        /// Node last reported by AfterSelect, or by the tree combo when the tree changes. Undo,
        /// text confirm and the add and delete commands use it.
        /// </summary>
        TreeNode selectedNode;
        /// <summary>
        /// Created on the first save and reused afterwards. The cells of earlier errors are reset
        /// at the start of each run.
        /// </summary>
        Errors errors;
        /// <summary>
        /// Scratch item used when filling the error list.
        /// </summary>
        ListViewItem lv;
        /// <summary>
        /// Scratch column used by the save passes.
        /// </summary>
        Col col;
        /// <summary>
        /// Collects the tree name, level and row of each header row during validation. Check then
        /// adds any tree errors it finds.
        /// </summary>
        TestTrees testTrees;
        /// <summary>
        /// Restore point for the tree tab. It is taken at Load and again after each header save.
        /// </summary>
        MyTreeViews oldTrees;
        /// <summary>
        /// Its trees are the controls placed in the tree tab's left panel, in opTrees order.
        /// </summary>
        MyTreeViews opTrees;//opTrees is MyTreeViews class's instance
        /// <summary>
        /// Restore point for a header cancel. Taken once at Load; header saves do not refresh it.
        /// </summary>
        Cols oldCols;
        /// <summary>
        /// Shared scratch string. It holds the node text captured on selection or right click,
        /// which Undo restores, and also input box results and message text.
        /// </summary>
        string string0;
        int dragOverCount;
        /// <summary>
        /// Column count of the main grid at Load. A header cancel sets the grid back to it.
        /// </summary>
        int gridColCount;
        /// <summary>
        /// Scratch integer for selected indices, parsed tree levels and loop counters.
        /// </summary>
        int int0;
        /// <summary>
        /// Parent of the node being added or deleted. Afterwards its last child is selected.
        /// </summary>
        TreeNode nodeParent;
        /// <summary>
        /// Only builds the controls and takes the document and its grid. All loading waits for the
        /// Load event.
        /// </summary>
        public frmDesigner(Form form)
        {
            InitializeComponent();
            // The form works on whichever document Ins.doc refers to when it is constructed.
            doc = Ins.doc;
            grid = doc.SelectedGrid;
        }
        /// <summary>
        /// 克隆树，树分主树和克隆两颗，分别用于跟踪用户历史操作。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="des"></param>
        private void CloneTrees(MyTreeViews source, MyTreeViews des)
        {
            //克隆树型结构，采用序列化方案
            MemoryStream stream = new MemoryStream();
            // The writer and reader share one MemoryStream. WriteTrees fills it, Seek rewinds it,
            // and ReadTrees rebuilds the trees into des. Without the rewind, the reader would
            // begin at the end of the written data.
            BinaryWriter writer = new BinaryWriter(stream);
            BinaryReader reader = new BinaryReader(stream);
            WriteReadTrees.WriteTrees(source, writer);
            stream.Seek(0, SeekOrigin.Begin);
            // The tree count is passed as a byte. des is added to, so callers that reuse a
            // collection clear it before calling.
            WriteReadTrees.ReadTrees(des, reader, (byte)source.Count);
            stream.Close();
            writer.Close();
            reader.Close();
        }
        private void frmDesigner_Load(object sender, EventArgs e)
        {
            // The shared renderer is applied to both context menus only for the VS2008 menu style.
            if (Ins.enumMenuStyle == MenuStyle.VS2008)
            {
                cm_Header.Renderer = Ins.niceRenderer;
                cm_Tree.Renderer = Ins.niceRenderer;
            }

            // Selects the first data cell and focuses the header grid, so typing starts in row 1,
            // column 1.
            gridBase_Header.Range(1, 1, 1, 1).SelectCells();
            ((Control)gridBase_Header).Select();
            // One entry per tab. Both tabs start as "就绪".
            pageText = new Dictionary<int, string>(2);
            pageText.Add(0, "就绪");

            pageText.Add(1, "就绪");
            # region 克隆树，树分主树和克隆两颗，分别用于跟踪用户历史操作
            // Two separate clones are taken, so edits made to opTrees leave oldTrees unchanged for
            // a cancel.
            oldTrees = new MyTreeViews();
            CloneTrees(doc.treeViews, oldTrees);
            #endregion
            # region 克隆树，树分主树和克隆两颗，分别用于跟踪用户历史操作
            opTrees = new MyTreeViews();
            CloneTrees(doc.treeViews, opTrees);
            #endregion
            foreach (Col col in doc.cols)
            {
                col.Text = col.Text;
            }

            // Cloned so that later edits to doc.cols do not reach the restore point.
            oldCols = doc.cols.Clone();
            gridColCount = doc.SelectedGrid.Cols;
            // InitHeaderGrid must run first, because it sets the captions, cell types and combo
            // items that LoadHeaders fills. Load_tabPage_TreeView runs last and refills the tree
            // name combo from opTrees.
            InitHeaderGrid();
            LoadHeaders();
            Load_tabPage_TreeView();
        }

        /// <summary>
        ///  把树集合里的树加载到ui里
        /// </summary>
        private void Load_tabPage_TreeView()
        {
            //清空ui
            // Trees no longer in opTrees (replaced by a reload or deleted) are disposed, not just removed.
            foreach (Control c in new System.Collections.ArrayList(splitContainer_tree.Panel1.Controls))
                if (!opTrees.Contains(c as MyTreeView))
                    c.Dispose();
            // Clear detaches the trees kept in opTrees. The loop then adds them back in opTrees
            // order, so Panel1.Controls index i, cmb_selectMyTreeView index i and opTrees item i
            // are always the same tree.
            splitContainer_tree.Panel1.Controls.Clear();           
            cmb_selectMyTreeView.Items.Clear();
            lst_selectMyTreeView.Items.Clear();
            // The header grid's tree combo is rebuilt as well, so its choices follow opTrees.
            gridBase_Header.ComboBox(nTreeName).Items.Clear(); 

            //开始加载树
            foreach (MyTreeView tree in opTrees)
            {
                //前两个是在：封面 和 界面设置 里面用的树的名称
                //与 gridBase_Header.ComboBox(nTreeName) 不一样
                lst_selectMyTreeView.Items.Add(tree.TextAttribute);
                gridBase_Header.ComboBox(nTreeName).Items.Add(tree.TextAttribute);

                // LabelEdit allows node text to be edited in place, and HideSelection false keeps
                // the selection visible while the buttons have focus.
                tree.LabelEdit = true;
                tree.HideSelection = false;//设置为树控制不要隐藏选中的节点
                splitContainer_tree.Panel1.Controls.Add(tree);
                tree.ContextMenuStrip = cm_Tree;
                // With Dock set to Fill, the panel sets the bounds, so the Location and Size that
                // follow do not decide the final layout.
                tree.Dock = System.Windows.Forms.DockStyle.Fill;
                tree.Location = new System.Drawing.Point(0, 0);
                tree.Size = new System.Drawing.Size(632, 465);
                tree.TabIndex = 0;
                // A tree save or delete loads the same trees again, so their handlers are removed first.
                tree.AfterSelect -= new TreeViewEventHandler(tree_AfterSelect);
                tree.MouseDown -= new MouseEventHandler(tree_MouseDown);
                tree.ItemDrag -= new ItemDragEventHandler(tree_ItemDrag);
                tree.DragOver -= new DragEventHandler(tree_DragOver);
                tree.DragDrop -= new DragEventHandler(tree_DragDrop);
                tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
                tree.MouseDown += new MouseEventHandler(tree_MouseDown);
                tree.AllowDrop = true;
                tree.ItemDrag += new ItemDragEventHandler(tree_ItemDrag);
                tree.DragOver += new DragEventHandler(tree_DragOver);
                tree.DragDrop += new DragEventHandler(tree_DragDrop);
                // The list box and the header combo were filled before this fallback, so only the
                // tree itself and cmb_selectMyTreeView receive "未命名树".
                if (string.IsNullOrEmpty(tree.TextAttribute))
                    tree.TextAttribute = "未命名树";
                //这个才是 树管理中 用在了选择框中的树的名称。
                cmb_selectMyTreeView.Items.Add(tree.TextAttribute); 
                                 

            }
            // The first tree becomes current. Items.Clear reset SelectedIndex to -1, so setting it
            // to 0 raises cmb_selectMyTreeView_SelectedIndexChanged, which shows only that tree.
            if (opTrees.Count > 0)
            {
                // Index 0 is the first tree of opTrees, because the loop added them in that order.
                selectedTree = (MyTreeView)splitContainer_tree.Panel1.Controls[0];
                cmb_selectMyTreeView.SelectedIndex = 0;
                SetTabPage_TreeView_ControlEnable(true);
            }
        }
        private void tree_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {


            // Only a TreeNode payload is accepted. Any other drag gets no effect, so nothing else
            // can be dropped on a tree.
            if (e.Data.GetDataPresent(typeof(System.Windows.Forms.TreeNode)))
            {
                e.Effect = DragDropEffects.Move;
                System.Windows.Forms.TreeNode nodeTarget;
                MyTreeView tree = sender as MyTreeView;
                // The drag reports screen coordinates, and GetNodeAt needs client coordinates.
                System.Drawing.Point p = tree.PointToClient(new Point(e.X, e.Y));
                nodeTarget = tree.GetNodeAt(p);
                // Hovering over a node that has children expands it, so a deeper node can be
                // reached as the target.
                if (nodeTarget != null && nodeTarget.Nodes.Count > 0)
                {
                    nodeTarget.Expand();
                }
                // Scrolls one node when the pointer is within 9 pixels of the top or bottom edge.
                // The dragOverCount % 9 test limits this to every ninth DragOver event, so the list does not
                // race past. Only root-level nodes are stepped through, since the index goes into
                // tree.Nodes.
                if (p.Y < 9 && dragOverCount % 9 == 0 && tree.TopNode != null && tree.TopNode.Index > 0)
                {
                    tree.TopNode = tree.Nodes[tree.TopNode.Index - 1];
                }
                else if (p.Y + 9 > tree.Bottom && dragOverCount % 9 == 0 && tree.TopNode != null && tree.TopNode.Index + 1 < tree.Nodes.Count)
                {
                    tree.TopNode = tree.Nodes[tree.TopNode.Index + 1];
                }
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
            // dragOverCount only paces scrolling, and it wraps at 10000 so it stays bounded.
            dragOverCount++;
            if (dragOverCount > 10000)
                dragOverCount = 0;
        }
        private void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only a left-button drag starts a move. The node itself is the payload, so
            // tree_DragDrop receives the node that is still in the tree.
            if (e.Button == MouseButtons.Left)
            {
                this.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }
        private void tree_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            MyTreeView tree = sender as MyTreeView;
            TreeNode dropNode;
            // The dragged node, still at its original place.
            TreeNode selectedNode = e.Data.GetData(typeof(TreeNode)) as TreeNode;

            Point p = tree.PointToClient(new Point(e.X, e.Y));
            //计算目标节点
            dropNode = tree.GetNodeAt(p);
            // A drop on empty space, on the node itself or on its own parent is ignored. A drop on
            // the parent would only move the node to the end of the same child list.
            if (dropNode == null || dropNode.Equals(selectedNode) || dropNode == selectedNode.Parent)
            {
                return;
            }
            // Nor onto one of its descendants, which is removed with the node below.
            for (TreeNode n = dropNode.Parent; n != null; n = n.Parent)
                if (n == selectedNode)
                    return;

            // Clone copies the node together with its subtree. The copy is inserted as the last
            // child of the target before the original is removed.
            TreeNode newNode = (TreeNode)selectedNode.Clone();

            //将该节点作为目标节点的子结点
            dropNode.Nodes.Insert(dropNode.Nodes.Count, newNode);
            tree.SelectedNode = newNode;
            dropNode.Expand();
            // Read before Remove, while the node is still attached to the tree. It is the level
            // the node had before the move: for example, a node at level 2 dropped on a root node
            // passes 2, although the copy now sits at level 1.
            int level = selectedNode.Level;
            //删除原来的节点
            selectedNode.Remove();
            // Yes writes the moved node's text into the data rows through ApplyNodeChange. No
            // changes only the tree.
            if (DialogResult.Yes == MessageBox.Show("所更改的项是否立即应用于当前文档？", "ExcelPlus", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                ApplyNodeChange(level, newNode.Text);
            }

        }
        /// <summary>
        /// 把树节点的修改应用于记录单
        /// </summary>
        /// <param name="level">发生改变的树的层次</param>
        /// <param name="s">结果</param>
        public void ApplyNodeChange(int level, string s)
        {
            // Looks for the first column of grid.cols bound to selectedTree at the given level. If
            // none matches, nothing is changed.
            Col col = null;
            bool blnIsFind = false;
            foreach (Col c in grid.cols)
            {
                if (c.TreeId == selectedTree.id && c.TreeLevel == level)
                {
                    col = c;
                    blnIsFind = true;
                    break;
                }
            }
            if (!blnIsFind)
                return;
            // Starts at the grid's first recording row and is given LastDataRow + 1 as its end.
            RowRange range = new RowRange(grid.RecordingFirstRow, grid.LastDataRow + 1);         
            // AutoCompleteNode returns a count. VirtualOperations runs only when that count is
            // positive.
            if (grid.AutoCompleteNode(s, range, col, opTrees) > 0)
            {
                grid.VirtualOperations();
            }           
        }
        /// <summary>
        /// 如果界面上没数据的时候禁用控件的操作。
        /// </summary>
        /// <param name="enable"></param>
        private void SetTabPage_TreeView_ControlEnable(bool enable)
        {


            // Switches all tree-tab controls together. In this form it is called only with true,
            // when at least one tree has been loaded; the designer starts these controls disabled.
            cmb_selectMyTreeView.Enabled = enable;



            txt_nodeText.Enabled = enable;
            btn_Undo.Enabled = enable;
            btn_saveNodeChange.Enabled = enable;
            btn_deleteNode.Enabled = enable;

            btn_addNode.Enabled = enable;
            btn_upNode.Enabled = enable;
            btn_down.Enabled = enable;


            btn_renameMyTreeView1.Enabled = enable;
            btn_deleteMyTreeView1.Enabled = enable;
            btn_cancelMyTreeView.Enabled = enable;
            btn_saveMyTreeView.Enabled = enable;
            cm_Tree.Enabled = enable;
            // Each menu item is switched as well as the strip, because the designer disables the
            // items one by one.
            foreach (System.Windows.Forms.ToolStripItem item_Tree in cm_Tree.Items)
            {
                item_Tree.Enabled = enable;
            }
        }
        private void tree_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click selects the node under the pointer, so the context menu commands act
            // on it, and records its text for Undo. Over empty space SelectedNode becomes null and
            // reading Text throws; the empty catch then leaves string0 as it was.
            if (e.Button == MouseButtons.Right)
            {
                //frmCustomize_MouseDown某些情况下会报错，改为如下的方式。
                try
                {
                    ((MyTreeView)sender).SelectedNode = ((MyTreeView)sender).GetNodeAt(e.Location);
                    string0 = ((MyTreeView)sender).SelectedNode.Text;
                }
                catch
                {
                }
            }
        }
        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The text comes from selectedTree and the node from sender. Both refer to the
                // visible tree, because the combo keeps selectedTree in step. Any exception is
                // ignored, and the earlier values stay.
                txt_nodeText.Text = selectedTree.SelectedNode.Text;
                selectedNode = ((MyTreeView)sender).SelectedNode;
                string0 = txt_nodeText.Text;
            }
            catch { }

        }


        private void InitHeaderGrid()
        {

            // Only the captions of columns 1 to 3 are made bold.
            gridBase_Header.Range(0, 1, 0, 3).FontBold = true;
            gridBase_Header.EnableLastCol = true;
            // Row 0 holds the captions, and header data starts at row 1 in every pass.
            gridBase_Header.Cell(0, 1).Text = "表头名称";
            gridBase_Header.Cell(0, 2).Text = "数据类型";
            gridBase_Header.Cell(0, 3).Text = "列号";
            gridBase_Header.Cell(0, 4).Text = "属性";
            gridBase_Header.Cell(0, nTreeName).Text = "树";
            gridBase_Header.Cell(0, nTreeLevel).Text = "层次";
            gridBase_Header.Cell(0, nDigit).Text = "小数位数";
            gridBase_Header.Cell(0, nFormula).Text = "公式";

            gridBase_Header.Cell(0, nVoice).Text = "语音词典";
            gridBase_Header.Column(nDataType).UserSortIndicator = FlexCell.SortIndicatorEnum.Custom;
            gridBase_Header.Column(4).UserSortIndicator = FlexCell.SortIndicatorEnum.Custom;
            gridBase_Header.Column(nTreeName).UserSortIndicator = FlexCell.SortIndicatorEnum.Custom;
            gridBase_Header.Column(nVoice).UserSortIndicator = FlexCell.SortIndicatorEnum.Custom;
            // The data type, attribute, tree and voice columns edit through combo boxes. Their
            // items are added below and in Load_tabPage_TreeView.
            gridBase_Header.Column(nDataType).CellType = FlexCell.CellTypeEnum.ComboBox;
            gridBase_Header.Column(4).CellType = FlexCell.CellTypeEnum.ComboBox;
            gridBase_Header.Column(nTreeName).CellType = FlexCell.CellTypeEnum.ComboBox;
            gridBase_Header.Column(nVoice).CellType = FlexCell.CellTypeEnum.ComboBox;
            gridBase_Header.ComboBox(nDataType).AutoComplete = true;
            gridBase_Header.ComboBox(4).AutoComplete = true;
            gridBase_Header.ComboBox(nTreeName).AutoComplete = true;
            gridBase_Header.ComboBox(nVoice).AutoComplete = true;
            // The tree name combo is the one of the four that is not locked. At save, a tree name
            // not found in doc.treeViews gets a new tree.
            gridBase_Header.ComboBox(nDataType).Locked = true;
            gridBase_Header.ComboBox(4).Locked = true;
            gridBase_Header.ComboBox(nVoice).Locked = true;
            // Load_tabPage_TreeView, which runs later in Load, clears the tree name combo and
            // cmb_selectMyTreeView and refills both from opTrees.
            RefreshTreeViews();

            // Three entries start with "录入". Validation uses them to write the data type cell of
            // the same row.
            gridBase_Header.ComboBox(4).Items.AddRange(new string[] { "（无）", "录入日期", "录入时间", "录入日期时间", "金额" });

            #region 数据类型 
            // The names come from DataTypeEnum, so validation can check them with Enum.IsDefined.
            // The first name returned is removed from the choices.
            gridBase_Header.ComboBox(nDataType).Items.AddRange(Enum.GetNames(typeof(DataTypeEnum)));
            gridBase_Header.ComboBox(nDataType).Items.RemoveAt(0);
            #endregion

            #region 语音列的选择项
            // Without a voice assistant, the voice column keeps no choices, and both the load and
            // the save leave VoiceId alone.
            if (Ins.VoiceAssist != null)
            {
                // Two fixed entries come before the library names, so entry i shows library i - 2.
                // With 3 libraries there are 5 entries, and entry 4 is the text of library 2.
                string[] voiceNames = new string[Ins.VoiceAssist.Libraries.Count + 2];
                voiceNames[0] = "（无）";
                voiceNames[1] = "（文档词典）";
                for (int i = 2; i < voiceNames.Length; i++)
                {
                    voiceNames[i] = Ins.VoiceAssist.Libraries[i - 2].Text;
                }
                gridBase_Header.ComboBox(nVoice).Items.AddRange(voiceNames);
            }
            #endregion
        }
        /// <summary>
        /// 加载表头
        /// </summary>
        private void LoadHeaders()
        {
            // Redraw stays off during the bulk writes. It is turned back on and refreshed at the
            // end.
            gridBase_Header.AutoRedraw = false;
            int intRow = 1;

            // At least 36 rows, otherwise eight free rows after the columns. 10 columns give 36
            // rows; 40 columns give 48.
            gridBase_Header.Rows = Math.Max(36, doc.cols.Count + 8);

            // Rebuilt on each load. Columns take rows 1, 2, 3 and so on in doc.cols order.
            dicRowId = new Dictionary<int, int>(doc.cols.Count + 5);
            dicRowIdOld = new Dictionary<int, int>(doc.cols.Count + 5);
            foreach (Col col in doc.cols)
            {
                // Add throws if two columns share an Id.
                dicRowId.Add(col.Id, intRow);

                gridBase_Header.Cell(intRow, nName).Text = col.Text;

                // The combo shows enum names, so the stored DataType is shown by its name.
                gridBase_Header.Cell(intRow, nDataType).Text = Enum.GetName(typeof(DataTypeEnum), col.DataType);

                // The column number is shown as a number or as letters, according to the global
                // fixed-row setting.
                if (Ins.enumFixedRowShow == FixedRowShowEnum.Number)
                {
                    gridBase_Header.Cell(intRow, nNum).Text = col.Num.ToString();
                }
                else
                {
                    gridBase_Header.Cell(intRow, nNum).Text = Common.NumToLetter(col.Num);
                }

                gridBase_Header.Cell(intRow, nAttribute).Text = doc.GetDefinedHeader(col.enumHeader);

                //找出颗树的名称并绑定到列表中
                if (doc.treeViews.Count > 0 && col.TreeId > 0)
                {
                    MyTreeView tree = doc.treeViews.GetElementById(col.TreeId);
                    if (tree != null)
                    {
                        string0 = tree.TextAttribute;
                        gridBase_Header.Cell(intRow, nTreeName).Text = string0 == null ? "" : string0;
                        gridBase_Header.Cell(intRow, nTreeLevel).Text = (col.TreeLevel + 1).ToString();
                    }
                }

                // Zero digits leave the cell empty, which the save reads back as 0.
                if (col.DecimalDigits > 0)
                {
                    gridBase_Header.Cell(intRow, nDigit).Text = col.DecimalDigits.ToString();
                }
                // A FormulaId of 0 means no formula. Otherwise the stored formula is shown in the
                // form TransformToUser returns.
                if (col.FormulaId > 0)
                {
                    gridBase_Header.Cell(intRow, nFormula).Text = doc.SelectedGrid.TransformToUser(col.FormulaId);
                }
                #region  语音列载入
                // VoiceId codes: a positive value is a library id, 0 is the document dictionary,
                // and a negative value means none. A positive id with no matching library is reset
                // to 0 on the Col itself and leaves the cell empty; the save also reads an empty
                // cell as 0.
                if (Ins.VoiceAssist != null)
                {
                    if (col.VoiceId > 0)
                    {
                        LibraryVoice libraryVoice = Ins.VoiceAssist.Libraries.GetElementById(col.VoiceId);
                        if (libraryVoice != null)
                        {
                            gridBase_Header.Cell(intRow, nVoice).Text = libraryVoice.Text;
                        }
                        else
                        {
                            col.VoiceId = 0;
                        }
                    }
                    else if (col.VoiceId == 0)
                    {
                        gridBase_Header.Cell(intRow, nVoice).Text = "（文档词典）";
                    }
                    else if (col.VoiceId < 0)
                    {
                        gridBase_Header.Cell(intRow, nVoice).Text = "（无）";
                    }
                }
                #endregion
                intRow++;
            }
            // dicRowIdOld becomes a copy of the mapping just built.
            foreach (int keyId in dicRowId.Keys)
            {
                dicRowIdOld.Add(keyId, dicRowId[keyId]);
            }
            gridBase_Header.SetFirstColWidth();
            gridBase_Header.AutoRedraw = true;
            gridBase_Header.Refresh();
        }

        /// <summary>
        /// 删除一颗树
        /// </summary>
        /// <param name="intTreeId">被选择的下拉菜单的索引，对应于内存里树子集的id</param>
        private void DeleteMyTreeView(int intTreeId)
        {
            // -1 means no entry is selected. The list box and the header combo hold the same names
            // at the same index, so one index removes the entry from both. opTrees and
            // doc.treeViews are not touched.
            if (intTreeId == -1)
            {
                return;
            }
            lst_selectMyTreeView.Items.RemoveAt(intTreeId);
            gridBase_Header.ComboBox(nTreeName).Items.RemoveAt(intTreeId);
        }

        private void 剪切TToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // While a cell is being edited, cut works on the selected characters of that cell;
            // otherwise on the selected block of cells. For "abcdef" with SelectionStart 2 and
            // SelectionLength 3, the clipboard gets "cde" and the cell keeps "abf".
            if (gridBase_Header.IsFocusedCell)
            {
                if (gridBase_Header.SelectionLength > 0)
                {
                    Clipboard.SetText(gridBase_Header.ActiveCell.Text.Substring(gridBase_Header.SelectionStart, gridBase_Header.SelectionLength));
                    gridBase_Header.ActiveCell.Text = gridBase_Header.ActiveCell.Text.Substring(0, gridBase_Header.SelectionStart) + gridBase_Header.ActiveCell.Text.Substring(gridBase_Header.SelectionStart + gridBase_Header.SelectionLength);
                }
            }
            else
            {
                gridBase_Header.Selection.CutData();
            }
        }

        private void 复制CToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Same split as cut. In a cell being edited, nothing is copied when no characters are
            // selected.
            if (gridBase_Header.IsFocusedCell)
            {
                if (gridBase_Header.SelectionLength > 0)
                    Clipboard.SetText(gridBase_Header.ActiveCell.Text.Substring(gridBase_Header.SelectionStart, gridBase_Header.SelectionLength));
            }
            else
            {
                gridBase_Header.Selection.CopyData();
            }

        }

        private void 粘贴VToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (gridBase_Header.IsFocusedCell)
            {
                // Replaces the selected characters with the clipboard text. For "abcdef" with
                // start 2, length 0 and clipboard "X", the cell becomes "abXcdef".
                gridBase_Header.ActiveCell.Text = gridBase_Header.ActiveCell.Text.Substring(0, gridBase_Header.SelectionStart) + Clipboard.GetText() + gridBase_Header.ActiveCell.Text.Substring(gridBase_Header.SelectionStart + gridBase_Header.SelectionLength);

            }
            else
            {
                // An empty clipboard pastes nothing.
                if (string.IsNullOrEmpty(Clipboard.GetText()))
                    return;
                string[,] table = null;
                // The clipboard text is parsed only to learn how many rows the pasted block has.
                Common.ReadTxt(Clipboard.GetText(), ref table);

                // Adds grid rows so the block fits. With FirstRow 30, a 10-row block and 36 rows:
                // 30 + 10 + 1 = 41 > 36, so Rows becomes 41.
                if (gridBase_Header.Selection.FirstRow + table.GetLength(0) + 1 > gridBase_Header.Rows)
                {
                    gridBase_Header.Rows = gridBase_Header.Selection.FirstRow + table.GetLength(0) + 1;
                }
                gridBase_Header.Selection.PasteData();
            }


        }

        private void 清除内容ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the cell text is cleared. The columns stay in doc.cols and dicRowId, and at
            // save a column whose row has an empty name is removed.
            gridBase_Header.Selection.ClearText();
        }

        private void 插入行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every column at or below the first selected row moves down by the number of selected
            // rows. With rows 3 to 4 selected, a column at row 3 moves to 5 and one at row 5 moves
            // to 7.
            Dictionary<int, int> op = new Dictionary<int, int>();
            foreach (int i in dicRowId.Keys)
            {
                if (dicRowId[i] >= gridBase_Header.Selection.FirstRow)
                {
                    op.Add(i, dicRowId[i] + gridBase_Header.Selection.LastRow - gridBase_Header.Selection.FirstRow + 1);
                }
            }
            if (op.Count > 0)
            {
                foreach (int i in op.Keys)
                {
                    dicRowId[i] = op[i];
                }
            }
            // The grid rows are inserted after the mapping is updated. dicRowIdOld is then
            // replaced by the new mapping.
            gridBase_Header.Selection.InsertRows();
            dicRowIdOld.Clear();
            foreach (int i in dicRowId.Keys)
            {
                dicRowIdOld.Add(i, dicRowId[i]);
            }
        }

        private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Columns below the selection move up by its height, and columns inside it are marked
            // for removal. With rows 3 to 4 selected, a column at row 6 moves to 4 and one at row
            // 4 is removed.
            Dictionary<int, int> op = new Dictionary<int, int>();

            List<int> colId = new List<int>();
            bool answer = false;
            foreach (int i in dicRowId.Keys)
            {
                if (dicRowId[i] > gridBase_Header.Selection.LastRow)
                {
                    op.Add(i, dicRowId[i] + gridBase_Header.Selection.FirstRow - gridBase_Header.Selection.LastRow - 1);
                }
                else if (dicRowId[i] <= gridBase_Header.Selection.LastRow && dicRowId[i] >= gridBase_Header.Selection.FirstRow)
                {
                    // Confirmation is asked once, at the first column inside the selection. No
                    // returns before anything has changed.
                    if (!answer)
                    {
                        if (DialogResult.No == MessageBox.Show("所选择的表头将被删除，是否继续？", "ExcelPlus", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            return;
                        }
                        answer = true;
                    }
                    colId.Add(i);
                }
            }
            if (colId.Count > 0)
            {

                //复位
                foreach (int i in colId)
                {
                    // The main grid's caption at the column's number is cleared before the Col is
                    // taken out of doc.cols.
                    doc.SelectedGrid.Cell(0, doc.cols.GetElementById(i).Num).Text = null;
                    dicRowId.Remove(i);
                    doc.cols.Remove(i);//删除内存集合中的项
                }
            }
            if (op.Count > 0)
            {
                foreach (int i in op.Keys)
                {
                    dicRowId[i] = op[i];
                }
            }
            //跟踪行的变化量
            gridBase_Header.Selection.DeleteByRow();

            dicRowIdOld.Clear();
            foreach (int i in dicRowId.Keys)
            {
                dicRowIdOld.Add(i, dicRowId[i]);
            }

        }

        private void btn_close_Click(object sender, EventArgs e)
        {

            // Closing raises FormClosing, which adds the save counts to the grid's opCount.
            this.Close();
        }

        /// <summary>
        /// 设置取消按钮被触发
        /// </summary>
        private void btn_cancelHeader_Click(object sender, EventArgs e)
        {
            // Column edits are dropped and doc.cols is rebuilt from a fresh clone of oldCols, so
            // oldCols stays usable for another cancel.
            doc.cols.Clear();

            int rows = gridBase_Header.Rows;
            gridBase_Header.AutoRedraw = false;
            // Setting Rows to 1 and back to the old count empties every data row while keeping the
            // size.
            gridBase_Header.Rows = 1;
            gridBase_Header.Rows = rows;

            doc.cols.AddRange(oldCols.Clone());
            // All captions in row 0 of the main grid are cleared first. Then each original
            // column's name is written back at its number.
            doc.SelectedGrid.Range(0, 1, 0, doc.SelectedGrid.Cols - 1).ClearText();

            foreach (Col c in oldCols)
            {
                doc.SelectedGrid.Cell(0, c.Num).Text = c.Text;
            }
            // LoadHeaders, called next, recreates dicRowId and dicRowIdOld from the restored
            // columns.
            dicRowId.Clear();
            foreach (int k in dicRowIdOld.Keys)
            {
                dicRowId.Add(k, dicRowIdOld[k]);
            }

            LoadHeaders();

            // gridColCount was read at Load with oldCols, so the main grid returns to its column
            // count at that point.
            doc.SelectedGrid.Cols = gridColCount;
            this.pageText[0] = "设置已经取消";
            this.label_Common.Text = pageText[0];
            // Canceled header saves no longer count toward opCount.
            hCount = 0;
            gridBase_Header.AutoRedraw = true;
            gridBase_Header.Refresh();
        }
        /// <summary>
        /// 设置表头被触发
        /// </summary>
        private void btn_saveHeaderChange_Click(object sender, EventArgs e)
        {
            SaveHeaderChanged();
        }
        /// <summary>
        /// 创建树按钮被触发
        /// </summary>
        private void btn_createMyTreeView_Click(object sender, EventArgs e)
        {
            CreateMyTreeView();
        }

        private void btn_renameMyTreeView_Click(object sender, EventArgs e)
        {
            // A name that doc.treeViews already uses is refused here and must be renamed on the
            // tree tab. Only names added on this tab but not yet saved can be changed here.
            if (doc.treeViews.ExistsElement(lst_selectMyTreeView.Text) > 0)
            {
                SetLabel(0, "这颗树正在被使用，您需要到树标签页中对它进行编辑。");
                return;
            }
            int0 = this.lst_selectMyTreeView.SelectedIndex;
            if (int0 == -1)
            {
                return;
            }

            // InputBox returns an empty string on Cancel, and that leaves the names unchanged.
            string0 = Interaction.InputBox("请输入新的树名称", "重命名树", lst_selectMyTreeView.Text, SystemInformation.VirtualScreen.Width / 2 - 229, SystemInformation.VirtualScreen.Height / 2 - 102);
            if (string0.Length == 0)
            {
                return;
            }
            else
            {
                // The list box and the header combo are renamed at the same index. No tree exists
                // for this name until a header row uses it and is saved.
                lst_selectMyTreeView.Items[int0] = string0;
                gridBase_Header.ComboBox(nTreeName).Items[int0] = string0;
            }
            SetLabel(0, "就绪");
        }
        /// <summary>
        /// 状态栏文字内容
        /// </summary>
        /// <param name="index">根据活动页面的索引</param>
        /// <param name="text">状态栏文字的内容</param>
        protected internal void SetLabel(int index, string text)
        {

            // The text is stored for the given tab and written to the label at once, whichever tab
            // is showing.
            pageText[index] = text;

            label_Common.Text = pageText[index];
        }

        private void btn_deleteMyTreeView_Click(object sender, EventArgs e)
        {
            // Same guard as the rename: only names not found in doc.treeViews can be deleted here,
            // and only from the two lists.
            if (doc.treeViews.ExistsElement(lst_selectMyTreeView.Text) > 0)
            {
                SetLabel(0, "这颗树正在被使用，您需要到树标签页中对它进行编辑。");
                return;
            }
            int0 = lst_selectMyTreeView.SelectedIndex;
            if (int0 == -1)
            {
                return;
            }
            if (DialogResult.Yes == MessageBox.Show("所选择的树将被删除，是否继续？", "ExcelPlus", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                lst_selectMyTreeView.Items.RemoveAt(int0);
                gridBase_Header.ComboBox(nTreeName).Items.RemoveAt(int0);
            }

            SetLabel(0, "就绪");
        }
        /// <summary>
        /// 保存表头样式的修改部分
        /// </summary>
        /// <returns>发生改变返回即时，主要区分是单击"确定“按钮启动此操作还是单击"制作公式"按钮启动此项操作</returns>
        private bool SaveHeaderChanged()
        {
            // Trees collected by an earlier run are dropped, so only the current rows are checked.
            if (testTrees != null)
                testTrees.Clear();
            //----------执行轮询检查错误，以List errors集合计错误的数量--------------------------------------------
            if (errors == null)
                errors = new Errors(5);
            // Cells flagged by the previous run go back to plain black on white, and the error
            // list is emptied.
            if (errors.Count > 0)
            {
                //返回文本的颜色（默认为黑色）
                foreach (Error r in errors)
                {
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).FontBold = false;
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).ForeColor = Color.Black;
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).BackColor = Color.White;
                }
                this.lsv_error.Items.Clear();
                errors.Clear();
            }


            string text;
            byte digits;
            int id, colNum;
            Dictionary<int, int> rowByNum = new Dictionary<int, int>(20);

            // rowByName and rowByNum detect duplicates. Dictionary.Add throws on a repeated key, and the
            // catch turns that into an error for the later row.
            Dictionary<string, int> rowByName = new Dictionary<string, int>(20);
            // Validation covers every grid row. A row with an empty name is skipped entirely,
            // whatever its other cells hold.
            for (int i = 1; i < gridBase_Header.Rows; i++)
            {
                text = gridBase_Header.Cell(i, nName).Text.Trim();
                if (text.Length > 0)
                {
                    // Columns are visited in ascending order, so the data type (2) is checked
                    // before the attribute (4) can fill it.
                    for (int j = 1; j < gridBase_Header.Cols; j++)
                    {
                        text = gridBase_Header.Cell(i, j).Text.Trim();
                        switch (j)
                        {
                            case nName:
                                try
                                {
                                    rowByName.Add(text, i);
                                }
                                catch
                                {
                                    errors.Add(new Error("表头名称重复", new Position(i, j)));
                                }
                                break;
                            case nNum://处理Col
                                // TestColNum parses the cell into colNum. When it returns false,
                                // the row is reported as "列号小于1".
                                if (Common.TestColNum(text, out colNum))
                                {


                                    try
                                    {
                                        rowByNum.Add(colNum, i);
                                    }
                                    catch
                                    {
                                        errors.Add(new Error("列号重复", new Position(i, j)));
                                    }
                                }
                                else
                                {
                                    errors.Add(new Error("列号小于1", new Position(i, j)));
                                }
                                break;
                            case nAttribute:
                                // The three 录入 attributes set the data type cell. Any other
                                // attribute leaves it as it is and adds no error.
                                switch (text)
                                {
                                    case "录入日期":
                                        gridBase_Header.Cell(i, nDataType).Text = "日期";
                                        break;
                                    case "录入时间":
                                        gridBase_Header.Cell(i, nDataType).Text = "时间";
                                        break;
                                    case "录入日期时间":
                                        gridBase_Header.Cell(i, nDataType).Text = "日期和时间";
                                        break;
                                }
                                break;
                            case nDataType:
                                // An empty type is set by a 录入 attribute, which is read after it.
                                if (string.IsNullOrEmpty(text) && gridBase_Header.Cell(i, nAttribute).Text.Trim().StartsWith("录入"))
                                    break;
                                if (string.IsNullOrEmpty(text))
                                {
                                    errors.AddElement("缺少数据类型", i, j);
                                    continue;
                                }
                                else if (!Enum.IsDefined(typeof(DataTypeEnum), gridBase_Header.Cell(i, j).Text))
                                {
                                    errors.AddElement("错误的数据类型", i, j);
                                    continue;
                                }
                                break;
                            case nTreeName:
                                // An empty tree name skips the level check, and the level cell is
                                // then ignored.
                                if (text.Length == 0)
                                    continue;
                                // The level must parse as an integer, and the test accepts 1 to
                                // 254. Text or 0 both give the range error.
                                if (int.TryParse(gridBase_Header.Cell(i, nTreeLevel).Text, out int0))
                                {
                                    if (int0 > 0 && int0 < 255)
                                    {
                                        if (testTrees == null)
                                            testTrees = new TestTrees();
                                        // Rows are grouped by tree name: the first row with a name
                                        // creates its TestTree, and later rows add their level and
                                        // row to it.
                                        if (!testTrees.Exists(text))
                                            testTrees.Add(new TestTree(text, int0, i));
                                        else
                                            testTrees.Add(text, int0, i);
                                    }
                                    else
                                    {
                                        errors.AddElement("节点层次超出范围[1-255]", i, j);
                                    }
                                }
                                else
                                {
                                    errors.AddElement("节点层次超出范围[1-255]", i, j);
                                }
                                break;

                            case nDigit:
                                if (!string.IsNullOrEmpty(text))
                                {
                                    // Accepts only 0 to 15. "20" passes byte.TryParse but is over
                                    // 15, and "-1" fails to parse.
                                    if (!byte.TryParse(text, out digits) || digits < 0 || digits > 15)
                                    {
                                        errors.AddElement("小数位数超出范围[0-15]", i, j);
                                    }
                                }
                                break;

                        }
                    }
                }
            }
            // Check is given errors by reference and adds any problems it finds in the tree and
            // level combinations.
            if (testTrees != null)
            {
                testTrees.Check(ref errors);
            }

            // Errors are numbered from 1 in the first column of the list.
            int i0 = 1;
            if (errors.Count > 0)
            {
                // Each error cell is highlighted in bold red on wheat and listed with its message,
                // row and column.
                foreach (Error r in errors)
                {
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).FontBold = true;
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).ForeColor = errorColor;
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).BackColor = Color.Wheat;
                    lv = new ListViewItem();
                    lv.SubItems.AddRange(new string[] { r.error, r.cell.Row.ToString(), r.cell.Col.ToString() });
                    lsv_error.Items.Add(lv);
                    lsv_error.Items[i0 - 1].Text = i0.ToString();
                    i0++;
                }

                // Returns before any column is changed, so doc.cols still matches the last save.
                pageText[0] = errors.Count + " 个错误，请更正所有的错误后再试";

                label_Common.Text = pageText[0];
                return false;
            }

            // This pass creates, removes or renames columns so that every named row has a Col
            // before the field-writing pass looks it up by GetColId. The formula check after it
            // reads the new names, and a formula error restores the columns saved here.
            Cols savedCols = doc.cols.Clone();
            Dictionary<int, int> savedRowId = new Dictionary<int, int>(dicRowId);
            // This pass and the final write pass stop before the last grid row, while validation
            // covers every row.
            for (int i = 1; i < gridBase_Header.Rows - 1; i++)
            {
                text = gridBase_Header.Cell(i, nName).Text.Trim();
                // -1 when the row has no column yet.
                i0 = GetColId(i);
                if (i0 == -1 && text.Length > 0)
                {
                    col = new Col();
                    // The new column takes an unused id and its number from the number cell.
                    col.Id = doc.cols.GetCreateId();
                    col.SetNum(gridBase_Header.Cell(i, nNum).Text);

                    col.Text = text;
                    // The type is set here too, so the formula check below sees numeric columns.
                    col.DataType = (DataTypeEnum)Enum.Parse(typeof(DataTypeEnum), gridBase_Header.Cell(i, nDataType).Text.Trim());
                    doc.cols.Add(col);
                    // Mapped to its row, so later GetColId calls for this row find the new column.
                    dicRowId.Add(col.Id, i);
                }
                else if (i0 > 0)
                {
                    // A row that had a column but now has an empty name removes that column and
                    // clears its caption in the main grid.
                    if (text.Length == 0)
                    {
                        doc.SelectedGrid.Cell(0, doc.cols.GetElementById(i0).Num).Text = string.Empty;
                        doc.cols.Remove(i0);
                        dicRowId.Remove(i0);
                    }
                    else
                    {
                        Col existing = doc.cols.GetElementById(i0);
                        existing.Text = text;
                        existing.DataType = (DataTypeEnum)Enum.Parse(typeof(DataTypeEnum), gridBase_Header.Cell(i, nDataType).Text.Trim());
                        // The caption at the old number is cleared before SetNum moves the column,
                        // so a renumbered column leaves no stale caption. New captions are written
                        // after the write pass.
                        doc.SelectedGrid.Cell(0, existing.Num).Text = null;
                        existing.SetNum(gridBase_Header.Cell(i, nNum).Text);
                    }
                }
            }

            // Runs after the column pass, so TestFormula sees the new and renamed columns.
            for (int i = 1; i < gridBase_Header.Rows; i++)
            {
                string0 = gridBase_Header.Cell(i, nFormula).Text.Trim();
                if (gridBase_Header.Cell(i, nName).Text.Trim().Length > 0 && string0.Length > 0)
                {
                    // Formulas need a numeric column. The date, time, date-time and string types
                    // are rejected, and continue skips TestFormula for that row.
                    switch (gridBase_Header.Cell(i, nDataType).Text)
                    {
                        case "日期":
                        case "时间":
                        case "日期和时间":
                        case "字符串":
                            errors.AddElement("公式列的数据类型不是数值类型", i, nDataType);
                            continue;
                    }

                    // TestFormula returns null for a formula it cannot accept.
                    if (doc.SelectedGrid.TestFormula(string0) == null)
                    {
                        errors.AddElement("公式错误", i, nFormula);
                    }

                }
            }

            i0 = 1;
            if (errors.Count > 0)
            {

                foreach (Error r in errors)
                {
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).FontBold = true;
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).ForeColor = errorColor;
                    gridBase_Header.Cell(r.cell.Row, r.cell.Col).BackColor = Color.Wheat;
                    lv = new ListViewItem();
                    lv.SubItems.AddRange(new string[] { r.error, r.cell.Row.ToString(), r.cell.Col.ToString() });
                    lsv_error.Items.Add(lv);
                    lsv_error.Items[i0 - 1].Text = i0.ToString();
                    i0++;
                }
                // Restores the columns and the row mapping saved before the column pass. Every
                // saved column's caption is written back, including those cleared during that
                // pass.
                doc.cols.Clear();
                doc.cols.AddRange(savedCols);
                dicRowId = savedRowId;
                foreach (Col c in savedCols)
                    doc.SelectedGrid.Cell(0, c.Num).Text = c.Text;

                pageText[0] = errors.Count + " 个错误，请更正所有的错误后再试";

                label_Common.Text = pageText[0];
                return false;
            }

            //保存++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++

            for (int i = 1; i < gridBase_Header.Rows - 1; i++)
            {
                text = gridBase_Header.Cell(i, nName).Text.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                // Every non-empty row has a column after the column pass. The name and the number
                // were written there, so this pass writes the remaining fields.
                col = doc.cols.GetElementById(GetColId(i));
                for (int j = 1; j < gridBase_Header.Cols; j++)
                {
                    text = gridBase_Header.Cell(i, j).Text.Trim();
                    switch (j)
                    {
                        case nAttribute:
                            if (text.Length == 0)
                            {
                                col.enumHeader = DefinedHeaderEnum.None;
                            }
                            else
                            {
                                col.enumHeader = doc.GetDefinedHeader(text);
                            }
                            break;
                        case nDataType:
                            // Parses cleanly, because validation checked the name, or a 录入
                            // attribute wrote one.
                            col.DataType = (DataTypeEnum)Enum.Parse(typeof(DataTypeEnum), text);
                            break;
                        case nTreeName:
                            if (text.Length == 0)
                            {
                                col.TreeId = 0;
                                continue;
                            }


                            // The id of the tree with this name in doc.treeViews, or -1 when there
                            // is none.
                            id = doc.treeViews.ExistsElement(text);
                            // Stored zero-based: a level cell of "3" gives TreeLevel 2.
                            col.TreeLevel = (byte)(byte.Parse(gridBase_Header.Cell(i, nTreeLevel).Text) - 1);
                            switch (id)
                            {
                                // An unknown name creates a new MyTreeView in doc.treeViews and
                                // binds the column to it. Rebuilding opTrees below then shows it
                                // on the tree tab.
                                case -1:
                                    id = doc.treeViews.GetCreateId();
                                    col.TreeId = (byte)id;
                                    MyTreeView addTree = new MyTreeView();
                                    addTree.TextAttribute = text;
                                    addTree.HideSelection = false;
                                    addTree.LabelEdit = true;
                                    addTree.id = (byte)id;
                                    doc.treeViews.Add(addTree);

                                    break;
                                default:
                                    col.TreeId = (byte)id;
                                    break;

                            }
                            break;
                        case nDigit:

                            if (text.Length == 0)
                            {
                                col.DecimalDigits = 0;
                                continue;
                            }
                            else
                            {
                                // Safe to parse, because validation limited non-empty text to 0 to
                                // 15.
                                col.DecimalDigits = byte.Parse(text);
                            }
                            break;
                        case nFormula:
                            if (text.Length == 0)
                            {
                                col.FormulaId = 0;
                                continue;
                            }
                            else
                            {
                                // The user form is converted to the internal form. If the same
                                // internal text already exists, the column reuses that Formula id;
                                // otherwise a new Recorder formula is added.
                                string0 = doc.SelectedGrid.TransformToInternal(FormulaTypeEnum.Recorder, text);      //在 doc.formulas.GetFormula中也做了一些处理
                            }
                            id = doc.formulas.ExistsElement(string0);
                            if (id == -1)
                            {
                                id = doc.formulas.GetCreateId();
                                col.FormulaId = (ushort)id;
                                doc.formulas.Add(new Formula(FormulaTypeEnum.Recorder, (ushort)id, string0));
                            }
                            else
                            {
                                col.FormulaId = (ushort)id;
                            }
                            break;
                        // The reverse of the mapping in LoadHeaders: empty or "（文档词典）" gives 0,
                        // "（无）" gives -1, and a library name gives that library's id as an sbyte.
                        case nVoice:
                            if (Ins.VoiceAssist != null)
                            {
                                if (string.IsNullOrEmpty(text))
                                {
                                    col.VoiceId = 0;
                                }
                                else if (text == "（文档词典）")
                                {
                                    col.VoiceId = 0;
                                }
                                else if (text == "（无）")
                                {
                                    col.VoiceId = -1;
                                }
                                else
                                {
                                    col.VoiceId = (sbyte)Ins.VoiceAssist.Libraries.GetIdByName(text);
                                }
                            }
                            break;
                    }
                }
            }
            //保存公式
            List<ushort> usedFormulaIds = new List<ushort>(5);
            // At least 19 columns, or the highest column number plus 2. MaxNum 25 gives 27 and
            // MaxNum 10 gives 19. The grid is only widened here, never narrowed.
            int minCols = doc.cols.MaxNum + 2;
            if (minCols < 19)
            {
                minCols = 19;
            }
            if (doc.SelectedGrid.Cols < minCols)
            {
                doc.SelectedGrid.Cols = minCols;
            }
            foreach (Col c in doc.cols)
            {


                // Each column's name becomes the main grid caption at its number.
                doc.SelectedGrid.Cell(0, c.Num).Text = c.Text;
                // usedFormulaIds ends up holding each formula id still referenced by a column, once. When no
                // column has a formula, RemoveElement is not called.
                if (c.FormulaId != 0 && !usedFormulaIds.Contains(c.FormulaId))
                {
                    usedFormulaIds.Add(c.FormulaId);
                }
            }
            //应该保留的公式
            {

                #region 清理垃圾公式（如果有的话）
                //清除内存仍占用的无用公式
                if (usedFormulaIds.Count > 0)
                {
                    ushort[] usedIds = new ushort[usedFormulaIds.Count];

                    usedFormulaIds.CopyTo(usedIds);
                    doc.formulas.RemoveElement(usedIds);
                }
                #endregion
                //小数位数的格式
                grid.SetDigit();

                pageText[0] = "设置已经保存";
                this.label_Common.Text = pageText[0];

                // opTrees and oldTrees are rebuilt from doc.treeViews. New trees then appear on
                // the tree tab and become its restore point, and tree-tab edits not yet saved are
                // dropped.
                opTrees.Clear();
                CloneTrees(doc.treeViews, opTrees);
                // Makes the whole caption row of the main grid bold.
                doc.SelectedGrid.Range(0, 1, 0, doc.SelectedGrid.Cols - 1).FontBold = true;
                oldTrees.Clear();
                CloneTrees(doc.treeViews, oldTrees);
                Load_tabPage_TreeView();
                // LastDataCol is raised to at least minCols - 2. That is MaxNum when MaxNum + 2 exceeds
                // 19, and 17 otherwise.
                if (doc.SelectedGrid.LastDataCol + 2 < minCols)
                    doc.SelectedGrid.LastDataCol = minCols - 2;
                doc.SelectedGrid.UpdatePayoutNum(0);
                doc.SelectedGrid.ResetAmountNum(0);
                grid.AutoColumnWidth();
                // Counted only on success; both failure paths return earlier.
                hCount++;
                return true;

            }
        }
        /// <summary>
        /// 由指定的行获取键
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private int GetColId(int row)
        {
            // Linear search of the mapping. Returns the column id placed at the row, or -1 when
            // the row has none.
            foreach (int k in dicRowId.Keys)
            {
                if (dicRowId[k] == row)
                {
                    return k;
                }
            }
            return -1;
        }
        /// <summary>
        /// 创建树的方法
        /// </summary>
        private void CreateMyTreeView()
        {

            // The default name is "树" followed by the entry count plus one, so with 3 entries it
            // is "树4". The result is trimmed, and an empty result adds nothing.
            string0 = Interaction.InputBox("请输入树名称", "新建树", "树" + (lst_selectMyTreeView.Items.Count + 1).ToString(), SystemInformation.VirtualScreen.Width / 2 - 229, SystemInformation.VirtualScreen.Height / 2 - 102).Trim();
            if (string0.Length == 0)
            {
                return;
            }
            // Only the two lists are extended. A tree is created when a header row uses this name
            // and the header save runs.
            lst_selectMyTreeView.Items.Add(string0);
            gridBase_Header.ComboBox(nTreeName).Items.Add(string0);
        }
        /// <summary>
        /// 更新下拉菜单中的树
        /// </summary>
        private void RefreshTreeViews()
        {
            // Load_tabPage_TreeView, which runs later in Load, clears both lists and refills them
            // with each tree's TextAttribute.
            foreach (MyTreeView tree in doc.treeViews)
            {
                gridBase_Header.ComboBox(nTreeName).Items.Clear();
                gridBase_Header.ComboBox(nTreeName).Items.Add(tree.Name);
                cmb_selectMyTreeView.Items.Clear();
                cmb_selectMyTreeView.Items.Add(tree.Name);
            }
        }
        /// <summary>
        /// 节点上移
        /// </summary>
        private void 上移ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A node with no TreeView has been removed from its tree, so there is nothing to move.
            // MoveNode itself moves the tree's current SelectedNode.
            if (selectedNode == null || selectedNode.TreeView == null)
                return;
            MoveNode(true);
        }
        /// <summary>
        /// 节点下移
        /// </summary>
        private void 下移ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedNode == null || selectedNode.TreeView == null)
                return;
            MoveNode(false);
        }

        /// <summary>
        /// 保存树
        /// </summary>
        private void btn_saveMyTreeView_Click(object sender, EventArgs e)
        {
            if (selectedTree == null)
                return;
            // doc.treeViews is replaced by a clone of opTrees. The working trees on screen stay in
            // opTrees, so editing can continue.
            doc.treeViews.Clear();
            CloneTrees(opTrees, doc.treeViews);
            pageText[1] = "设置已经保存";
            this.label_Common.Text = pageText[1];
            Load_tabPage_TreeView();
            // Rows are emptied and reloaded so tree names shown in the header grid follow renames
            // made here, and no row keeps the cells of a column saved away since Load.
            gridBase_Header.Rows = 1;
            LoadHeaders();
            // Counted toward opCount on close.
            tCount++;
        }

        /// <summary>
        /// 取消树
        /// </summary>
        private void btn_cancelMyTreeView_Click(object sender, EventArgs e)
        {
            if (selectedTree == null)
                return;
            // The document and the working trees both go back to the restore point.
            // Load_tabPage_TreeView then disposes the controls that are no longer in opTrees.
            doc.treeViews.Clear();
            CloneTrees(oldTrees, doc.treeViews);

            opTrees.Clear();
            CloneTrees(oldTrees, opTrees);

            Load_tabPage_TreeView();
            pageText[1] = "设置已经取消";
            this.label_Common.Text = pageText[1];
            splitContainer_tree.Refresh();
            // Canceled tree saves no longer count toward opCount.
            tCount = 0;
        }

        private void 添加项ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddBrotherNode();
        }

        private void 添加子项ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddChildNode();
        }

        private void 删除项ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteCurrentNode();
        }
        private void 删除子项ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteChildNode();
        }

        /// <summary>
        /// 切换控件
        /// </summary>
        private void cmb_selectMyTreeView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is also the index of the tree control, because both were filled in
            // opTrees order.
            selectedTree = (MyTreeView)splitContainer_tree.Panel1.Controls[cmb_selectMyTreeView.SelectedIndex];
            // Node edits act on the node selected in the tree now shown, not in the one left.
            selectedNode = selectedTree.SelectedNode;

            // Only the chosen tree stays visible. All trees remain docked in the same panel.
            int0 = 0;
            foreach (Control item in splitContainer_tree.Panel1.Controls)
            {
                if (int0 == cmb_selectMyTreeView.SelectedIndex)
                {
                    item.Visible = true;
                }
                else
                {
                    item.Visible = false;
                }
                int0++;
            }
        }

        private void btn_deleteNode_Click(object sender, EventArgs e)
        {
            DeleteCurrentNode();
        }

        private void btn_addNode_Click(object sender, EventArgs e)
        {
            AddBrotherNode();
        }

        private void btn_Undo_Click(object sender, EventArgs e)
        {
            // Puts the text held in string0 back into the node and the text box. That is normally
            // the text captured at the last selection or right click.
            if (selectedTree == null || selectedNode == null)
                return;
            selectedNode.Text = string0;
            txt_nodeText.Text = string0;

        }

        private void btn_deleteMyTreeView1_Click(object sender, EventArgs e)
        {
            if (selectedTree == null)
                return;
            if (opTrees.Count == 0)
                return;
            // Collects the columns in doc.cols bound to this tree and names them in the question.
            // When there are none, the tree is removed without asking.
            List<int> idList = new List<int>(5);
            int0 = 0;

            foreach (Col c in doc.cols)
            {
                if (c.TreeId == selectedTree.id)
                {
                    idList.Add(c.Id);
                }
            }
            if (idList.Count > 0)
            {
                string0 = "所有依赖于该树的表头：";
                foreach (int k in idList)
                {
                    string0 = string0 + "\"" + doc.cols.GetElementById(k).Text + "\" ";
                }
                string0 = string0 + "将受到影响，是否继续？";
                if (DialogResult.Yes == MessageBox.Show(string0, "ExcelPlus", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // The tree is removed only from opTrees. doc.treeViews and the columns change
                    // only when the tree save runs, and Load_tabPage_TreeView disposes the removed
                    // control.
                    opTrees.Remove(selectedTree);
                    Load_tabPage_TreeView();
                }
            }
            else
            {
                opTrees.Remove(selectedTree);
                Load_tabPage_TreeView();
            }

        }

        private void btn_saveMyTreeViewChange_Click(object sender, EventArgs e)
        {
            if (selectedTree == null || selectedNode == null)
                return;
            // Writes the trimmed text only to the working tree. The tree tab's AcceptButton also
            // runs this when Enter is pressed.
            selectedNode.Text = txt_nodeText.Text.Trim();


        }

        private void btn_renameMyTreeView1_Click(object sender, EventArgs e)
        {
            if (selectedTree == null)
                return;
            string0 = Interaction.InputBox("请输入树名称", "重命名树", cmb_selectMyTreeView.Text, SystemInformation.VirtualScreen.Width / 2 - 229, SystemInformation.VirtualScreen.Height / 2 - 102).Trim();

            if (string0.Length == 0)
            {
                return;
            }
            else
            {
                // Renames the working tree and its combo entry. The header tab shows the new name
                // after the tree save reloads the headers.
                selectedTree.TextAttribute = string0;
                cmb_selectMyTreeView.Items[cmb_selectMyTreeView.SelectedIndex] = string0;
            }
        }

        #region 树节点常用方法
        private void DeleteCurrentNode()
        {
            if (selectedTree == null)
                return;
            if (selectedNode == null)
            {
                return;
            }
            // The parent is kept before Remove detaches the node.
            nodeParent = selectedNode.Parent;
            if (selectedNode.Nodes.Count > 0)
            {
                selectedNode.Remove();
                if (selectedNode.Level != 0 && selectedNode.Parent.Nodes.Count > 0)
                {
                    selectedNode.Parent.Expand();
                }
            }
            else
            {
                selectedNode.Remove();
                if (selectedNode.Level != 0 && selectedNode.Parent.Nodes.Count > 0)
                {
                    selectedNode.Parent.Expand();
                }
            }
            // The parent's last remaining child becomes selected. For a root node, or a parent
            // left with no children, the selection is not set here.
            if (nodeParent != null && nodeParent.Nodes.Count > 0)
            {
                selectedTree.SelectedNode = nodeParent.Nodes[nodeParent.Nodes.Count - 1];
            }
        }
        private void DeleteChildNode()
        {
            if (selectedTree == null)
                return;
            if (selectedNode == null)
            {
                return;
            }
            // Removes every child and keeps the node itself.
            if (selectedNode.Nodes.Count > 0)
                selectedNode.Nodes.Clear();
        }
        private void AddBrotherNode()
        {
            if (selectedTree == null)
                return;
            // With no node selected, or an empty tree, a root node named "新增项" is added and
            // selected.
            if (selectedNode == null || selectedTree.Nodes.Count == 0)
            {
                selectedTree.Nodes.Add("新增项");
                selectedTree.SelectedNode = selectedTree.Nodes[selectedTree.Nodes.Count - 1];
            }
            else
            {
                if (selectedNode.Parent != null)
                    nodeParent = selectedNode.Parent;
                else
                    nodeParent = null;
                // A child node gets a new last sibling under its parent; a root node gets a new
                // last root node.
                if (selectedNode.Level != 0)
                {
                    selectedNode.Parent.Nodes.Add("新增项");
                    selectedTree.SelectedNode = selectedNode;
                    if (selectedNode.Parent.Nodes.Count > 0)
                        selectedNode.Parent.Expand();
                }
                else
                {
                    selectedNode.TreeView.Nodes.Add("新增项");
                    selectedTree.SelectedNode = selectedNode;
                }
            }
            // Selects the new node, which is the parent's last child or the last root node. With
            // root nodes A and B and A selected, the new node becomes the third root node and is
            // selected.
            if (nodeParent != null && nodeParent.Nodes.Count > 0)
            {
                selectedTree.SelectedNode = nodeParent.Nodes[nodeParent.Nodes.Count - 1];
            }
            else
            {
                selectedTree.SelectedNode = selectedTree.Nodes[selectedTree.Nodes.Count - 1];
            }
        }
        private void AddChildNode()
        {
            if (selectedTree == null)
                return;
            // The current node becomes the parent. Without a selection, the new node goes to the
            // root instead.
            nodeParent = selectedNode;
            if (selectedNode == null)
            {
                selectedTree.Nodes.Add("新增项");
                selectedNode = selectedTree.Nodes[selectedTree.Nodes.Count - 1];
                selectedTree.SelectedNode = selectedNode;
            }
            else
            {
                // The new child is added last and made the current node.
                selectedNode.Nodes.Add("新增项");
                selectedNode = selectedNode.Nodes[selectedNode.Nodes.Count - 1];
                selectedTree.SelectedNode = selectedNode;
            }
            if (selectedNode.Nodes.Count > 0)
            {
                selectedNode.Expand();
            }
            // Selecting the parent's last child selects the node just added again, which raises
            // AfterSelect and updates the text box.
            if (nodeParent != null && nodeParent.Nodes.Count > 0)
            {
                selectedTree.SelectedNode = nodeParent.Nodes[nodeParent.Nodes.Count - 1];
            }
        }

        private void MoveNode(bool bUp)
        {
            if (selectedTree == null)
                return;
            // Moves the tree's SelectedNode, one place up or down among its siblings.
            if (selectedTree.SelectedNode != null)
            {
                if (selectedTree.SelectedNode.Parent != null)
                {
                    TreeNode current = selectedTree.SelectedNode;
                    int count = current.Parent.Nodes.Count;
                    int nCurIndex = selectedTree.SelectedNode.Index;
                    // The first node cannot move up and the last cannot move down.
                    if (nCurIndex == 0)
                    {
                        if (bUp)
                            return;
                    }
                    if (nCurIndex == current.Parent.Nodes.Count - 1)
                    {
                        if (!bUp)
                            return;
                    }
                    if (nCurIndex != count - 1 || bUp)
                    {
                        // The node is removed and then inserted at the new index. With children A,
                        // B, C, D, moving B (index 1) down removes it, leaving A, C, D, and
                        // inserting it at 2 gives A, C, B, D.
                        nCurIndex = bUp ? nCurIndex - 1 : nCurIndex + 1;
                        TreeNode parentNodes = current.Parent;
                        selectedTree.SelectedNode.Remove();
                        parentNodes.Nodes.Insert(nCurIndex, current);
                        selectedTree.SelectedNode = current;
                    }

                }
                else
                {
                    TreeNode current = selectedTree.SelectedNode;

                    int nCurIndex = selectedTree.SelectedNode.Index;
                    if (nCurIndex == 0)
                    {
                        if (bUp)
                            return;
                    }
                    if (nCurIndex == selectedTree.Nodes.Count - 1)
                    {
                        if (!bUp)
                            return;
                    }
                    // Root nodes move the same way within selectedTree.Nodes.
                    nCurIndex = bUp ? nCurIndex - 1 : nCurIndex + 1;
                    selectedTree.SelectedNode.Remove();
                    selectedTree.Nodes.Insert(nCurIndex, current);
                    selectedTree.SelectedNode = current;
                }
            }
        }
        #endregion

        private void btn_upNode_Click(object sender, EventArgs e)
        {
            MoveNode(true);
        }

        private void btn_down_Click(object sender, EventArgs e)
        {
            MoveNode(false);
        }

        private void 全部展开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedTree == null)
                return;
            // Expands every node of the current tree.
            selectedTree.ExpandTree();
        }

        private void 全部折叠ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedTree == null)
                return;
            // Collapses every node of the current tree.
            selectedTree.CollapseTree(true);
        }

        private void btn_close1_Click(object sender, EventArgs e)
        {
            btn_close_Click(sender, e);
        }

        private void btn_pre1_Click(object sender, EventArgs e)
        {
            // Returns to the header tab, which is index 0.
            this.tabControl1.SelectedIndex = 0;
        }


        private void gridHeader_KeyPress(Object Sender, System.Windows.Forms.KeyPressEventArgs e)
        {

            gridBase_Header.ExtendRowsByKeyChar(e.KeyChar);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // On the tree tab, Enter confirms the node text through btn_saveNodeChange; the header
            // tab has no accept button.
            if (this.tabControl1.SelectedIndex == 1)
            {
                this.AcceptButton = btn_saveNodeChange;
            }
            else
            {
                this.AcceptButton = null;
            }
            if (tabControl1.SelectedTab != null)
            {
                // Shows the status text last stored for the tab that is now selected.
                label_Common.Text = pageText[tabControl1.SelectedIndex];
            }
        }

        private void 公式编辑器FToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Without a numeric column in doc.cols, OK saves the headers first, and Cancel returns
            // to editing.
            if (!doc.cols.ContainsNumeric)
            {
                if (DialogResult.Cancel ==
                    MessageBox.Show("当前没有数值类型的表头\r\r1，如果是新设置好的表头，请单击“确定”立即保存并打开公式编辑器。\r2，单击“取消”继续设置表头。", "ExcelPlus", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                {
                    return;
                }
                else
                {
                    // The formula editor opens only when the save succeeds. It relies on at least
                    // one numeric column already being stored in doc.cols.
                    // The save itself reloads the trees, raises LastDataCol and counts the save.
                    if (!SaveHeaderChanged())
                    {
                        return;
                    }
                }
            }
            // Passes the formula text of the active row. The caption row, row 0, passes null
            // instead.
            string formulaInternal = gridBase_Header.Cell(gridBase_Header.ActiveCell.Row, nFormula).Text;
            if (gridBase_Header.ActiveCell.Row == 0)
            {
                formulaInternal = null;
            }
            // The editor is opened modeless with the document and the chosen formula text.
            frmFormula editor = new frmFormula(doc,formulaInternal);
            editor.Show();
        }


        private void 清空表头ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks only when there are columns. The header rows are emptied, and doc.cols and
            // dicRowId are cleared.
            if (doc.cols.Count > 0 && DialogResult.OK == MessageBox.Show("确定要清除所有的表头吗？", "ExcelPlus", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {

                int rows = gridBase_Header.Rows;
                gridBase_Header.AutoRedraw = false;
                gridBase_Header.Rows = 1;
                gridBase_Header.Rows = rows;
                doc.cols.Clear();
                dicRowId.Clear();
                
                gridBase_Header.AutoRedraw = true;
                gridBase_Header.Refresh();
                // Every caption in row 0 of the main grid is cleared. oldCols and dicRowIdOld are
                // kept, so a header cancel can still restore them.
                doc.SelectedGrid.Range(0, 1, 0, doc.SelectedGrid.Cols - 1).ClearText();
            }
        }

        private void 查找ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The search form receives this form and the document, and opens modeless.
            frmSearchNode f = new frmSearchNode(this, doc);
            f.Show();
        }
        /// <summary>
        /// 点击右上角按钮关闭界面
        /// </summary>
        private void frmDesigner_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether from a button or the title bar. Saves counted since the
            // last cancel of each tab are added to the grid's opCount.
            doc.SelectedGrid.opCount += hCount + tCount;
        }
    }
}

namespace ExcelPlus
{
    partial class frmDesigner
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDesigner));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_header = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridBase_Header = new GridBase();
            this.cm_Header = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.剪切ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.粘贴ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.清除内容ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.公式编辑器FToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清空表头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button_Exit = new System.Windows.Forms.Button();
            this.btn_cancelHeader = new System.Windows.Forms.Button();
            this.lsv_error = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lst_selectMyTreeView = new System.Windows.Forms.ListBox();
            this.btn_deleteMyTreeView = new System.Windows.Forms.Button();
            this.btn_createMyTreeView = new System.Windows.Forms.Button();
            this.btn_renameMyTreeView = new System.Windows.Forms.Button();
            this.btn_saveHeaderChange = new System.Windows.Forms.Button();
            this.tabPage_Tree = new System.Windows.Forms.TabPage();
            this.splitContainer_tree = new System.Windows.Forms.SplitContainer();
            this.btn_pre1 = new System.Windows.Forms.Button();
            this.button_Exit1 = new System.Windows.Forms.Button();
            this.btn_down = new System.Windows.Forms.Button();
            this.btn_upNode = new System.Windows.Forms.Button();
            this.btn_deleteNode = new System.Windows.Forms.Button();
            this.btn_addNode = new System.Windows.Forms.Button();
            this.btn_cancelMyTreeView = new System.Windows.Forms.Button();
            this.btn_saveMyTreeView = new System.Windows.Forms.Button();
            this.btn_Undo = new System.Windows.Forms.Button();
            this.btn_renameMyTreeView1 = new System.Windows.Forms.Button();
            this.btn_deleteMyTreeView1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_saveNodeChange = new System.Windows.Forms.Button();
            this.txt_nodeText = new System.Windows.Forms.TextBox();
            this.cmb_selectMyTreeView = new System.Windows.Forms.ComboBox();
            this.cm_Tree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.添加项ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.添加子项ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.删除项ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除子项ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.上移ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.下移ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.全部展开ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.全部折叠ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查找ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.label_Common = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage_header.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.cm_Header.SuspendLayout();
            this.tabPage_Tree.SuspendLayout();
            this.splitContainer_tree.Panel2.SuspendLayout();
            this.splitContainer_tree.SuspendLayout();
            this.cm_Tree.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabPage_header);
            this.tabControl1.Controls.Add(this.tabPage_Tree);
            this.tabControl1.Location = new System.Drawing.Point(6, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(995, 509);
            this.tabControl1.TabIndex = 9;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage_header
            // 
            this.tabPage_header.Controls.Add(this.splitContainer1);
            this.tabPage_header.Location = new System.Drawing.Point(4, 22);
            this.tabPage_header.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage_header.Name = "tabPage_header";
            this.tabPage_header.Size = new System.Drawing.Size(987, 483);
            this.tabPage_header.TabIndex = 0;
            this.tabPage_header.Text = "表头";
            this.tabPage_header.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.gridBase_Header);
            this.splitContainer1.Panel2.Controls.Add(this.button_Exit);
            this.splitContainer1.Panel2.Controls.Add(this.btn_cancelHeader);
            this.splitContainer1.Panel2.Controls.Add(this.lsv_error);
            this.splitContainer1.Panel2.Controls.Add(this.label4);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.lst_selectMyTreeView);
            this.splitContainer1.Panel2.Controls.Add(this.btn_deleteMyTreeView);
            this.splitContainer1.Panel2.Controls.Add(this.btn_createMyTreeView);
            this.splitContainer1.Panel2.Controls.Add(this.btn_renameMyTreeView);
            this.splitContainer1.Panel2.Controls.Add(this.btn_saveHeaderChange);
            this.splitContainer1.Size = new System.Drawing.Size(987, 483);
            this.splitContainer1.SplitterDistance = 782;
            this.splitContainer1.TabIndex = 1;
            // 
            // gridBase_Header
            // 
            ((System.Windows.Forms.Control)this.gridBase_Header).AllowDrop = true;
            this.gridBase_Header.AllowUserReorderColumn = true;
            this.gridBase_Header.BoldFixedCell = false;
            this.gridBase_Header.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("gridBase_Header.CheckedImage")));
            this.gridBase_Header.Cols = 10;
            ((System.Windows.Forms.Control)this.gridBase_Header).ContextMenuStrip = this.cm_Header;
            this.gridBase_Header.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.gridBase_Header.DefaultRowHeight = 17;
            this.gridBase_Header.DisableRButtonSelect = false;
            this.gridBase_Header.DisplayRowNumber = true;
            ((System.Windows.Forms.Control)this.gridBase_Header).Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridBase_Header.EnableLastCol = false;
            this.gridBase_Header.ExtendLastCol = true;
            this.gridBase_Header.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gridBase_Header.GridColor = System.Drawing.SystemColors.Control;
            this.gridBase_Header.IsFocusedCell = false;
            ((System.Windows.Forms.Control)this.gridBase_Header).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)this.gridBase_Header).Name = "gridBase_Header";
            ((System.Windows.Forms.Control)this.gridBase_Header).Size = new System.Drawing.Size(782, 483);
            ((System.Windows.Forms.Control)this.gridBase_Header).TabIndex = 0;
            this.gridBase_Header.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("gridBase_Header.UncheckedImage")));
            this.gridBase_Header.KeyPress += new FlexCell.Grid.KeyPressEventHandler(this.gridHeader_KeyPress);
            // 
            // cm_Header
            // 
            this.cm_Header.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.剪切ToolStripMenuItem,
            this.复制ToolStripMenuItem,
            this.粘贴ToolStripMenuItem,
            this.toolStripMenuItem5,
            this.清除内容ToolStripMenuItem,
            this.toolStripMenuItem6,
            this.插入行ToolStripMenuItem,
            this.删除行ToolStripMenuItem,
            this.toolStripMenuItem4,
            this.公式编辑器FToolStripMenuItem,
            this.清空表头ToolStripMenuItem});
            this.cm_Header.Name = "cm_header";
            this.cm_Header.Size = new System.Drawing.Size(178, 198);
            // 
            // 剪切ToolStripMenuItem
            // 
            this.剪切ToolStripMenuItem.Name = "剪切ToolStripMenuItem";
            this.剪切ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X;
            this.剪切ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.剪切ToolStripMenuItem.Text = "剪切(&T)";
            this.剪切ToolStripMenuItem.Click += new System.EventHandler(this.剪切TToolStripMenuItem_Click);
            // 
            // 复制ToolStripMenuItem
            // 
            this.复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
            this.复制ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
            this.复制ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.复制ToolStripMenuItem.Text = "复制(&C)";
            this.复制ToolStripMenuItem.Click += new System.EventHandler(this.复制CToolStripMenuItem_Click);
            // 
            // 粘贴ToolStripMenuItem
            // 
            this.粘贴ToolStripMenuItem.Name = "粘贴ToolStripMenuItem";
            this.粘贴ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
            this.粘贴ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.粘贴ToolStripMenuItem.Text = "粘贴(&P)";
            this.粘贴ToolStripMenuItem.Click += new System.EventHandler(this.粘贴VToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(174, 6);
            // 
            // 清除内容ToolStripMenuItem
            // 
            this.清除内容ToolStripMenuItem.Name = "清除内容ToolStripMenuItem";
            this.清除内容ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.清除内容ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.清除内容ToolStripMenuItem.Text = "清除内容(&N)";
            this.清除内容ToolStripMenuItem.Click += new System.EventHandler(this.清除内容ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(174, 6);
            // 
            // 插入行ToolStripMenuItem
            // 
            this.插入行ToolStripMenuItem.Name = "插入行ToolStripMenuItem";
            this.插入行ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.插入行ToolStripMenuItem.Text = "插入行(&I)";
            this.插入行ToolStripMenuItem.Click += new System.EventHandler(this.插入行ToolStripMenuItem_Click);
            // 
            // 删除行ToolStripMenuItem
            // 
            this.删除行ToolStripMenuItem.Name = "删除行ToolStripMenuItem";
            this.删除行ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.删除行ToolStripMenuItem.Text = "删除行(&D)";
            this.删除行ToolStripMenuItem.Visible = false;
            this.删除行ToolStripMenuItem.Click += new System.EventHandler(this.删除行ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(174, 6);
            this.toolStripMenuItem4.Visible = false;
            // 
            // 公式编辑器FToolStripMenuItem
            // 
            this.公式编辑器FToolStripMenuItem.Name = "公式编辑器FToolStripMenuItem";
            this.公式编辑器FToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.公式编辑器FToolStripMenuItem.Text = "公式编辑器(&F)...";
            this.公式编辑器FToolStripMenuItem.Click += new System.EventHandler(this.公式编辑器FToolStripMenuItem_Click);
            // 
            // 清空表头ToolStripMenuItem
            // 
            this.清空表头ToolStripMenuItem.Name = "清空表头ToolStripMenuItem";
            this.清空表头ToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.清空表头ToolStripMenuItem.Text = "全部清除";
            this.清空表头ToolStripMenuItem.Visible = false;
            this.清空表头ToolStripMenuItem.Click += new System.EventHandler(this.清空表头ToolStripMenuItem_Click);
            // 
            // button_Exit
            // 
            this.button_Exit.Location = new System.Drawing.Point(118, 166);
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.Size = new System.Drawing.Size(75, 23);
            this.button_Exit.TabIndex = 21;
            this.button_Exit.Text = "返回";
            this.button_Exit.UseVisualStyleBackColor = true;
            this.button_Exit.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_cancelHeader
            // 
            this.btn_cancelHeader.Location = new System.Drawing.Point(26, 166);
            this.btn_cancelHeader.Name = "btn_cancelHeader";
            this.btn_cancelHeader.Size = new System.Drawing.Size(75, 23);
            this.btn_cancelHeader.TabIndex = 20;
            this.btn_cancelHeader.Text = "还原";
            this.btn_cancelHeader.UseVisualStyleBackColor = true;
            this.btn_cancelHeader.Click += new System.EventHandler(this.btn_cancelHeader_Click);
            // 
            // lsv_error
            // 
            this.lsv_error.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lsv_error.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.lsv_error.FullRowSelect = true;
            this.lsv_error.Location = new System.Drawing.Point(17, 221);
            this.lsv_error.Name = "lsv_error";
            this.lsv_error.Size = new System.Drawing.Size(181, 246);
            this.lsv_error.TabIndex = 19;
            this.lsv_error.UseCompatibleStateImageBehavior = false;
            this.lsv_error.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 12;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "说明";
            this.columnHeader2.Width = 91;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "行";
            this.columnHeader3.Width = 38;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "列";
            this.columnHeader4.Width = 34;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 206);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 12);
            this.label4.TabIndex = 18;
            this.label4.Text = "错误列表";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 16;
            this.label3.Text = "树";
            // 
            // lst_selectMyTreeView
            // 
            this.lst_selectMyTreeView.FormattingEnabled = true;
            this.lst_selectMyTreeView.ItemHeight = 12;
            this.lst_selectMyTreeView.Location = new System.Drawing.Point(26, 26);
            this.lst_selectMyTreeView.Name = "lst_selectMyTreeView";
            this.lst_selectMyTreeView.Size = new System.Drawing.Size(167, 76);
            this.lst_selectMyTreeView.TabIndex = 7;
            // 
            // btn_deleteMyTreeView
            // 
            this.btn_deleteMyTreeView.Location = new System.Drawing.Point(118, 108);
            this.btn_deleteMyTreeView.Name = "btn_deleteMyTreeView";
            this.btn_deleteMyTreeView.Size = new System.Drawing.Size(75, 23);
            this.btn_deleteMyTreeView.TabIndex = 3;
            this.btn_deleteMyTreeView.Text = "删除";
            this.toolTip1.SetToolTip(this.btn_deleteMyTreeView, "删除树");
            this.btn_deleteMyTreeView.UseVisualStyleBackColor = true;
            this.btn_deleteMyTreeView.Click += new System.EventHandler(this.btn_deleteMyTreeView_Click);
            // 
            // btn_createMyTreeView
            // 
            this.btn_createMyTreeView.Location = new System.Drawing.Point(26, 108);
            this.btn_createMyTreeView.Name = "btn_createMyTreeView";
            this.btn_createMyTreeView.Size = new System.Drawing.Size(75, 23);
            this.btn_createMyTreeView.TabIndex = 2;
            this.btn_createMyTreeView.Text = "新建";
            this.toolTip1.SetToolTip(this.btn_createMyTreeView, "新建树");
            this.btn_createMyTreeView.UseVisualStyleBackColor = true;
            this.btn_createMyTreeView.Click += new System.EventHandler(this.btn_createMyTreeView_Click);
            // 
            // btn_renameMyTreeView
            // 
            this.btn_renameMyTreeView.Location = new System.Drawing.Point(26, 137);
            this.btn_renameMyTreeView.Name = "btn_renameMyTreeView";
            this.btn_renameMyTreeView.Size = new System.Drawing.Size(75, 23);
            this.btn_renameMyTreeView.TabIndex = 4;
            this.btn_renameMyTreeView.Text = "重命名";
            this.toolTip1.SetToolTip(this.btn_renameMyTreeView, "重命名树");
            this.btn_renameMyTreeView.UseVisualStyleBackColor = true;
            this.btn_renameMyTreeView.Click += new System.EventHandler(this.btn_renameMyTreeView_Click);
            // 
            // btn_saveHeaderChange
            // 
            this.btn_saveHeaderChange.Location = new System.Drawing.Point(118, 137);
            this.btn_saveHeaderChange.Name = "btn_saveHeaderChange";
            this.btn_saveHeaderChange.Size = new System.Drawing.Size(75, 23);
            this.btn_saveHeaderChange.TabIndex = 5;
            this.btn_saveHeaderChange.Text = "保存";
            this.btn_saveHeaderChange.UseVisualStyleBackColor = true;
            this.btn_saveHeaderChange.Click += new System.EventHandler(this.btn_saveHeaderChange_Click);
            // 
            // tabPage_Tree
            // 
            this.tabPage_Tree.Controls.Add(this.splitContainer_tree);
            this.tabPage_Tree.Location = new System.Drawing.Point(4, 22);
            this.tabPage_Tree.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage_Tree.Name = "tabPage_Tree";
            this.tabPage_Tree.Size = new System.Drawing.Size(907, 483);
            this.tabPage_Tree.TabIndex = 1;
            this.tabPage_Tree.Text = "树";
            this.tabPage_Tree.UseVisualStyleBackColor = true;
            // 
            // splitContainer_tree
            // 
            this.splitContainer_tree.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer_tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer_tree.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer_tree.Location = new System.Drawing.Point(0, 0);
            this.splitContainer_tree.Name = "splitContainer_tree";
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_pre1);
            this.splitContainer_tree.Panel2.Controls.Add(this.button_Exit1);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_down);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_upNode);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_deleteNode);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_addNode);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_cancelMyTreeView);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_saveMyTreeView);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_Undo);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_renameMyTreeView1);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_deleteMyTreeView1);
            this.splitContainer_tree.Panel2.Controls.Add(this.label2);
            this.splitContainer_tree.Panel2.Controls.Add(this.label1);
            this.splitContainer_tree.Panel2.Controls.Add(this.btn_saveNodeChange);
            this.splitContainer_tree.Panel2.Controls.Add(this.txt_nodeText);
            this.splitContainer_tree.Panel2.Controls.Add(this.cmb_selectMyTreeView);
            this.splitContainer_tree.Size = new System.Drawing.Size(907, 483);
            this.splitContainer_tree.SplitterDistance = 702;
            this.splitContainer_tree.TabIndex = 0;
            // 
            // btn_pre1
            // 
            this.btn_pre1.Location = new System.Drawing.Point(26, 253);
            this.btn_pre1.Name = "btn_pre1";
            this.btn_pre1.Size = new System.Drawing.Size(75, 23);
            this.btn_pre1.TabIndex = 32;
            this.btn_pre1.Text = "上一页";
            this.btn_pre1.UseVisualStyleBackColor = true;
            this.btn_pre1.Click += new System.EventHandler(this.btn_pre1_Click);
            // 
            // button_Exit1
            // 
            this.button_Exit1.Location = new System.Drawing.Point(118, 253);
            this.button_Exit1.Name = "button_Exit1";
            this.button_Exit1.Size = new System.Drawing.Size(75, 23);
            this.button_Exit1.TabIndex = 31;
            this.button_Exit1.Text = "返回";
            this.button_Exit1.UseVisualStyleBackColor = true;
            this.button_Exit1.Click += new System.EventHandler(this.btn_close1_Click);
            // 
            // btn_down
            // 
            this.btn_down.Enabled = false;
            this.btn_down.Location = new System.Drawing.Point(118, 166);
            this.btn_down.Name = "btn_down";
            this.btn_down.Size = new System.Drawing.Size(75, 23);
            this.btn_down.TabIndex = 29;
            this.btn_down.Text = "下移";
            this.btn_down.UseVisualStyleBackColor = true;
            this.btn_down.Click += new System.EventHandler(this.btn_down_Click);
            // 
            // btn_upNode
            // 
            this.btn_upNode.Enabled = false;
            this.btn_upNode.Location = new System.Drawing.Point(26, 166);
            this.btn_upNode.Name = "btn_upNode";
            this.btn_upNode.Size = new System.Drawing.Size(75, 23);
            this.btn_upNode.TabIndex = 28;
            this.btn_upNode.Text = "上移";
            this.btn_upNode.UseVisualStyleBackColor = true;
            this.btn_upNode.Click += new System.EventHandler(this.btn_upNode_Click);
            // 
            // btn_deleteNode
            // 
            this.btn_deleteNode.Enabled = false;
            this.btn_deleteNode.Location = new System.Drawing.Point(26, 137);
            this.btn_deleteNode.Name = "btn_deleteNode";
            this.btn_deleteNode.Size = new System.Drawing.Size(75, 23);
            this.btn_deleteNode.TabIndex = 27;
            this.btn_deleteNode.Text = "删除节点";
            this.btn_deleteNode.UseVisualStyleBackColor = true;
            this.btn_deleteNode.Click += new System.EventHandler(this.btn_deleteNode_Click);
            // 
            // btn_addNode
            // 
            this.btn_addNode.Enabled = false;
            this.btn_addNode.Location = new System.Drawing.Point(118, 137);
            this.btn_addNode.Name = "btn_addNode";
            this.btn_addNode.Size = new System.Drawing.Size(75, 23);
            this.btn_addNode.TabIndex = 26;
            this.btn_addNode.Text = "添加节点";
            this.btn_addNode.UseVisualStyleBackColor = true;
            this.btn_addNode.Click += new System.EventHandler(this.btn_addNode_Click);
            // 
            // btn_cancelMyTreeView
            // 
            this.btn_cancelMyTreeView.Enabled = false;
            this.btn_cancelMyTreeView.Location = new System.Drawing.Point(26, 224);
            this.btn_cancelMyTreeView.Name = "btn_cancelMyTreeView";
            this.btn_cancelMyTreeView.Size = new System.Drawing.Size(75, 23);
            this.btn_cancelMyTreeView.TabIndex = 24;
            this.btn_cancelMyTreeView.Text = "还原";
            this.btn_cancelMyTreeView.UseVisualStyleBackColor = true;
            this.btn_cancelMyTreeView.Click += new System.EventHandler(this.btn_cancelMyTreeView_Click);
            // 
            // btn_saveMyTreeView
            // 
            this.btn_saveMyTreeView.Enabled = false;
            this.btn_saveMyTreeView.Location = new System.Drawing.Point(118, 224);
            this.btn_saveMyTreeView.Name = "btn_saveMyTreeView";
            this.btn_saveMyTreeView.Size = new System.Drawing.Size(75, 23);
            this.btn_saveMyTreeView.TabIndex = 23;
            this.btn_saveMyTreeView.Text = "保存";
            this.btn_saveMyTreeView.UseVisualStyleBackColor = true;
            this.btn_saveMyTreeView.Click += new System.EventHandler(this.btn_saveMyTreeView_Click);
            // 
            // btn_Undo
            // 
            this.btn_Undo.Enabled = false;
            this.btn_Undo.Location = new System.Drawing.Point(26, 108);
            this.btn_Undo.Name = "btn_Undo";
            this.btn_Undo.Size = new System.Drawing.Size(75, 23);
            this.btn_Undo.TabIndex = 21;
            this.btn_Undo.Text = "撤消";
            this.btn_Undo.UseVisualStyleBackColor = true;
            this.btn_Undo.Click += new System.EventHandler(this.btn_Undo_Click);
            // 
            // btn_renameMyTreeView1
            // 
            this.btn_renameMyTreeView1.Enabled = false;
            this.btn_renameMyTreeView1.Location = new System.Drawing.Point(26, 195);
            this.btn_renameMyTreeView1.Name = "btn_renameMyTreeView1";
            this.btn_renameMyTreeView1.Size = new System.Drawing.Size(75, 23);
            this.btn_renameMyTreeView1.TabIndex = 20;
            this.btn_renameMyTreeView1.Text = "重命名";
            this.toolTip1.SetToolTip(this.btn_renameMyTreeView1, "重命名树");
            this.btn_renameMyTreeView1.UseVisualStyleBackColor = true;
            this.btn_renameMyTreeView1.Click += new System.EventHandler(this.btn_renameMyTreeView1_Click);
            // 
            // btn_deleteMyTreeView1
            // 
            this.btn_deleteMyTreeView1.Enabled = false;
            this.btn_deleteMyTreeView1.Location = new System.Drawing.Point(118, 195);
            this.btn_deleteMyTreeView1.Name = "btn_deleteMyTreeView1";
            this.btn_deleteMyTreeView1.Size = new System.Drawing.Size(75, 23);
            this.btn_deleteMyTreeView1.TabIndex = 17;
            this.btn_deleteMyTreeView1.Text = "删除";
            this.toolTip1.SetToolTip(this.btn_deleteMyTreeView1, "删除树");
            this.btn_deleteMyTreeView1.UseVisualStyleBackColor = true;
            this.btn_deleteMyTreeView1.Click += new System.EventHandler(this.btn_deleteMyTreeView1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 15;
            this.label2.Text = "树";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 14;
            this.label1.Text = "节点";
            // 
            // btn_saveNodeChange
            // 
            this.btn_saveNodeChange.Enabled = false;
            this.btn_saveNodeChange.Location = new System.Drawing.Point(118, 108);
            this.btn_saveNodeChange.Name = "btn_saveNodeChange";
            this.btn_saveNodeChange.Size = new System.Drawing.Size(75, 23);
            this.btn_saveNodeChange.TabIndex = 13;
            this.btn_saveNodeChange.Text = "确定";
            this.btn_saveNodeChange.UseVisualStyleBackColor = true;
            this.btn_saveNodeChange.Click += new System.EventHandler(this.btn_saveMyTreeViewChange_Click);
            // 
            // txt_nodeText
            // 
            this.txt_nodeText.Enabled = false;
            this.txt_nodeText.HideSelection = false;
            this.txt_nodeText.Location = new System.Drawing.Point(26, 69);
            this.txt_nodeText.Name = "txt_nodeText";
            this.txt_nodeText.Size = new System.Drawing.Size(167, 21);
            this.txt_nodeText.TabIndex = 12;
            // 
            // cmb_selectMyTreeView
            // 
            this.cmb_selectMyTreeView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_selectMyTreeView.Enabled = false;
            this.cmb_selectMyTreeView.FormattingEnabled = true;
            this.cmb_selectMyTreeView.Location = new System.Drawing.Point(26, 26);
            this.cmb_selectMyTreeView.Name = "cmb_selectMyTreeView";
            this.cmb_selectMyTreeView.Size = new System.Drawing.Size(167, 20);
            this.cmb_selectMyTreeView.TabIndex = 11;
            this.cmb_selectMyTreeView.SelectedIndexChanged += new System.EventHandler(this.cmb_selectMyTreeView_SelectedIndexChanged);
            // 
            // cm_Tree
            // 
            this.cm_Tree.Enabled = false;
            this.cm_Tree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.添加项ToolStripMenuItem,
            this.添加子项ToolStripMenuItem,
            this.toolStripMenuItem1,
            this.删除项ToolStripMenuItem,
            this.删除子项ToolStripMenuItem,
            this.toolStripMenuItem2,
            this.上移ToolStripMenuItem,
            this.下移ToolStripMenuItem,
            this.toolStripMenuItem3,
            this.全部展开ToolStripMenuItem,
            this.全部折叠ToolStripMenuItem,
            this.查找ToolStripMenuItem});
            this.cm_Tree.Name = "contextMenuStrip1";
            this.cm_Tree.Size = new System.Drawing.Size(155, 220);
            // 
            // 添加项ToolStripMenuItem
            // 
            this.添加项ToolStripMenuItem.Enabled = false;
            this.添加项ToolStripMenuItem.Name = "添加项ToolStripMenuItem";
            this.添加项ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.添加项ToolStripMenuItem.Text = "添加节点";
            this.添加项ToolStripMenuItem.Click += new System.EventHandler(this.添加项ToolStripMenuItem_Click);
            // 
            // 添加子项ToolStripMenuItem
            // 
            this.添加子项ToolStripMenuItem.Enabled = false;
            this.添加子项ToolStripMenuItem.Name = "添加子项ToolStripMenuItem";
            this.添加子项ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.添加子项ToolStripMenuItem.Text = "添加子节点";
            this.添加子项ToolStripMenuItem.Click += new System.EventHandler(this.添加子项ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(151, 6);
            // 
            // 删除项ToolStripMenuItem
            // 
            this.删除项ToolStripMenuItem.Enabled = false;
            this.删除项ToolStripMenuItem.Name = "删除项ToolStripMenuItem";
            this.删除项ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.删除项ToolStripMenuItem.Text = "删除节点";
            this.删除项ToolStripMenuItem.Click += new System.EventHandler(this.删除项ToolStripMenuItem_Click);
            // 
            // 删除子项ToolStripMenuItem
            // 
            this.删除子项ToolStripMenuItem.Enabled = false;
            this.删除子项ToolStripMenuItem.Name = "删除子项ToolStripMenuItem";
            this.删除子项ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.删除子项ToolStripMenuItem.Text = "删除子节点";
            this.删除子项ToolStripMenuItem.Click += new System.EventHandler(this.删除子项ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(151, 6);
            // 
            // 上移ToolStripMenuItem
            // 
            this.上移ToolStripMenuItem.Enabled = false;
            this.上移ToolStripMenuItem.Name = "上移ToolStripMenuItem";
            this.上移ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.上移ToolStripMenuItem.Text = "上移";
            this.上移ToolStripMenuItem.Click += new System.EventHandler(this.上移ToolStripMenuItem_Click);
            // 
            // 下移ToolStripMenuItem
            // 
            this.下移ToolStripMenuItem.Enabled = false;
            this.下移ToolStripMenuItem.Name = "下移ToolStripMenuItem";
            this.下移ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.下移ToolStripMenuItem.Text = "下移";
            this.下移ToolStripMenuItem.Click += new System.EventHandler(this.下移ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(151, 6);
            // 
            // 全部展开ToolStripMenuItem
            // 
            this.全部展开ToolStripMenuItem.Enabled = false;
            this.全部展开ToolStripMenuItem.Name = "全部展开ToolStripMenuItem";
            this.全部展开ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.全部展开ToolStripMenuItem.Text = "全部展开";
            this.全部展开ToolStripMenuItem.Click += new System.EventHandler(this.全部展开ToolStripMenuItem_Click);
            // 
            // 全部折叠ToolStripMenuItem
            // 
            this.全部折叠ToolStripMenuItem.Enabled = false;
            this.全部折叠ToolStripMenuItem.Name = "全部折叠ToolStripMenuItem";
            this.全部折叠ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.全部折叠ToolStripMenuItem.Text = "全部折叠";
            this.全部折叠ToolStripMenuItem.Click += new System.EventHandler(this.全部折叠ToolStripMenuItem_Click);
            // 
            // 查找ToolStripMenuItem
            // 
            this.查找ToolStripMenuItem.Enabled = false;
            this.查找ToolStripMenuItem.Name = "查找ToolStripMenuItem";
            this.查找ToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.查找ToolStripMenuItem.Text = "查找节点(&F)...";
            this.查找ToolStripMenuItem.Click += new System.EventHandler(this.查找ToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.label_Common});
            this.statusStrip1.Location = new System.Drawing.Point(0, 515);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1001, 22);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // label_Common
            // 
            this.label_Common.Name = "label_Common";
            this.label_Common.Size = new System.Drawing.Size(29, 17);
            this.label_Common.Text = "就绪";
            // 
            // frmDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1001, 537);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl1);
            this.Name = "frmDesigner";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "表设计器";
            this.Load += new System.EventHandler(this.frmDesigner_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDesigner_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_header.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.cm_Header.ResumeLayout(false);
            this.tabPage_Tree.ResumeLayout(false);
            this.splitContainer_tree.Panel2.ResumeLayout(false);
            this.splitContainer_tree.Panel2.PerformLayout();
            this.splitContainer_tree.ResumeLayout(false);
            this.cm_Tree.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_header;
        private System.Windows.Forms.TabPage tabPage_Tree;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer_tree;
        private System.Windows.Forms.Button btn_saveHeaderChange;
        private System.Windows.Forms.Button btn_deleteMyTreeView;
        private System.Windows.Forms.Button btn_createMyTreeView;
        private System.Windows.Forms.Button btn_renameMyTreeView;
        private System.Windows.Forms.ComboBox cmb_selectMyTreeView;
        private System.Windows.Forms.TextBox txt_nodeText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_saveNodeChange;
        private System.Windows.Forms.Button btn_deleteMyTreeView1;
        private System.Windows.Forms.ContextMenuStrip cm_Tree;
        private System.Windows.Forms.ToolStripMenuItem 添加项ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 添加子项ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 删除项ToolStripMenuItem;
        private System.Windows.Forms.Button btn_renameMyTreeView1;
        private System.Windows.Forms.ListBox lst_selectMyTreeView;
        private System.Windows.Forms.Label label3;
        internal GridBase gridBase_Header;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListView lsv_error;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripMenuItem 删除子项ToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btn_Undo;
        private System.Windows.Forms.Button btn_saveMyTreeView;
        private System.Windows.Forms.Button btn_cancelMyTreeView;
        private System.Windows.Forms.Button button_Exit;
        private System.Windows.Forms.Button btn_cancelHeader;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem 上移ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 下移ToolStripMenuItem;
        private System.Windows.Forms.Button btn_addNode;
        private System.Windows.Forms.Button btn_deleteNode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.Button btn_down;
        private System.Windows.Forms.Button btn_upNode;
        private System.Windows.Forms.ToolStripMenuItem 全部折叠ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 全部展开ToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cm_Header;
        private System.Windows.Forms.ToolStripMenuItem 剪切ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 复制ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 粘贴ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem 清除内容ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem 插入行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 删除行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem 公式编辑器FToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 清空表头ToolStripMenuItem;
        private System.Windows.Forms.Button btn_pre1;
        private System.Windows.Forms.Button button_Exit1;
        private System.Windows.Forms.ToolStripMenuItem 查找ToolStripMenuItem;
        protected internal System.Windows.Forms.ToolStripStatusLabel label_Common;
    }
}

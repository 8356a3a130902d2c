namespace ExcelPlus
{
    partial class frmMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.新建ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关闭ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.保存ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.另存为ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.数据恢复ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.剪切ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.粘贴ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清除内容ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.插入日期时间ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.查找表头ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.编辑ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.首页ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.上一页ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.下一页ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.末页ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.移至顶端ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.移至底端ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.视图ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.左对齐ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.居中ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.右对齐ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.自动列宽ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.格式ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.开始聆听ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.暂停聆听ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.继续聆听ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.停止聆听ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.添加到语音库ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.表设计器ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.语音输入ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.窗口ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip_Main = new System.Windows.Forms.MenuStrip();
            this.toolStripButton_New = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Open = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButton_undo = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSplitButton_redo = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Cut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Copy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Paste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_Left = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Middle = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Right = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton_First = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Prev = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Next = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Last = new System.Windows.Forms.ToolStripButton();
            this.toolStrip_standard = new System.Windows.Forms.ToolStrip();
            this.剪切ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.粘贴ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.清除内容ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.插入ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.突出显示相同项ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.清除突出显示ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.插入日期时间ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_Main = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.插入工作表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.删除工作表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_FlatTabControl = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.label_Sum = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbl_Voice = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip_Main = new System.Windows.Forms.StatusStrip();
            this.label_OverView = new System.Windows.Forms.Label();
            this.label_safe = new System.Windows.Forms.Label();
            this.lbl_safe = new System.Windows.Forms.Label();
            this.label_alarm = new System.Windows.Forms.Label();
            this.lbl_alarm = new System.Windows.Forms.Label();
            this.label_yearIncome = new System.Windows.Forms.Label();
            this.lbl_yearIncome = new System.Windows.Forms.Label();
            this.label_yearPayout = new System.Windows.Forms.Label();
            this.lbl_yearPayout = new System.Windows.Forms.Label();
            this.label_yearBalance = new System.Windows.Forms.Label();
            this.lbl_yearBalance = new System.Windows.Forms.Label();
            this.label_avgMonth = new System.Windows.Forms.Label();
            this.lbl_avgMonth = new System.Windows.Forms.Label();
            this.label_avgDay = new System.Windows.Forms.Label();
            this.lbl_avgDay = new System.Windows.Forms.Label();
            this.label_monthPayout = new System.Windows.Forms.Label();
            this.lbl_monthPayout = new System.Windows.Forms.Label();
            this.label_dayPayout = new System.Windows.Forms.Label();
            this.lbl_dayPayout = new System.Windows.Forms.Label();
            this.panel_OverView = new System.Windows.Forms.Panel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer_Message = new System.Windows.Forms.Timer(this.components);
            frmMain.label_Common = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip_Main.SuspendLayout();
            this.toolStrip_standard.SuspendLayout();
            this.contextMenuStrip_Main.SuspendLayout();
            this.contextMenuStrip_FlatTabControl.SuspendLayout();
            this.statusStrip_Main.SuspendLayout();
            this.panel_OverView.SuspendLayout();
            this.SuspendLayout();
            // 
            // 新建ToolStripMenuItem
            // 
            this.新建ToolStripMenuItem.Name = "新建ToolStripMenuItem";
            this.新建ToolStripMenuItem.Text = "新建(&N)";
            this.新建ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
            this.新建ToolStripMenuItem.Click += new System.EventHandler(this.新建ToolStripMenuItem_Click);
            // 
            // 打开ToolStripMenuItem
            // 
            this.打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
            this.打开ToolStripMenuItem.Text = "打开(&O)...";
            this.打开ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.打开ToolStripMenuItem.Click += new System.EventHandler(this.打开ToolStripMenuItem_Click);
            // 
            // 关闭ToolStripMenuItem
            // 
            this.关闭ToolStripMenuItem.Name = "关闭ToolStripMenuItem";
            this.关闭ToolStripMenuItem.Text = "关闭(&C)";
            this.关闭ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
            // 
            // 保存ToolStripMenuItem
            // 
            this.保存ToolStripMenuItem.Name = "保存ToolStripMenuItem";
            this.保存ToolStripMenuItem.Text = "保存(&S)";
            this.保存ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.保存ToolStripMenuItem.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
            // 
            // 另存为ToolStripMenuItem
            // 
            this.另存为ToolStripMenuItem.Name = "另存为ToolStripMenuItem";
            this.另存为ToolStripMenuItem.Text = "另存为(&A)...";
            this.另存为ToolStripMenuItem.Click += new System.EventHandler(this.另存为ToolStripMenuItem_Click);
            // 
            // 数据恢复ToolStripMenuItem
            // 
            this.数据恢复ToolStripMenuItem.Name = "数据恢复ToolStripMenuItem";
            this.数据恢复ToolStripMenuItem.Text = "数据恢复(&R)...";
            this.数据恢复ToolStripMenuItem.Click += new System.EventHandler(this.数据恢复ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Text = "退出(&X)";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建ToolStripMenuItem,
            this.打开ToolStripMenuItem,
            this.关闭ToolStripMenuItem,
            this.toolStripSeparator1,
            this.保存ToolStripMenuItem,
            this.另存为ToolStripMenuItem,
            this.toolStripSeparator2,
            this.数据恢复ToolStripMenuItem,
            this.toolStripSeparator3,
            this.退出ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Text = "文件(&F)";
            // 
            // toolStripMenuItem_Undo
            // 
            this.toolStripMenuItem_Undo.Name = "toolStripMenuItem_Undo";
            this.toolStripMenuItem_Undo.Text = "撤消(&U)";
            this.toolStripMenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z));
            this.toolStripMenuItem_Undo.Click += new System.EventHandler(this.toolStripMenuItem_Undo_Click);
            // 
            // toolStripMenuItem_Redo
            // 
            this.toolStripMenuItem_Redo.Name = "toolStripMenuItem_Redo";
            this.toolStripMenuItem_Redo.Text = "重复(&R)";
            this.toolStripMenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y));
            this.toolStripMenuItem_Redo.Click += new System.EventHandler(this.toolStripMenuItem_Redo_Click);
            // 
            // 剪切ToolStripMenuItem
            // 
            this.剪切ToolStripMenuItem.Name = "剪切ToolStripMenuItem";
            this.剪切ToolStripMenuItem.Text = "剪切(&T)";
            this.剪切ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.剪切ToolStripMenuItem.Click += new System.EventHandler(this.剪切ToolStripMenuItem_Click);
            // 
            // 复制ToolStripMenuItem
            // 
            this.复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
            this.复制ToolStripMenuItem.Text = "复制(&C)";
            this.复制ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.复制ToolStripMenuItem.Click += new System.EventHandler(this.复制ToolStripMenuItem_Click);
            // 
            // 粘贴ToolStripMenuItem
            // 
            this.粘贴ToolStripMenuItem.Name = "粘贴ToolStripMenuItem";
            this.粘贴ToolStripMenuItem.Text = "粘贴(&P)";
            this.粘贴ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.粘贴ToolStripMenuItem.Click += new System.EventHandler(this.粘贴ToolStripMenuItem_Click);
            // 
            // 清除内容ToolStripMenuItem
            // 
            this.清除内容ToolStripMenuItem.Name = "清除内容ToolStripMenuItem";
            this.清除内容ToolStripMenuItem.Text = "清除内容(&N)";
            this.清除内容ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.清除内容ToolStripMenuItem.Click += new System.EventHandler(this.清除内容ToolStripMenuItem_Click);
            // 
            // 插入日期时间ToolStripMenuItem
            // 
            this.插入日期时间ToolStripMenuItem.Name = "插入日期时间ToolStripMenuItem";
            this.插入日期时间ToolStripMenuItem.Text = "插入日期时间(&D)";
            this.插入日期时间ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Oem1));
            this.插入日期时间ToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+;";
            this.插入日期时间ToolStripMenuItem.Click += new System.EventHandler(this.插入日期时间ToolStripMenuItem_Click);
            // 
            // 查找表头ToolStripMenuItem
            // 
            this.查找表头ToolStripMenuItem.Name = "查找表头ToolStripMenuItem";
            this.查找表头ToolStripMenuItem.Text = "查找表头(&H)";
            this.查找表头ToolStripMenuItem.Click += new System.EventHandler(this.查找表头ToolStripMenuItem_Click);
            // 
            // 编辑ToolStripMenuItem
            // 
            this.编辑ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Undo,
            this.toolStripMenuItem_Redo,
            this.toolStripSeparator4,
            this.剪切ToolStripMenuItem,
            this.复制ToolStripMenuItem,
            this.粘贴ToolStripMenuItem,
            this.清除内容ToolStripMenuItem,
            this.toolStripSeparator5,
            this.插入日期时间ToolStripMenuItem,
            this.查找表头ToolStripMenuItem});
            this.编辑ToolStripMenuItem.Name = "编辑ToolStripMenuItem";
            this.编辑ToolStripMenuItem.Text = "编辑(&E)";
            // 
            // 首页ToolStripMenuItem
            // 
            this.首页ToolStripMenuItem.Name = "首页ToolStripMenuItem";
            this.首页ToolStripMenuItem.Text = "首页(&F)";
            this.首页ToolStripMenuItem.Click += new System.EventHandler(this.首页ToolStripMenuItem_Click);
            // 
            // 上一页ToolStripMenuItem
            // 
            this.上一页ToolStripMenuItem.Name = "上一页ToolStripMenuItem";
            this.上一页ToolStripMenuItem.Text = "上一页(&P)";
            this.上一页ToolStripMenuItem.Click += new System.EventHandler(this.上一页ToolStripMenuItem_Click);
            // 
            // 下一页ToolStripMenuItem
            // 
            this.下一页ToolStripMenuItem.Name = "下一页ToolStripMenuItem";
            this.下一页ToolStripMenuItem.Text = "下一页(&N)";
            this.下一页ToolStripMenuItem.Click += new System.EventHandler(this.下一页ToolStripMenuItem_Click);
            // 
            // 末页ToolStripMenuItem
            // 
            this.末页ToolStripMenuItem.Name = "末页ToolStripMenuItem";
            this.末页ToolStripMenuItem.Text = "末页(&L)";
            this.末页ToolStripMenuItem.Click += new System.EventHandler(this.末页ToolStripMenuItem_Click);
            // 
            // 移至顶端ToolStripMenuItem
            // 
            this.移至顶端ToolStripMenuItem.Name = "移至顶端ToolStripMenuItem";
            this.移至顶端ToolStripMenuItem.Text = "选定区移至顶端(&T)";
            this.移至顶端ToolStripMenuItem.Click += new System.EventHandler(this.移至顶端ToolStripMenuItem_Click);
            // 
            // 移至底端ToolStripMenuItem
            // 
            this.移至底端ToolStripMenuItem.Name = "移至底端ToolStripMenuItem";
            this.移至底端ToolStripMenuItem.Text = "选定区移至底端(&B)";
            this.移至底端ToolStripMenuItem.Click += new System.EventHandler(this.移至底端ToolStripMenuItem_Click);
            // 
            // 视图ToolStripMenuItem
            // 
            this.视图ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.首页ToolStripMenuItem,
            this.上一页ToolStripMenuItem,
            this.下一页ToolStripMenuItem,
            this.末页ToolStripMenuItem,
            this.toolStripSeparator6,
            this.移至顶端ToolStripMenuItem,
            this.移至底端ToolStripMenuItem});
            this.视图ToolStripMenuItem.Name = "视图ToolStripMenuItem";
            this.视图ToolStripMenuItem.Text = "视图(&V)";
            // 
            // 左对齐ToolStripMenuItem
            // 
            this.左对齐ToolStripMenuItem.Name = "左对齐ToolStripMenuItem";
            this.左对齐ToolStripMenuItem.Text = "左对齐(&L)";
            this.左对齐ToolStripMenuItem.Click += new System.EventHandler(this.左对齐ToolStripMenuItem_Click);
            // 
            // 居中ToolStripMenuItem
            // 
            this.居中ToolStripMenuItem.Name = "居中ToolStripMenuItem";
            this.居中ToolStripMenuItem.Text = "居中(&E)";
            this.居中ToolStripMenuItem.Click += new System.EventHandler(this.居中ToolStripMenuItem_Click);
            // 
            // 右对齐ToolStripMenuItem
            // 
            this.右对齐ToolStripMenuItem.Name = "右对齐ToolStripMenuItem";
            this.右对齐ToolStripMenuItem.Text = "右对齐(&R)";
            this.右对齐ToolStripMenuItem.Click += new System.EventHandler(this.右对齐ToolStripMenuItem_Click);
            // 
            // 自动列宽ToolStripMenuItem
            // 
            this.自动列宽ToolStripMenuItem.Name = "自动列宽ToolStripMenuItem";
            this.自动列宽ToolStripMenuItem.Text = "自动调整列宽(&A)";
            this.自动列宽ToolStripMenuItem.Click += new System.EventHandler(this.自动列宽ToolStripMenuItem_Click);
            // 
            // 格式ToolStripMenuItem
            // 
            this.格式ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.左对齐ToolStripMenuItem,
            this.居中ToolStripMenuItem,
            this.右对齐ToolStripMenuItem,
            this.toolStripSeparator7,
            this.自动列宽ToolStripMenuItem});
            this.格式ToolStripMenuItem.Name = "格式ToolStripMenuItem";
            this.格式ToolStripMenuItem.Text = "格式(&O)";
            // 
            // 开始聆听ToolStripMenuItem
            // 
            this.开始聆听ToolStripMenuItem.Name = "开始聆听ToolStripMenuItem";
            this.开始聆听ToolStripMenuItem.Text = "开始(&S)";
            this.开始聆听ToolStripMenuItem.Click += new System.EventHandler(this.开始聆听ToolStripMenuItem_Click);
            // 
            // 暂停聆听ToolStripMenuItem
            // 
            this.暂停聆听ToolStripMenuItem.Name = "暂停聆听ToolStripMenuItem";
            this.暂停聆听ToolStripMenuItem.Text = "暂停(&P)";
            this.暂停聆听ToolStripMenuItem.Click += new System.EventHandler(this.暂停聆听ToolStripMenuItem_Click);
            // 
            // 继续聆听ToolStripMenuItem
            // 
            this.继续聆听ToolStripMenuItem.Name = "继续聆听ToolStripMenuItem";
            this.继续聆听ToolStripMenuItem.Text = "继续(&R)";
            this.继续聆听ToolStripMenuItem.Click += new System.EventHandler(this.继续聆听ToolStripMenuItem_Click);
            // 
            // 停止聆听ToolStripMenuItem
            // 
            this.停止聆听ToolStripMenuItem.Name = "停止聆听ToolStripMenuItem";
            this.停止聆听ToolStripMenuItem.Text = "停止(&T)";
            this.停止聆听ToolStripMenuItem.Click += new System.EventHandler(this.停止聆听ToolStripMenuItem_Click);
            // 
            // 添加到语音库ToolStripMenuItem
            // 
            this.添加到语音库ToolStripMenuItem.Name = "添加到语音库ToolStripMenuItem";
            this.添加到语音库ToolStripMenuItem.Text = "添加到语音库(&A)";
            this.添加到语音库ToolStripMenuItem.Click += new System.EventHandler(this.添加到语音库ToolStripMenuItem_Click);
            // 
            // 表设计器ToolStripMenuItem
            // 
            this.表设计器ToolStripMenuItem.Name = "表设计器ToolStripMenuItem";
            this.表设计器ToolStripMenuItem.Text = "表设计器(&D)...";
            this.表设计器ToolStripMenuItem.Click += new System.EventHandler(this.表设计器ToolStripMenuItem_Click);
            // 
            // 语音输入ToolStripMenuItem
            // 
            this.语音输入ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.开始聆听ToolStripMenuItem,
            this.暂停聆听ToolStripMenuItem,
            this.继续聆听ToolStripMenuItem,
            this.停止聆听ToolStripMenuItem,
            this.添加到语音库ToolStripMenuItem});
            this.语音输入ToolStripMenuItem.Name = "语音输入ToolStripMenuItem";
            this.语音输入ToolStripMenuItem.Text = "语音输入(&V)";
            // 
            // 工具ToolStripMenuItem
            // 
            this.工具ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.表设计器ToolStripMenuItem,
            this.toolStripSeparator8,
            this.语音输入ToolStripMenuItem});
            this.工具ToolStripMenuItem.Name = "工具ToolStripMenuItem";
            this.工具ToolStripMenuItem.Text = "工具(&T)";
            // 
            // 窗口ToolStripMenuItem
            // 
            this.窗口ToolStripMenuItem.Name = "窗口ToolStripMenuItem";
            this.窗口ToolStripMenuItem.Text = "窗口(&W)";
            // 
            // menuStrip_Main
            // 
            this.menuStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.编辑ToolStripMenuItem,
            this.视图ToolStripMenuItem,
            this.格式ToolStripMenuItem,
            this.工具ToolStripMenuItem,
            this.窗口ToolStripMenuItem});
            this.menuStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.menuStrip_Main.MdiWindowListItem = this.窗口ToolStripMenuItem;
            this.menuStrip_Main.Name = "menuStrip_Main";
            this.menuStrip_Main.Size = new System.Drawing.Size(984, 25);
            // 
            // toolStripButton_New
            // 
            this.toolStripButton_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_New.Name = "toolStripButton_New";
            this.toolStripButton_New.Text = "新建";
            this.toolStripButton_New.Click += new System.EventHandler(this.新建ToolStripMenuItem_Click);
            // 
            // toolStripButton_Open
            // 
            this.toolStripButton_Open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Open.Name = "toolStripButton_Open";
            this.toolStripButton_Open.Text = "打开";
            this.toolStripButton_Open.Click += new System.EventHandler(this.打开ToolStripMenuItem_Click);
            // 
            // toolStripButton_Save
            // 
            this.toolStripButton_Save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Save.Name = "toolStripButton_Save";
            this.toolStripButton_Save.Text = "保存";
            this.toolStripButton_Save.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
            // 
            // toolStripSplitButton_undo
            // 
            this.toolStripSplitButton_undo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSplitButton_undo.Name = "toolStripSplitButton_undo";
            this.toolStripSplitButton_undo.Text = "撤消";
            this.toolStripSplitButton_undo.ToolTipText = "撤消";
            this.toolStripSplitButton_undo.ButtonClick += new System.EventHandler(this.toolStripMenuItem_Undo_Click);
            this.toolStripSplitButton_undo.DropDownOpening += new System.EventHandler(this.toolStripSplitButton_undo_DropDownOpening);
            // 
            // toolStripSplitButton_redo
            // 
            this.toolStripSplitButton_redo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSplitButton_redo.Name = "toolStripSplitButton_redo";
            this.toolStripSplitButton_redo.Text = "重复";
            this.toolStripSplitButton_redo.ToolTipText = "重复";
            this.toolStripSplitButton_redo.ButtonClick += new System.EventHandler(this.toolStripMenuItem_Redo_Click);
            this.toolStripSplitButton_redo.DropDownOpening += new System.EventHandler(this.toolStripSplitButton_redo_DropDownOpening);
            // 
            // toolStripButton_Cut
            // 
            this.toolStripButton_Cut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Cut.Name = "toolStripButton_Cut";
            this.toolStripButton_Cut.Text = "剪切";
            this.toolStripButton_Cut.Click += new System.EventHandler(this.剪切ToolStripMenuItem_Click);
            // 
            // toolStripButton_Copy
            // 
            this.toolStripButton_Copy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Copy.Name = "toolStripButton_Copy";
            this.toolStripButton_Copy.Text = "复制";
            this.toolStripButton_Copy.Click += new System.EventHandler(this.复制ToolStripMenuItem_Click);
            // 
            // toolStripButton_Paste
            // 
            this.toolStripButton_Paste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Paste.Name = "toolStripButton_Paste";
            this.toolStripButton_Paste.Text = "粘贴";
            this.toolStripButton_Paste.Click += new System.EventHandler(this.粘贴ToolStripMenuItem_Click);
            // 
            // toolStripButton_Left
            // 
            this.toolStripButton_Left.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Left.Name = "toolStripButton_Left";
            this.toolStripButton_Left.Text = "左";
            this.toolStripButton_Left.ToolTipText = "左对齐";
            this.toolStripButton_Left.Click += new System.EventHandler(this.左对齐ToolStripMenuItem_Click);
            // 
            // toolStripButton_Middle
            // 
            this.toolStripButton_Middle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Middle.Name = "toolStripButton_Middle";
            this.toolStripButton_Middle.Text = "中";
            this.toolStripButton_Middle.ToolTipText = "居中";
            this.toolStripButton_Middle.Click += new System.EventHandler(this.居中ToolStripMenuItem_Click);
            // 
            // toolStripButton_Right
            // 
            this.toolStripButton_Right.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Right.Name = "toolStripButton_Right";
            this.toolStripButton_Right.Text = "右";
            this.toolStripButton_Right.ToolTipText = "右对齐";
            this.toolStripButton_Right.Click += new System.EventHandler(this.右对齐ToolStripMenuItem_Click);
            // 
            // toolStripButton_First
            // 
            this.toolStripButton_First.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_First.Name = "toolStripButton_First";
            this.toolStripButton_First.Text = "首页";
            this.toolStripButton_First.Click += new System.EventHandler(this.首页ToolStripMenuItem_Click);
            // 
            // toolStripButton_Prev
            // 
            this.toolStripButton_Prev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Prev.Name = "toolStripButton_Prev";
            this.toolStripButton_Prev.Text = "上一页";
            this.toolStripButton_Prev.Click += new System.EventHandler(this.上一页ToolStripMenuItem_Click);
            // 
            // toolStripButton_Next
            // 
            this.toolStripButton_Next.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Next.Name = "toolStripButton_Next";
            this.toolStripButton_Next.Text = "下一页";
            this.toolStripButton_Next.Click += new System.EventHandler(this.下一页ToolStripMenuItem_Click);
            // 
            // toolStripButton_Last
            // 
            this.toolStripButton_Last.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Last.Name = "toolStripButton_Last";
            this.toolStripButton_Last.Text = "末页";
            this.toolStripButton_Last.Click += new System.EventHandler(this.末页ToolStripMenuItem_Click);
            // 
            // toolStrip_standard
            // 
            this.toolStrip_standard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_New,
            this.toolStripButton_Open,
            this.toolStripButton_Save,
            this.toolStripSeparator9,
            this.toolStripSplitButton_undo,
            this.toolStripSplitButton_redo,
            this.toolStripSeparator10,
            this.toolStripButton_Cut,
            this.toolStripButton_Copy,
            this.toolStripButton_Paste,
            this.toolStripSeparator11,
            this.toolStripButton_Left,
            this.toolStripButton_Middle,
            this.toolStripButton_Right,
            this.toolStripSeparator12,
            this.toolStripButton_First,
            this.toolStripButton_Prev,
            this.toolStripButton_Next,
            this.toolStripButton_Last});
            this.toolStrip_standard.Location = new System.Drawing.Point(0, 25);
            this.toolStrip_standard.Name = "toolStrip_standard";
            this.toolStrip_standard.Size = new System.Drawing.Size(984, 25);
            // 
            // 剪切ToolStripMenuItem1
            // 
            this.剪切ToolStripMenuItem1.Name = "剪切ToolStripMenuItem1";
            this.剪切ToolStripMenuItem1.Text = "剪切(&T)";
            this.剪切ToolStripMenuItem1.Click += new System.EventHandler(this.剪切ToolStripMenuItem_Click);
            // 
            // 复制ToolStripMenuItem1
            // 
            this.复制ToolStripMenuItem1.Name = "复制ToolStripMenuItem1";
            this.复制ToolStripMenuItem1.Text = "复制(&C)";
            this.复制ToolStripMenuItem1.Click += new System.EventHandler(this.复制ToolStripMenuItem_Click);
            // 
            // 粘贴ToolStripMenuItem1
            // 
            this.粘贴ToolStripMenuItem1.Name = "粘贴ToolStripMenuItem1";
            this.粘贴ToolStripMenuItem1.Text = "粘贴(&P)";
            this.粘贴ToolStripMenuItem1.Click += new System.EventHandler(this.粘贴ToolStripMenuItem_Click);
            // 
            // 清除内容ToolStripMenuItem1
            // 
            this.清除内容ToolStripMenuItem1.Name = "清除内容ToolStripMenuItem1";
            this.清除内容ToolStripMenuItem1.Text = "清除内容(&N)";
            this.清除内容ToolStripMenuItem1.Click += new System.EventHandler(this.清除内容ToolStripMenuItem_Click);
            // 
            // 插入ToolStripMenuItem
            // 
            this.插入ToolStripMenuItem.Name = "插入ToolStripMenuItem";
            this.插入ToolStripMenuItem.Text = "插入(&I)";
            this.插入ToolStripMenuItem.Click += new System.EventHandler(this.插入ToolStripMenuItem_Click);
            // 
            // 删除DToolStripMenuItem
            // 
            this.删除DToolStripMenuItem.Name = "删除DToolStripMenuItem";
            this.删除DToolStripMenuItem.Text = "删除(&D)";
            this.删除DToolStripMenuItem.Click += new System.EventHandler(this.删除DToolStripMenuItem_Click);
            // 
            // 突出显示相同项ToolStripMenuItem
            // 
            this.突出显示相同项ToolStripMenuItem.Name = "突出显示相同项ToolStripMenuItem";
            this.突出显示相同项ToolStripMenuItem.Text = "突出显示相同项(&H)";
            this.突出显示相同项ToolStripMenuItem.Click += new System.EventHandler(this.突出显示相同项ToolStripMenuItem_Click);
            // 
            // 清除突出显示ToolStripMenuItem
            // 
            this.清除突出显示ToolStripMenuItem.Name = "清除突出显示ToolStripMenuItem";
            this.清除突出显示ToolStripMenuItem.Text = "清除突出显示(&R)";
            this.清除突出显示ToolStripMenuItem.Click += new System.EventHandler(this.清除突出显示ToolStripMenuItem_Click);
            // 
            // 插入日期时间ToolStripMenuItem1
            // 
            this.插入日期时间ToolStripMenuItem1.Name = "插入日期时间ToolStripMenuItem1";
            this.插入日期时间ToolStripMenuItem1.Text = "插入日期时间(&M)";
            this.插入日期时间ToolStripMenuItem1.Click += new System.EventHandler(this.插入日期时间ToolStripMenuItem_Click);
            // 
            // contextMenuStrip_Main
            // 
            this.contextMenuStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.剪切ToolStripMenuItem1,
            this.复制ToolStripMenuItem1,
            this.粘贴ToolStripMenuItem1,
            this.清除内容ToolStripMenuItem1,
            this.toolStripSeparator13,
            this.插入ToolStripMenuItem,
            this.删除DToolStripMenuItem,
            this.toolStripSeparator14,
            this.突出显示相同项ToolStripMenuItem,
            this.清除突出显示ToolStripMenuItem,
            this.toolStripSeparator15,
            this.插入日期时间ToolStripMenuItem1});
            this.contextMenuStrip_Main.Name = "contextMenuStrip_Main";
            this.contextMenuStrip_Main.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Main_Opening);
            // 
            // 插入工作表ToolStripMenuItem
            // 
            this.插入工作表ToolStripMenuItem.Name = "插入工作表ToolStripMenuItem";
            this.插入工作表ToolStripMenuItem.Text = "插入工作表(&I)";
            this.插入工作表ToolStripMenuItem.Click += new System.EventHandler(this.插入工作表ToolStripMenuItem_Click);
            // 
            // 删除工作表ToolStripMenuItem
            // 
            this.删除工作表ToolStripMenuItem.Name = "删除工作表ToolStripMenuItem";
            this.删除工作表ToolStripMenuItem.Text = "删除工作表(&D)";
            this.删除工作表ToolStripMenuItem.Click += new System.EventHandler(this.删除工作表ToolStripMenuItem_Click);
            // 
            // contextMenuStrip_FlatTabControl
            // 
            this.contextMenuStrip_FlatTabControl.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.插入工作表ToolStripMenuItem,
            this.删除工作表ToolStripMenuItem});
            this.contextMenuStrip_FlatTabControl.Name = "contextMenuStrip_FlatTabControl";
            // 
            // label_Common
            // 
            frmMain.label_Common.Name = "label_Common";
            frmMain.label_Common.Spring = true;
            frmMain.label_Common.Text = "就绪";
            frmMain.label_Common.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Sum
            // 
            this.label_Sum.AutoSize = false;
            this.label_Sum.Name = "label_Sum";
            this.label_Sum.Size = new System.Drawing.Size(260, 17);
            this.label_Sum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_Voice
            // 
            this.lbl_Voice.AutoSize = false;
            this.lbl_Voice.Name = "lbl_Voice";
            this.lbl_Voice.Size = new System.Drawing.Size(80, 17);
            this.lbl_Voice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusStrip_Main
            // 
            this.statusStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            frmMain.label_Common,
            this.label_Sum,
            this.lbl_Voice});
            this.statusStrip_Main.Name = "statusStrip_Main";
            this.statusStrip_Main.Size = new System.Drawing.Size(984, 22);
            // 
            // label_OverView
            // 
            this.label_OverView.AutoSize = true;
            this.label_OverView.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.label_OverView.Location = new System.Drawing.Point(8, 10);
            this.label_OverView.Name = "label_OverView";
            this.label_OverView.Text = "统计概况";
            // 
            // label_safe
            // 
            this.label_safe.AutoSize = true;
            this.label_safe.Location = new System.Drawing.Point(8, 36);
            this.label_safe.Name = "label_safe";
            this.label_safe.Text = "安全监视项：";
            // 
            // lbl_safe
            // 
            this.lbl_safe.AutoSize = true;
            this.lbl_safe.Location = new System.Drawing.Point(88, 36);
            this.lbl_safe.Name = "lbl_safe";
            this.lbl_safe.Text = "0";
            // 
            // label_alarm
            // 
            this.label_alarm.AutoSize = true;
            this.label_alarm.Location = new System.Drawing.Point(8, 60);
            this.label_alarm.Name = "label_alarm";
            this.label_alarm.Text = "报警监视项：";
            // 
            // lbl_alarm
            // 
            this.lbl_alarm.AutoSize = true;
            this.lbl_alarm.Location = new System.Drawing.Point(88, 60);
            this.lbl_alarm.Name = "lbl_alarm";
            this.lbl_alarm.Text = "0";
            // 
            // label_yearIncome
            // 
            this.label_yearIncome.AutoSize = true;
            this.label_yearIncome.Location = new System.Drawing.Point(8, 84);
            this.label_yearIncome.Name = "label_yearIncome";
            this.label_yearIncome.Text = "本年收入：";
            // 
            // lbl_yearIncome
            // 
            this.lbl_yearIncome.AutoSize = true;
            this.lbl_yearIncome.Location = new System.Drawing.Point(88, 84);
            this.lbl_yearIncome.Name = "lbl_yearIncome";
            this.lbl_yearIncome.Text = "0.00";
            // 
            // label_yearPayout
            // 
            this.label_yearPayout.AutoSize = true;
            this.label_yearPayout.Location = new System.Drawing.Point(8, 108);
            this.label_yearPayout.Name = "label_yearPayout";
            this.label_yearPayout.Text = "本年支出：";
            // 
            // lbl_yearPayout
            // 
            this.lbl_yearPayout.AutoSize = true;
            this.lbl_yearPayout.Location = new System.Drawing.Point(88, 108);
            this.lbl_yearPayout.Name = "lbl_yearPayout";
            this.lbl_yearPayout.Text = "0.00";
            // 
            // label_yearBalance
            // 
            this.label_yearBalance.AutoSize = true;
            this.label_yearBalance.Location = new System.Drawing.Point(8, 132);
            this.label_yearBalance.Name = "label_yearBalance";
            this.label_yearBalance.Text = "本年结余：";
            // 
            // lbl_yearBalance
            // 
            this.lbl_yearBalance.AutoSize = true;
            this.lbl_yearBalance.Location = new System.Drawing.Point(88, 132);
            this.lbl_yearBalance.Name = "lbl_yearBalance";
            this.lbl_yearBalance.Text = "0.00";
            // 
            // label_avgMonth
            // 
            this.label_avgMonth.AutoSize = true;
            this.label_avgMonth.Location = new System.Drawing.Point(8, 156);
            this.label_avgMonth.Name = "label_avgMonth";
            this.label_avgMonth.Text = "月均支出：";
            // 
            // lbl_avgMonth
            // 
            this.lbl_avgMonth.AutoSize = true;
            this.lbl_avgMonth.Location = new System.Drawing.Point(88, 156);
            this.lbl_avgMonth.Name = "lbl_avgMonth";
            this.lbl_avgMonth.Text = "0.00";
            // 
            // label_avgDay
            // 
            this.label_avgDay.AutoSize = true;
            this.label_avgDay.Location = new System.Drawing.Point(8, 180);
            this.label_avgDay.Name = "label_avgDay";
            this.label_avgDay.Text = "日均支出：";
            // 
            // lbl_avgDay
            // 
            this.lbl_avgDay.AutoSize = true;
            this.lbl_avgDay.Location = new System.Drawing.Point(88, 180);
            this.lbl_avgDay.Name = "lbl_avgDay";
            this.lbl_avgDay.Text = "0.00";
            // 
            // label_monthPayout
            // 
            this.label_monthPayout.AutoSize = true;
            this.label_monthPayout.Location = new System.Drawing.Point(8, 204);
            this.label_monthPayout.Name = "label_monthPayout";
            this.label_monthPayout.Text = "本月支出：";
            // 
            // lbl_monthPayout
            // 
            this.lbl_monthPayout.AutoSize = true;
            this.lbl_monthPayout.Location = new System.Drawing.Point(88, 204);
            this.lbl_monthPayout.Name = "lbl_monthPayout";
            this.lbl_monthPayout.Text = "0.00";
            // 
            // label_dayPayout
            // 
            this.label_dayPayout.AutoSize = true;
            this.label_dayPayout.Location = new System.Drawing.Point(8, 228);
            this.label_dayPayout.Name = "label_dayPayout";
            this.label_dayPayout.Text = "本月日均：";
            // 
            // lbl_dayPayout
            // 
            this.lbl_dayPayout.AutoSize = true;
            this.lbl_dayPayout.Location = new System.Drawing.Point(88, 228);
            this.lbl_dayPayout.Name = "lbl_dayPayout";
            this.lbl_dayPayout.Text = "0.00";
            // 
            // panel_OverView
            // 
            this.panel_OverView.Controls.Add(this.label_OverView);
            this.panel_OverView.Controls.Add(this.label_safe);
            this.panel_OverView.Controls.Add(this.lbl_safe);
            this.panel_OverView.Controls.Add(this.label_alarm);
            this.panel_OverView.Controls.Add(this.lbl_alarm);
            this.panel_OverView.Controls.Add(this.label_yearIncome);
            this.panel_OverView.Controls.Add(this.lbl_yearIncome);
            this.panel_OverView.Controls.Add(this.label_yearPayout);
            this.panel_OverView.Controls.Add(this.lbl_yearPayout);
            this.panel_OverView.Controls.Add(this.label_yearBalance);
            this.panel_OverView.Controls.Add(this.lbl_yearBalance);
            this.panel_OverView.Controls.Add(this.label_avgMonth);
            this.panel_OverView.Controls.Add(this.lbl_avgMonth);
            this.panel_OverView.Controls.Add(this.label_avgDay);
            this.panel_OverView.Controls.Add(this.lbl_avgDay);
            this.panel_OverView.Controls.Add(this.label_monthPayout);
            this.panel_OverView.Controls.Add(this.lbl_monthPayout);
            this.panel_OverView.Controls.Add(this.label_dayPayout);
            this.panel_OverView.Controls.Add(this.lbl_dayPayout);
            this.panel_OverView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_OverView.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_OverView.Name = "panel_OverView";
            this.panel_OverView.Size = new System.Drawing.Size(180, 500);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "ExcelPlus 文件(*.xss)|*.xss|Excel 文件(*.xls)|*.xls|PDF 文件(*.pdf)|*.pdf|网页(*.html)|*.html|文本文件(*.txt)|*.txt";
            this.saveFileDialog1.OverwritePrompt = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "所有支持的文件|*.xss;*.tpl;*.xls;*.txt|ExcelPlus 文件(*.xss)|*.xss|模板(*.tpl)|*.tpl|Excel 文件(*.xls)|*.xls|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
            this.openFileDialog1.Multiselect = true;
            // 
            // timer_Message
            // 
            this.timer_Message.Tick += new System.EventHandler(this.timer_Message_Tick);
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 641);
            this.Controls.Add(this.panel_OverView);
            this.Controls.Add(this.statusStrip_Main);
            this.Controls.Add(this.toolStrip_standard);
            this.Controls.Add(this.menuStrip_Main);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip_Main;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ExcelPlus";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.MdiChildActivate += new System.EventHandler(this.frmMain_MdiChildActivate);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmMain_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(frmMain.ProcessDragDrop);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.menuStrip_Main.ResumeLayout(false);
            this.menuStrip_Main.PerformLayout();
            this.toolStrip_standard.ResumeLayout(false);
            this.toolStrip_standard.PerformLayout();
            this.contextMenuStrip_Main.ResumeLayout(false);
            this.contextMenuStrip_FlatTabControl.ResumeLayout(false);
            this.statusStrip_Main.ResumeLayout(false);
            this.statusStrip_Main.PerformLayout();
            this.panel_OverView.ResumeLayout(false);
            this.panel_OverView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal static System.Windows.Forms.ToolStripStatusLabel label_Common;
        internal System.Windows.Forms.ToolStripMenuItem 新建ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 打开ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 关闭ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem 保存ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 另存为ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripMenuItem 数据恢复ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        internal System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 文件ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Undo;
        internal System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Redo;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripMenuItem 剪切ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 复制ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 粘贴ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 清除内容ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        internal System.Windows.Forms.ToolStripMenuItem 插入日期时间ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 查找表头ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 编辑ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 首页ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 上一页ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 下一页ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 末页ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        internal System.Windows.Forms.ToolStripMenuItem 移至顶端ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 移至底端ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 视图ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 左对齐ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 居中ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 右对齐ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        internal System.Windows.Forms.ToolStripMenuItem 自动列宽ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 格式ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 开始聆听ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 暂停聆听ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 继续聆听ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 停止聆听ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 添加到语音库ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 表设计器ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        internal System.Windows.Forms.ToolStripMenuItem 语音输入ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 工具ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 窗口ToolStripMenuItem;
        internal System.Windows.Forms.MenuStrip menuStrip_Main;
        internal System.Windows.Forms.ToolStripButton toolStripButton_New;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Open;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Save;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        internal System.Windows.Forms.ToolStripSplitButton toolStripSplitButton_undo;
        internal System.Windows.Forms.ToolStripSplitButton toolStripSplitButton_redo;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Cut;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Copy;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Paste;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Left;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Middle;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Right;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        internal System.Windows.Forms.ToolStripButton toolStripButton_First;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Prev;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Next;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Last;
        internal System.Windows.Forms.ToolStrip toolStrip_standard;
        internal System.Windows.Forms.ToolStripMenuItem 剪切ToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem 复制ToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem 粘贴ToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem 清除内容ToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        internal System.Windows.Forms.ToolStripMenuItem 插入ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 删除DToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        internal System.Windows.Forms.ToolStripMenuItem 突出显示相同项ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 清除突出显示ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        internal System.Windows.Forms.ToolStripMenuItem 插入日期时间ToolStripMenuItem1;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStrip_Main;
        internal System.Windows.Forms.ToolStripMenuItem 插入工作表ToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem 删除工作表ToolStripMenuItem;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStrip_FlatTabControl;
        internal System.Windows.Forms.ToolStripStatusLabel label_Sum;
        internal System.Windows.Forms.ToolStripStatusLabel lbl_Voice;
        internal System.Windows.Forms.StatusStrip statusStrip_Main;
        internal System.Windows.Forms.Label label_OverView;
        internal System.Windows.Forms.Label label_safe;
        internal System.Windows.Forms.Label lbl_safe;
        internal System.Windows.Forms.Label label_alarm;
        internal System.Windows.Forms.Label lbl_alarm;
        internal System.Windows.Forms.Label label_yearIncome;
        internal System.Windows.Forms.Label lbl_yearIncome;
        internal System.Windows.Forms.Label label_yearPayout;
        internal System.Windows.Forms.Label lbl_yearPayout;
        internal System.Windows.Forms.Label label_yearBalance;
        internal System.Windows.Forms.Label lbl_yearBalance;
        internal System.Windows.Forms.Label label_avgMonth;
        internal System.Windows.Forms.Label lbl_avgMonth;
        internal System.Windows.Forms.Label label_avgDay;
        internal System.Windows.Forms.Label lbl_avgDay;
        internal System.Windows.Forms.Label label_monthPayout;
        internal System.Windows.Forms.Label lbl_monthPayout;
        internal System.Windows.Forms.Label label_dayPayout;
        internal System.Windows.Forms.Label lbl_dayPayout;
        internal System.Windows.Forms.Panel panel_OverView;
        internal System.Windows.Forms.SaveFileDialog saveFileDialog1;
        internal System.Windows.Forms.OpenFileDialog openFileDialog1;
        internal System.Windows.Forms.Timer timer_Message;
    }
}

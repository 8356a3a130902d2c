/*
 * Hosts the document windows as MDI children and routes menu, toolbar and context-menu commands to
 * the current document (Ins.doc) or its current grid (Ins.SelectedGrid). Each command does nothing
 * when that target is missing. The constructor registers the window in Ins.fM, gathers the
 * document-dependent items, wires drag-and-drop and activation on the MDI client area, loads the
 * barcode library and creates the handle. Load then opens the command-line files, or a blank
 * document if none opened. SetControlEnable and SetVoiceItems keep the items' Enabled state in
 * step with whether a document exists and with the speech flags in Ins. On close, scan threads are
 * told to end, speech is cancelled and its recordings written, and the barcode library is saved.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 主窗口：文档窗口（frmGrid）的 MDI 容器，菜单、工具栏和右键菜单的各项命令调用文档或表格中已有的方法。
    /// </summary>
    internal partial class frmMain : Form
    {
        /// <summary>
        /// 命令行中要打开的文件
        /// </summary>
        private string[] startFiles;
        /// <summary>
        /// 条码库（条码→支出项目，支出项目→单价）
        /// </summary>
        internal PayItemService payItemService;
        /// <summary>
        /// 只在有文档时可用的菜单项和按钮
        /// </summary>
        private ToolStripItem[] docItems;
        /// <summary>
        /// 是否有文档（SetControlEnable 所设）
        /// </summary>
        private bool isDocEnabled;

        internal frmMain(string[] args)
        {
            // Kept only until Load, which opens each entry.
            startFiles = args;
            // Set first, so the static ProcessDragDrop, which opens files through Ins.fM, reaches
            // this instance.
            Ins.fM = this;
            InitializeComponent();
            // Must follow InitializeComponent, which creates these item fields; built earlier, the
            // array would hold nulls and SetControlEnable would throw.
            docItems = new ToolStripItem[] {
                关闭ToolStripMenuItem, 保存ToolStripMenuItem, 另存为ToolStripMenuItem,
                剪切ToolStripMenuItem, 复制ToolStripMenuItem, 粘贴ToolStripMenuItem, 清除内容ToolStripMenuItem,
                插入日期时间ToolStripMenuItem, 查找表头ToolStripMenuItem,
                首页ToolStripMenuItem, 上一页ToolStripMenuItem, 下一页ToolStripMenuItem, 末页ToolStripMenuItem,
                移至顶端ToolStripMenuItem, 移至底端ToolStripMenuItem,
                左对齐ToolStripMenuItem, 居中ToolStripMenuItem, 右对齐ToolStripMenuItem, 自动列宽ToolStripMenuItem,
                表设计器ToolStripMenuItem,
                toolStripButton_Save, toolStripButton_Cut, toolStripButton_Copy, toolStripButton_Paste,
                toolStripButton_Left, toolStripButton_Middle, toolStripButton_Right,
                toolStripButton_First, toolStripButton_Prev, toolStripButton_Next, toolStripButton_Last };
            // Every document item starts disabled, and SetVoiceItems sets the speech items from
            // the current Ins flags.
            SetControlEnable(false);

            // With IsMdiContainer the client area is covered by an MdiClient control, so drag and
            // layout events arrive there rather than on the form.
            foreach (Control control in Controls)
            {
                if (control is MdiClient)
                {
                    control.AllowDrop = true;
                    control.DragEnter += new DragEventHandler(frmMain_DragEnter);
                    // ProcessDragDrop is static, so grid windows can attach the same handler.
                    control.DragDrop += new DragEventHandler(frmMain.ProcessDragDrop);
                    // Mono 从窗口列表等处把文档窗口提到前面时不引发 MdiChildActivate，只重排客户区
                    control.Layout += new LayoutEventHandler(frmMain_MdiChildActivate);
                }
            }

            // The service is always created, so WriteData at close has an object; ReadData runs
            // only when 条码库.txt sits beside the executable.
            payItemService = new PayItemService();
            if (File.Exists(Application.StartupPath + "\\条码库.txt"))
                payItemService.ReadData();
            // Mono runs Load while it makes the window's handle, before the window knows its thread, so work that the
            // documents opened in Load queue on the pool would take this window for theirs; made here, it knows.
            CreateHandle();
        }

        /// <summary>
        /// A file already open still counts as opened. For args {"a.xls", "bad.xls"} where only
        /// a.xls loads, no blank document is made; with no args or all failing, one is.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            bool opened = false;
            if (startFiles != null)
            {
                foreach (string file in startFiles)
                {
                    if (OpenFile(file))
                        opened = true;
                }
            }
            if (!opened)
                NewDocument();
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 结束各表格的扫描线程
            Ins.enumExitCode = ExitCodeEnum.Normal;
            // Recognition is cancelled and its recordings written only if an assistant exists and
            // listening was started.
            if (Ins.VoiceAssist != null && Ins.isSpeechReg)
            {
                Ins.VoiceAssist.CancelRecognize();
                Ins.VoiceAssist.WriteWav();
            }
            // A failed save of the barcode library is swallowed, so closing always completes.
            try
            {
                payItemService.WriteData();
            }
            catch { }
        }

        #region 文档
        /// <summary>
        /// 新建文档
        /// </summary>
        internal Document NewDocument()
        {
            // A blank document is added to Ins.docs and becomes Ins.doc; unlike OpenFile, no Id is
            // taken from Ins.docs.GetCreateId here.
            Document d = new Document(DocTypeEnum.None);
            Ins.docs.Add(d);
            Ins.doc = d;
            return d;
        }

        /// <summary>
        /// 打开文件；已打开的文件只激活其窗口
        /// </summary>
        internal bool OpenFile(string fileName)
        {
            Document d = null;
            bool loaded;
            try
            {
                // Normalizing lets "a.xls" and its full path match the same open document; an
                // invalid path throws and is reported below.
                string fullFileName = Path.GetFullPath(fileName);
                Document opened = Ins.docs.GetByFileName(fullFileName);
                if (opened != null)
                {
                    // Returns true, so Load treats a reopened file as opened and adds no blank
                    // document.
                    opened.fGrid.Activate();
                    return true;
                }
                d = new Document(fullFileName);
                loaded = d.OpenOneFile();
            }
            catch (Exception ex)
            {
                // Any exception from path handling, construction or loading is shown with this
                // window as owner.
                MessageBox.Show(this, ex.Message, "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                loaded = false;
            }
            if (!loaded)
            {
                // d is null when the failure came before construction, and fGrid may not exist
                // yet; scans are stopped before the window is disposed.
                if (d != null && d.fGrid != null)
                {
                    d.fGrid.StopScans();
                    d.fGrid.Dispose();
                }
                return false;
            }
            // The Id is taken only after a successful load, then the document is registered and
            // made current.
            d.Id = Ins.docs.GetCreateId;
            Ins.docs.Add(d);
            Ins.doc = d;
            return true;
        }

        /// <summary>
        /// 启用或禁用依赖于文档的菜单和工具栏
        /// </summary>
        internal void SetControlEnable(bool enable)
        {
            // Kept for SetVoiceItems, which needs to know whether a document exists.
            isDocEnabled = enable;
            foreach (ToolStripItem item in docItems)
            {
                item.Enabled = enable;
            }
            // Undo and redo are outside docItems: this method only switches them off, and when
            // enable is true they keep their state.
            if (!enable)
            {
                toolStripMenuItem_Undo.Enabled = false;
                toolStripMenuItem_Redo.Enabled = false;
                toolStripSplitButton_undo.Enabled = false;
                toolStripSplitButton_redo.Enabled = false;
            }
            SetVoiceItems();
        }

        private void frmMain_MdiChildActivate(object sender, EventArgs e)
        {
            // Also reached from the client area's Layout event; nothing happens when no child is
            // active or it is not a frmGrid.
            frmGrid f = ActiveMdiChild as frmGrid;
            if (f != null)
                f.ActivateDocument();
        }

        private void frmMain_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops show the copy cursor; any other data is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// 打开拖放到主窗口或表格上的文件
        /// </summary>
        internal static void ProcessDragDrop(object sender, DragEventArgs e)
        {
            // The cast yields null for data that is not a file list, and then nothing is opened.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null)
                return;
            foreach (string file in files)
            {
                // Each file is opened on its own; OpenFile reports failures one by one, so one bad
                // file does not stop the rest.
                Ins.fM.OpenFile(file);
            }
        }

        /// <summary>
        /// 在状态栏显示一条消息，ms 毫秒后恢复为“就绪”；可在任何线程调用
        /// </summary>
        internal void AutoMessage(string text, int ms)
        {
            // Without a handle BeginInvoke throws InvalidOperationException, which is why the call
            // is wrapped.
            if (InvokeRequired || !IsHandleCreated)
            {
                // 主窗口已关闭（句柄已销毁）时，后台线程的消息被丢弃
                try
                {
                    BeginInvoke(new Action<string, int>(AutoMessage), text, ms);
                }
                catch (InvalidOperationException) { }
                return;
            }
            label_Common.Text = text;
            // Stopping first restarts the countdown, so a new message gets its full time rather
            // than what remained of the last one.
            timer_Message.Stop();
            // A timer interval must be positive; AutoMessage("...", 0) gets an interval of 1, so
            // the label returns to "就绪" at the next tick.
            timer_Message.Interval = ms > 0 ? ms : 1;
            timer_Message.Start();
        }

        private void timer_Message_Tick(object sender, EventArgs e)
        {
            // Stopped at once so the reset runs once per message.
            timer_Message.Stop();
            label_Common.Text = "就绪";
        }
        #endregion

        #region 文件
        private void 新建ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewDocument();
        }

        private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == openFileDialog1.ShowDialog(this))
            {
                // Each selected file goes through OpenFile, so an already open one is just
                // activated.
                foreach (string file in openFileDialog1.FileNames)
                {
                    OpenFile(file);
                }
            }
        }

        private void 关闭ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild != null)
                ActiveMdiChild.Close();
        }

        private void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Ins.doc != null)
                Ins.doc.Save(false);
        }

        private void 另存为ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Ins.doc != null)
                Ins.doc.SaveAs();
        }

        private void 数据恢复ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown without an owner and not modal, so it stays open beside the documents.
            frmDataRecovery f = new frmDataRecovery();
            f.Show();
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region 编辑
        /// <summary>
        /// 活动文档的当前表格；没有文档时为 null
        /// </summary>
        private MyGrid Grid
        {
            // Read anew on each access, so the handlers' check and call each read
            // Ins.SelectedGrid.
            get { return Ins.SelectedGrid; }
        }

        private void toolStripMenuItem_Undo_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.undo_Click();
        }

        private void toolStripMenuItem_Redo_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.redo_Click();
        }

        /// <summary>
        /// 多步撤消：下拉列表由 toolStrip_Preparing 按撤消记录建立
        /// </summary>
        private void toolStripSplitButton_undo_DropDownOpening(object sender, EventArgs e)
        {
            // Taken once, so every step below works on the same grid.
            MyGrid grid = Grid;
            if (grid == null)
                return;
            // Tells toolStrip_Preparing which history to build the list from.
            grid.isUndo = true;
            // A list already prepared is not rebuilt; the redo list is cleared only when it is not
            // prepared, so prepared redo items stay.
            if (!grid.isPrepareUndo)
            {
                // Mono 不会把已在另一下拉列表中的项目移出，这些项目在新列表中不显示
                if (!grid.isPrepareRedo)
                    toolStripSplitButton_redo.DropDownItems.Clear();
                grid.toolStrip_Preparing();
            }
        }

        private void toolStripSplitButton_redo_DropDownOpening(object sender, EventArgs e)
        {
            MyGrid grid = Grid;
            if (grid == null)
                return;
            // Mirror of the undo case: redo history, with the undo list cleared only when it is
            // not prepared.
            grid.isUndo = false;
            if (!grid.isPrepareRedo)
            {
                if (!grid.isPrepareUndo)
                    toolStripSplitButton_undo.DropDownItems.Clear();
                grid.toolStrip_Preparing();
            }
        }

        private void 剪切ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.Cut();
        }

        private void 复制ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.Copy();
        }

        private void 粘贴ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.Paste();
        }

        private void 清除内容ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.Clear();
        }

        private void 插入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.Insert();
        }

        private void 删除DToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.Delete();
        }

        private void 插入日期时间ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.InsertDateTime();
        }

        private void 突出显示相同项ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.AddBgColor();
        }

        private void 清除突出显示ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.RemoveBgColor();
        }

        private void 查找表头ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.SearchHeader();
        }

        private void contextMenuStrip_Main_Opening(object sender, CancelEventArgs e)
        {
            // The document sets up the context menu's items before it opens.
            if (Ins.doc != null)
                Ins.doc.CheckContentMenu();
        }
        #endregion

        #region 工作表
        /// <summary>
        /// 标签右键菜单所属的文档
        /// </summary>
        private Document TabMenuDocument
        {
            get
            {
                // SourceControl is the control the menu was opened on; its form gives the document
                // of the clicked tab, falling back to Ins.doc when there is no source or it is not
                // in a frmGrid.
                Control source = contextMenuStrip_FlatTabControl.SourceControl;
                frmGrid f = source == null ? null : source.FindForm() as frmGrid;
                return f == null ? Ins.doc : f.doc;
            }
        }

        private void 插入工作表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Document d = TabMenuDocument;
            if (d != null)
                d.InsertSheet();
        }

        private void 删除工作表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Document d = TabMenuDocument;
            if (d != null)
                d.DeleteSheet();
        }
        #endregion

        #region 视图与格式
        private void 首页ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.FirstPage();
        }

        private void 上一页ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // true moves to the previous page and false to the next.
            if (Grid != null)
                Grid.MovePage(true);
        }

        private void 下一页ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.MovePage(false);
        }

        private void 末页ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.LastPage();
        }

        private void 移至顶端ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.GoTop();
        }

        private void 移至底端ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.GoBottom();
        }

        private void 左对齐ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.LeftAligment();
        }

        private void 居中ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.MiddleAligment();
        }

        private void 右对齐ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.RightAligment();
        }

        private void 自动列宽ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid != null)
                Grid.AutoColumnWidth();
        }
        #endregion

        #region 工具
        private void 表设计器ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal, owned by this window and disposed when it closes.
            if (Ins.doc == null)
                return;
            using (frmDesigner f = new frmDesigner(this))
            {
                f.ShowDialog(this);
            }
        }

        /// <summary>
        /// 语音输入菜单项随识别状态启用
        /// </summary>
        private void SetVoiceItems()
        {
            // Start needs a document and no session; pause only while recognizing; resume only
            // when paused; stop whenever a session exists; adding to the library needs a session
            // and a document.
            开始聆听ToolStripMenuItem.Enabled = !Ins.isSpeechReg && isDocEnabled;
            暂停聆听ToolStripMenuItem.Enabled = Ins.isSpeechReg && Ins.isRecognizing;
            继续聆听ToolStripMenuItem.Enabled = Ins.isSpeechReg && !Ins.isRecognizing;
            停止聆听ToolStripMenuItem.Enabled = Ins.isSpeechReg;
            添加到语音库ToolStripMenuItem.Enabled = Ins.isSpeechReg && isDocEnabled;
        }

        private void 开始聆听ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Grid == null)
                return;
            // An existing assistant is reused; a new one becomes shared only after the recognizer
            // check passes and ReadWav has run, so a failed check leaves Ins and the flags
            // unchanged.
            VoiceAssist voiceAssist = Ins.VoiceAssist ?? new VoiceAssist();
            if (!voiceAssist.CheckSpeechRecognizer())
                return;
            if (Ins.VoiceAssist == null)
            {
                voiceAssist.ReadWav();
                Ins.VoiceAssist = voiceAssist;
            }
            // Runs on every start, including a restart after stop that reuses the assistant
            // without ReadWav.
            voiceAssist.Initializer();
            Ins.isSpeechReg = true;
            Ins.isRecognizing = true;
            lbl_Voice.Text = "正在聆听";
            SetVoiceItems();
        }

        private void 暂停聆听ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Enabled only while isSpeechReg is set, which happens only once Ins.VoiceAssist has
            // been assigned.
            Ins.VoiceAssist.StopRecognizeAsync();
            Ins.isRecognizing = false;
            SetVoiceItems();
        }

        private void 继续聆听ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The grammar is chosen for the column of the assistant's grid's active cell before
            // listening resumes, so input matches the current column.
            Ins.VoiceAssist.ChooseGrammar(Ins.VoiceAssist.Grid.ActiveCell.Col);
            Ins.VoiceAssist.StartRecognizeAsync();
            Ins.isRecognizing = true;
            SetVoiceItems();
        }

        /// <summary>
        /// 把选定区域的文字加入活动列的语音词典
        /// </summary>
        private void 添加到语音库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is added when the active column has no Col entry or no library matches its
            // VoiceId.
            Col col = Grid.cols.GetColByNum(Grid.ActiveCell.Col);
            LibraryVoice lib = col == null ? null : Ins.VoiceAssist.Libraries.GetElementById(col.VoiceId);
            if (lib == null)
                return;
            // The selection bounds are passed as they are; the grammar is then rebuilt from the
            // library text so the new words are recognized at once.
            Ins.VoiceAssist.UpdateVoiceLibrary(Grid, Grid.Selection.FirstRow, Grid.Selection.LastRow,
                Grid.Selection.FirstCol, Grid.Selection.LastCol, lib);
            Ins.VoiceAssist.UpdateGrammar(lib.Text);
        }

        private void 停止聆听ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Recognition is cancelled before the recordings are written and the dictionary window
            // closed; Ins.VoiceAssist is kept, so a later start reuses it.
            Ins.VoiceAssist.CancelRecognize();
            Ins.VoiceAssist.WriteWav();
            Ins.VoiceAssist.fDict.Close();
            Ins.isRecognizing = false;
            Ins.isSpeechReg = false;
            lbl_Voice.Text = "停止聆听";
            SetVoiceItems();
        }
        #endregion
    }
}

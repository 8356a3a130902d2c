/*
 * Document window for one document: its sheets sit in tabControl1, and on the left is a date
 * navigation list with a unit selector. Activation and tab switches run through ActivateDocument
 * and SelectedSheetChanged, which make the document current in Ins, point voice input at the
 * selected grid and refill the navigation list. The selected MyGrid both fills gridBase_Nav and
 * reads it to move to a date. Closing asks whether to save unsaved changes, stops each sheet
 * grid's scan and removes the document from Ins.docs. When no documents remain, it stops listening
 * and disables the main window's controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 文档窗口（主窗口的 MDI 子窗体）：工作表标签 tabControl1，旁边是日期导航列表。
    /// </summary>
    internal class frmGrid : Form
    {
        internal Document doc;
        internal FlatTabControlGrid tabControl1;
        /// <summary>
        /// 日期导航列表，由 MyGrid.RefreshDatePosList/ChangeNavMode 填写，DocPos 读取
        /// </summary>
        internal GridBase gridBase_Nav;
        /// <summary>
        /// 导航日期单位：年、季、月、周、日
        /// </summary>
        internal ComboBox comboBox_DateUnit;
        private Panel panel_Nav;
        /// <summary>
        /// 窗口已关闭，文档已从 Ins.docs 移除
        /// </summary>
        private bool isClosed;

        internal frmGrid(Document doc)
        {
            this.doc = doc;

            this.tabControl1 = new FlatTabControlGrid();
            this.panel_Nav = new Panel();
            this.comboBox_DateUnit = new ComboBox();
            this.gridBase_Nav = new GridBase();
            this.panel_Nav.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // comboBox_DateUnit
            // 
            this.comboBox_DateUnit.Dock = DockStyle.Top;
            this.comboBox_DateUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_DateUnit.Items.AddRange(new object[] { "年", "季", "月", "周", "日" });
            this.comboBox_DateUnit.Name = "comboBox_DateUnit";
            this.comboBox_DateUnit.SelectedIndexChanged += new EventHandler(this.comboBox_DateUnit_SelectedIndexChanged);
            // 
            // gridBase_Nav
            // 
            this.gridBase_Nav.Dock = DockStyle.Fill;
            this.gridBase_Nav.Name = "gridBase_Nav";
            this.gridBase_Nav.Rows = 2;
            this.gridBase_Nav.Cols = 2;
            this.gridBase_Nav.EnableLastCol = true;
            this.gridBase_Nav.ExtendLastCol = true;
            this.gridBase_Nav.BoldFixedCell = false;
            this.gridBase_Nav.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            this.gridBase_Nav.Locked = true;
            this.gridBase_Nav.MouseClick += new MouseEventHandler(this.gridBase_Nav_MouseClick);
            this.gridBase_Nav.Enter += new EventHandler(this.gridBase_Nav_Enter);
            // 
            // panel_Nav
            // 
            this.panel_Nav.Controls.Add(this.gridBase_Nav);
            this.panel_Nav.Controls.Add(this.comboBox_DateUnit);
            this.panel_Nav.Dock = DockStyle.Left;
            this.panel_Nav.Name = "panel_Nav";
            this.panel_Nav.Width = 120;
            // 
            // frmGrid
            // 
            this.ClientSize = new Size(760, 460);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel_Nav);
            this.Name = "frmGrid";
            this.Load += new EventHandler(this.frmGrid_Load);
            this.Activated += new EventHandler(this.frmGrid_Activated);
            this.FormClosing += new FormClosingEventHandler(this.frmGrid_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.frmGrid_FormClosed);
            this.panel_Nav.ResumeLayout(false);
            this.ResumeLayout(false);

            // Enum values are one more than the list index (year is list item 0). If this fires
            // the selection handler, that handler returns early while no tab is selected.
            this.comboBox_DateUnit.SelectedIndex = (int)Ins.enumViewUnit - 1;
        }

        /// <summary>
        /// 文档成为活动文档：Ins.doc、撤消/重复菜单、语音的表格、日期导航和统计概况随之更新
        /// </summary>
        internal void ActivateDocument()
        {
            // Activated fires on every return of focus, so the equality check avoids repeated
            // refreshes, and a closed window never makes its removed document current again.
            if (Ins.doc == doc || isClosed || IsDisposed)
                return;
            Ins.doc = doc;
            // Ins.doc is set even without sheets, but the steps below read doc.SelectedGrid, which
            // needs a selected tab.
            if (tabControl1.SelectedTab == null)
                return;
            SelectedSheetChanged();
            doc.OverView();
        }

        private void SelectedSheetChanged()
        {
            // This runs on every tab switch as well as on activation, so the undo/redo menus, the
            // voice target and the navigation list follow the visible sheet.
            doc.ResetOperatorMenu();
            if (Ins.VoiceAssist != null)
                Ins.VoiceAssist.Grid = doc.SelectedGrid;
            RefreshNav();
        }

        /// <summary>
        /// 按当前表格的导航单位重新列出日期
        /// </summary>
        internal void RefreshNav()
        {
            MyGrid grid = doc.SelectedGrid;
            // When the unit differs, setting the index fires
            // comboBox_DateUnit_SelectedIndexChanged, which calls ChangeNavMode with this same
            // unit before the list is refilled below.
            comboBox_DateUnit.SelectedIndex = (int)grid.DatePosOption - 1;
            grid.RefreshDatePosList(gridBase_Nav);
        }

        private void frmGrid_Load(object sender, EventArgs e)
        {
            // 窗口建立后才最大化：另一文档窗口最大化时 Mono 把它还原为建立时记下的大小，
            // 建立前就最大化，记下的只有标题栏大小，工作表缩为零后不再显示
            this.WindowState = FormWindowState.Maximized;
        }

        private void frmGrid_Activated(object sender, EventArgs e)
        {
            ActivateDocument();
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedSheetChanged();
        }

        private void comboBox_DateUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_DateUnit.SelectedIndex < 0 || tabControl1.SelectedTab == null)
                return;
            // The list index maps to the enum by adding one; for example, index 2 (month) gives 3.
            doc.SelectedGrid.ChangeNavMode((DateUnitEnum)(comboBox_DateUnit.SelectedIndex + 1), gridBase_Nav);
        }

        private void gridBase_Nav_Enter(object sender, EventArgs e)
        {
            // The list is refilled from the selected grid each time it receives focus.
            doc.SelectedGrid.RefreshDatePosList(gridBase_Nav);
        }

        private void gridBase_Nav_MouseClick(object sender, MouseEventArgs e)
        {
            // The first selected row tells DocPos which date to move to. Selection is by whole
            // row, and the list is locked against editing.
            doc.SelectedGrid.DocPos(gridBase_Nav.Selection.FirstRow, gridBase_Nav);
        }

        private void frmGrid_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Yes/No/Cancel: No closes without saving, Cancel keeps the window open, and Yes also
            // keeps it open when Save returns false.
            if (doc.IsDocumentChanged)
            {
                switch (MessageBox.Show("是否保存对“" + doc.FullFileName + "”的更改？", "ExcelPlus", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        if (!doc.Save(false))
                            e.Cancel = true;
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        private void frmGrid_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Set first, so that ActivateDocument ignores this window from now on.
            isClosed = true;
            StopScans();
            Ins.docs.Remove(doc);
            if (Ins.doc == doc)
                Ins.doc = null;
            // With no documents left, listening is stopped by clicking its menu item, so that
            // item's own handler runs. Then the main window's controls are disabled.
            if (Ins.docs.Count == 0)
            {
                if (Ins.isSpeechReg)//最后一个文档关闭时语音输入如“停止”般结束
                    Ins.fM.停止聆听ToolStripMenuItem.PerformClick();
                Ins.fM.SetControlEnable(false);
            }
        }

        /// <summary>
        /// 结束各工作表表格的扫描线程
        /// </summary>
        internal void StopScans()
        {
            foreach (TabPageGrid tab in tabControl1.TabPages)
            {
                // Tabs without an attached grid are skipped.
                if (tab.Grid != null)
                    tab.Grid.StopScanLastData();
            }
        }
    }
}

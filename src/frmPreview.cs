/*
 * Hosts one FlatTabControlGrid docked to fill the whole 480 by 420 client area, and stores an
 * integer Id through a plain get and set property.
 */
using System;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 备份文件的只读预览窗口（frmDataRecovery 的 MDI 子窗体）
    /// </summary>
    public class frmPreview : Form
    {
        private int id;
        internal FlatTabControlGrid flatTabControl1;

        public frmPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 所预览备份的数据库记录编号
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private void InitializeComponent()
        {
            this.flatTabControl1 = new FlatTabControlGrid();
            this.SuspendLayout();
            // 
            // flatTabControl1
            // 
            this.flatTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flatTabControl1.Name = "flatTabControl1";
            // 
            // frmPreview
            // 
            this.ClientSize = new System.Drawing.Size(480, 420);
            this.Controls.Add(this.flatTabControl1);
            this.Name = "frmPreview";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}

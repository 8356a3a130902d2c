namespace ExcelPlus
{
    partial class frmDict
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbl_Dict = new System.Windows.Forms.Label();
            this.lst_Words = new System.Windows.Forms.ListBox();
            this.lbl_Results = new System.Windows.Forms.Label();
            this.lst_Results = new System.Windows.Forms.ListBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel_Buttons = new System.Windows.Forms.Panel();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.panel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_Dict
            // 
            this.lbl_Dict.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_Dict.Name = "lbl_Dict";
            this.lbl_Dict.Size = new System.Drawing.Size(200, 20);
            this.lbl_Dict.Text = "词典：（无）";
            this.lbl_Dict.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lst_Words
            // 
            this.lst_Words.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst_Words.IntegralHeight = false;
            this.lst_Words.Name = "lst_Words";
            this.lst_Words.TabIndex = 0;
            // 
            // lbl_Results
            // 
            this.lbl_Results.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbl_Results.Name = "lbl_Results";
            this.lbl_Results.Size = new System.Drawing.Size(200, 20);
            this.lbl_Results.Text = "识别结果：";
            this.lbl_Results.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lst_Results
            // 
            this.lst_Results.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lst_Results.IntegralHeight = false;
            this.lst_Results.Name = "lst_Results";
            this.lst_Results.Size = new System.Drawing.Size(200, 90);
            this.lst_Results.TabIndex = 1;
            this.lst_Results.SelectedIndexChanged += new System.EventHandler(this.lst_Results_SelectedIndexChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(200, 12);
            // 
            // panel_Buttons
            // 
            this.panel_Buttons.Controls.Add(this.btn_ok);
            this.panel_Buttons.Controls.Add(this.btn_cancel);
            this.panel_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Buttons.Name = "panel_Buttons";
            this.panel_Buttons.Size = new System.Drawing.Size(200, 32);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(24, 4);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(70, 24);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "确定";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(106, 4);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(70, 24);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "取消";
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // frmDict
            // 
            this.ClientSize = new System.Drawing.Size(200, 360);
            this.Controls.Add(this.lst_Words);
            this.Controls.Add(this.lbl_Dict);
            this.Controls.Add(this.lbl_Results);
            this.Controls.Add(this.lst_Results);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.panel_Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmDict";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "语音词典";
            this.Load += new System.EventHandler(this.frmDict_Load);
            this.panel_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lbl_Dict;
        private System.Windows.Forms.ListBox lst_Words;
        private System.Windows.Forms.Label lbl_Results;
        private System.Windows.Forms.ListBox lst_Results;
        private System.Windows.Forms.Panel panel_Buttons;
        internal System.Windows.Forms.ProgressBar progressBar1;
        internal System.Windows.Forms.Button btn_ok;
        internal System.Windows.Forms.Button btn_cancel;
    }
}

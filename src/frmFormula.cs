/*
 * Formula editor opened over the table designer. It shows a formula, lets the user insert quoted
 * names of numeric columns, and checks the formula with the selected grid's TestFormula. On OK it
 * writes the trimmed text into the formula column of the header row that was active when the
 * window opened. When no designer is open or its active row is 0, OK stays disabled.
 */
using System;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 公式编辑器：编辑表头网格当前行的公式（用户形式，列名用引号括起），检查后写回该行
    /// </summary>
    internal class frmFormula : Form
    {
        /// <summary>
        /// 表头网格中“表头名称”和“公式”所在的列，与 frmDesigner 相同
        /// </summary>
        const int nName = 1;
        const int nFormula = 8;
        Document doc;
        /// <summary>
        /// 打开本窗口的表设计器，公式写回它的表头网格
        /// </summary>
        frmDesigner designer;
        /// <summary>
        /// 公式来自的表头网格行，0 表示没有可以写回的行
        /// </summary>
        int row;

        internal frmFormula(Document doc, string formula)
        {
            InitializeComponent();
            this.doc = doc;
            // If several designers are open, the last one in Application.OpenForms wins.
            foreach (Form form in Application.OpenForms)
            {
                if (form is frmDesigner)
                {
                    designer = (frmDesigner)form;
                }
            }
            if (designer != null)
            {
                this.Owner = designer;
                // The row is read only once here, so later moves in the header grid do not change
                // where OK writes.
                row = designer.gridBase_Header.ActiveCell.Row;
            }
            txt_formula.Text = formula;
            if (row > 0)
            {
                lbl_col.Text = "列：" + designer.gridBase_Header.Cell(row, nName).Text;
            }
            else
            {
                btn_ok.Enabled = false;
            }
            // 公式只能引用数值列
            foreach (Col col in doc.cols)
            {
                if (col.IsNumeric)
                {
                    lst_cols.Items.Add(col.Text);
                }
            }
        }

        /// <summary>
        /// 用 MyGrid.TestFormula 检查公式，空公式表示该列不用公式
        /// </summary>
        private bool CheckFormula()
        {
            string formula = txt_formula.Text.Trim();
            if (formula.Length == 0)
            {
                lbl_state.Text = "没有公式";
                return true;
            }
            // A null result from TestFormula means the formula failed to parse or check.
            if (doc.SelectedGrid.TestFormula(formula) == null)
            {
                lbl_state.Text = "公式错误";
                return false;
            }
            lbl_state.Text = "公式正确";
            return true;
        }

        private void btn_test_Click(object sender, EventArgs e)
        {
            CheckFormula();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (!CheckFormula())
                return;
            // This stops before writing into a designer that has been disposed and reports that it
            // is closed instead.
            if (designer.IsDisposed)
            {
                lbl_state.Text = "表设计器已关闭";
                return;
            }
            // Trimming stores a blank formula as an empty string, which CheckFormula accepts as
            // meaning the column has no formula.
            designer.gridBase_Header.Cell(row, nFormula).Text = txt_formula.Text.Trim();
            designer.SetLabel(0, "公式已写入第 " + row + " 行，保存后生效");
            this.Close();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 双击列名，把带引号的列名插入到光标处
        /// </summary>
        private void lst_cols_DoubleClick(object sender, EventArgs e)
        {
            if (lst_cols.SelectedIndex == -1)
                return;
            // SelectedText replaces any selected text, or inserts at the caret when nothing is
            // selected. The quotes give the user form of a column name.
            txt_formula.SelectedText = "\"" + lst_cols.Text + "\"";
            txt_formula.Focus();
        }

        private Label lbl_col;
        private TextBox txt_formula;
        private Label label1;
        private ListBox lst_cols;
        private Button btn_test;
        private Button btn_ok;
        private Button btn_cancel;
        private Label lbl_state;

        private void InitializeComponent()
        {
            this.lbl_col = new System.Windows.Forms.Label();
            this.txt_formula = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lst_cols = new System.Windows.Forms.ListBox();
            this.btn_test = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.lbl_state = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_col
            // 
            this.lbl_col.AutoSize = true;
            this.lbl_col.Location = new System.Drawing.Point(12, 9);
            this.lbl_col.Name = "lbl_col";
            this.lbl_col.Size = new System.Drawing.Size(41, 12);
            this.lbl_col.TabIndex = 0;
            this.lbl_col.Text = "公式：";
            // 
            // txt_formula
            // 
            this.txt_formula.Location = new System.Drawing.Point(12, 28);
            this.txt_formula.Multiline = true;
            this.txt_formula.Name = "txt_formula";
            this.txt_formula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_formula.Size = new System.Drawing.Size(376, 60);
            this.txt_formula.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 98);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "数值列（双击插入列名）：";
            // 
            // lst_cols
            // 
            this.lst_cols.FormattingEnabled = true;
            this.lst_cols.ItemHeight = 12;
            this.lst_cols.Location = new System.Drawing.Point(12, 116);
            this.lst_cols.Name = "lst_cols";
            this.lst_cols.Size = new System.Drawing.Size(270, 100);
            this.lst_cols.TabIndex = 3;
            this.lst_cols.DoubleClick += new System.EventHandler(this.lst_cols_DoubleClick);
            // 
            // btn_test
            // 
            this.btn_test.Location = new System.Drawing.Point(300, 116);
            this.btn_test.Name = "btn_test";
            this.btn_test.Size = new System.Drawing.Size(88, 23);
            this.btn_test.TabIndex = 4;
            this.btn_test.Text = "检查(&T)";
            this.btn_test.UseVisualStyleBackColor = true;
            this.btn_test.Click += new System.EventHandler(this.btn_test_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(300, 150);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(88, 23);
            this.btn_ok.TabIndex = 5;
            this.btn_ok.Text = "确定(&O)";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(300, 184);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(88, 23);
            this.btn_cancel.TabIndex = 6;
            this.btn_cancel.Text = "取消(&C)";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // lbl_state
            // 
            this.lbl_state.AutoSize = true;
            this.lbl_state.Location = new System.Drawing.Point(12, 226);
            this.lbl_state.Name = "lbl_state";
            this.lbl_state.Size = new System.Drawing.Size(29, 12);
            this.lbl_state.TabIndex = 7;
            this.lbl_state.Text = "就绪";
            // 
            // frmFormula
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(400, 250);
            this.Controls.Add(this.lbl_col);
            this.Controls.Add(this.txt_formula);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lst_cols);
            this.Controls.Add(this.btn_test);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.lbl_state);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFormula";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "公式编辑器";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Searches the tree currently selected in the designer for the next node whose text contains the
 * typed string, ignoring case, then selects that node, scrolls to it and writes the result to
 * label 1 of the designer. The tree is flattened in pre-order and scanned once round from just
 * after the selected node, so each click moves on to the next match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 查找节点：在表设计器选中的树中按文字查找节点并选中它，结果显示在表设计器的状态栏
    /// </summary>
    internal class frmSearchNode : Form
    {
        frmDesigner designer;
        Document doc;

        internal frmSearchNode(frmDesigner designer, Document doc)
        {
            InitializeComponent();
            this.designer = designer;
            this.doc = doc;
            this.Owner = designer;
        }

        /// <summary>
        /// 从选中节点的下一个节点开始查找（先序），到末尾后从头继续
        /// </summary>
        private void btn_search_Click(object sender, EventArgs e)
        {
            string text = txt_text.Text.Trim();
            if (text.Length == 0)
                return;
            MyTreeView tree = designer.selectedTree;
            if (tree == null)
            {
                designer.SetLabel(1, "没有可以查找的树");
                return;
            }
            List<TreeNode> nodes = new List<TreeNode>();
            AddNodes(tree.Nodes, nodes);
            // With no node selected, IndexOf returns -1 and the scan starts at index 0; with node
            // 4 of six nodes selected, it checks 5, 0, 1, 2, 3 and then 4 last.
            int start = nodes.IndexOf(tree.SelectedNode) + 1;
            // An empty tree skips the loop, so the modulo never divides by zero.
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode node = nodes[(start + i) % nodes.Count];
                if (node.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    tree.SelectedNode = node;
                    node.EnsureVisible();
                    designer.SetLabel(1, "找到节点：" + node.FullPath);
                    return;
                }
            }
            designer.SetLabel(1, "没有找到“" + text + "”");
        }

        private void AddNodes(TreeNodeCollection from, List<TreeNode> nodes)
        {
            foreach (TreeNode node in from)
            {
                nodes.Add(node);
                AddNodes(node.Nodes, nodes);
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private Label label1;
        private TextBox txt_text;
        private Button btn_search;
        private Button btn_close;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txt_text = new System.Windows.Forms.TextBox();
            this.btn_search = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "查找内容：";
            // 
            // txt_text
            // 
            this.txt_text.Location = new System.Drawing.Point(80, 12);
            this.txt_text.Name = "txt_text";
            this.txt_text.Size = new System.Drawing.Size(150, 21);
            this.txt_text.TabIndex = 1;
            // 
            // btn_search
            // 
            this.btn_search.Location = new System.Drawing.Point(240, 10);
            this.btn_search.Name = "btn_search";
            this.btn_search.Size = new System.Drawing.Size(100, 23);
            this.btn_search.TabIndex = 2;
            this.btn_search.Text = "查找下一个(&F)";
            this.btn_search.UseVisualStyleBackColor = true;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // btn_close
            // 
            this.btn_close.Location = new System.Drawing.Point(240, 39);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 23);
            this.btn_close.TabIndex = 3;
            this.btn_close.Text = "关闭";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // frmSearchNode
            // 
            this.AcceptButton = this.btn_search;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(352, 72);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txt_text);
            this.Controls.Add(this.btn_search);
            this.Controls.Add(this.btn_close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSearchNode";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "查找节点";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

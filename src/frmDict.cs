using System;
using System.Collections.Generic;
using System.Drawing;
using System.Speech.Recognition;
using System.Windows.Forms;
using FlexCell;

namespace ExcelPlus
{
    /// <summary>
    /// 语音词典窗口：列出当前启用的语音库的词条和识别出的候选词。
    /// 选中的候选词写入活动单元格，倒计时结束时由 VoiceAssist 以回车提交；
    /// 确定立即提交选中的候选词，取消停止倒计时。
    /// </summary>
    partial class frmDict : Form
    {
        VoiceAssist voiceAssist;

        public frmDict(VoiceAssist voiceAssist)
        {
            this.voiceAssist = voiceAssist;
            InitializeComponent();
        }

        /// <summary>
        /// Shown beside the main window without taking the focus from the grid.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        void frmDict_Load(object sender, EventArgs e)
        {
            if (Owner != null)
                Location = new Point(Math.Max(Owner.Left, Owner.Right - Width - 30), Owner.Top + 120);
            // Right after the grammars are loaded every one is enabled; the column's choice follows
            // through UpdateDict.
            List<string> names = new List<string>();
            foreach (Grammar g in voiceAssist.SpeechRecognitionEngine.Grammars)
            {
                if (g.Enabled && voiceAssist.Libraries.GetElementByName(g.Name) != null)
                    names.Add(g.Name);
            }
            UpdateDict(names);
        }

        /// <summary>
        /// 显示一个语音库的词条
        /// </summary>
        public void UpdateDict(string libName)
        {
            UpdateDict(new List<string>(new string[] { libName }));
        }

        /// <summary>
        /// 无启用的语音库：只剩语音命令
        /// </summary>
        public void UpdateDict()
        {
            UpdateDict(new List<string>());
        }

        /// <summary>
        /// 显示多个语音库（文档词典）的词条
        /// </summary>
        public void UpdateDict(List<string> libNames)
        {
            lbl_Dict.Text = "词典：" + (libNames.Count == 0 ? "（无）" : string.Join("、", libNames.ToArray()));
            lst_Words.BeginUpdate();
            lst_Words.Items.Clear();
            foreach (string name in libNames)
            {
                LibraryVoice lv = voiceAssist.Libraries.GetElementByName(name);
                if (lv == null)
                    continue;
                foreach (Voice v in lv.Voices)
                {
                    lst_Words.Items.Add(v.Text);
                }
            }
            lst_Words.EndUpdate();
        }

        /// <summary>
        /// 显示识别结果，最佳的在前并被选中
        /// </summary>
        public void ShowRecognizedResult(List<string> results)
        {
            lst_Results.Items.Clear();
            foreach (string s in results)
            {
                lst_Results.Items.Add(s);
            }
            if (lst_Results.Items.Count > 0)
                lst_Results.SelectedIndex = 0;
        }

        /// <summary>
        /// The chosen candidate stands in the active cell as if typed; the countdown's Enter or OK
        /// commits it. CellChanging is detached as MyGrid does for recognised text, so no suggestions
        /// open over it.
        /// </summary>
        void lst_Results_SelectedIndexChanged(object sender, EventArgs e)
        {
            MyGrid grid = voiceAssist.Grid;
            if (grid == null || lst_Results.SelectedIndex < 0)
                return;
            // The text before the candidate is kept as a first key press keeps it, so leaving the
            // cell records the candidate as input (undo, save).
            if (grid.OldText == null)
                grid.OldText = grid.ActiveCell.Text == null ? "" : grid.ActiveCell.Text;
            grid.CellChanging -= new Grid.CellChangingEventHandler(grid.grid_CellChanging);
            grid.ActiveCell.Text = lst_Results.SelectedItem.ToString();
            grid.CellChanging += new Grid.CellChangingEventHandler(grid.grid_CellChanging);
        }

        /// <summary>
        /// 确定：把选中的候选词输入活动单元格并提交。只在候选词还停在活动单元格里（未提交）时有效，
        /// 已经由倒计时或回车提交过的候选词不再输入下一个单元格。
        /// </summary>
        void btn_ok_Click(object sender, EventArgs e)
        {
            if (lst_Results.SelectedIndex < 0 || voiceAssist.Grid == null)
                return;
            string result = lst_Results.SelectedItem.ToString();
            if (voiceAssist.Grid.ActiveCell.Text != result)
                return;
            lst_Results.Items.Clear();
            voiceAssist.Grid.SetSpeechRecognizedResults(result);
        }

        /// <summary>
        /// 取消：停止自动输入的倒计时
        /// </summary>
        void btn_cancel_Click(object sender, EventArgs e)
        {
            voiceAssist.CancelAutoInputResult();
        }
    }
}

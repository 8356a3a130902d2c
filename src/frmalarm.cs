/*
 * Lets the user define, inspect and delete budget alarms on the document's selected grid, with the
 * grid on the left for per-item limits and the pickers on the right for the alarm's columns,
 * comparison and start position. On load, LoadData fills the two column pickers from doc.cols and
 * LoadAlarms fills the safe and alarming drop-downs from doc.alarms. The field intSelectedAlarmId
 * carries the shared state: -1 means nothing is chosen, 0 means a new alarm is being drafted by
 * btn_new_Click, and a positive value is an existing alarm picked from a drop-down. Saving parses
 * the grid rows into the alarm's limits, reruns the alarm and reloads the lists; View reruns it
 * and lays the items out grouped by status.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using FlexCell;

namespace ExcelPlus
{
    /// <summary>
    /// 报警器的界面，两个特点：一时时控制报警选择内容，
    /// 二是报警时的逐行增量显示，选中行保持不动。
    /// </summary>
    partial class frmAlarm : Form
    {
		/// <summary>
		/// Next grid row to write during a fill; reset to 1 before each fill because row 0 holds
		/// the column headers.
		/// </summary>
		int row;
		/// <summary>
		/// Parallel to comboBoxNameId's items: item i of the combo stands for column Id namesId[i];
		/// valuesId plays the same role for comboBoxValueId.
		/// </summary>
		List<int> namesId;
        List<int> valuesId;
        Document doc;

        /// <summary>
        /// LoadAlarms sets this back to -1 after every reload, so Save and View do nothing until
        /// another alarm is picked or drafted.
        /// </summary>
        int intSelectedAlarmId = -1; //选中的报警对象ID
        /// <summary>
        /// Shared working reference reassigned by LoadAlarms, SaveAlarmSettings, ShowAlarm and
        /// View; after LoadAlarms it points at the last alarm listed, not at a selected one.
        /// </summary>
        Alarm alarm;

        /// <summary>
        /// Index i here matches item i of cmb_unalarm, which is how the selection handlers turn a
        /// combo index back into an alarm id; UnsafeAlarmsId does the same for cmb_alarm.
        /// </summary>
        List<int> SafeAlarmsId; //未报警对象序列
        List<int> UnsafeAlarmsId; //报警对象序列

        /// <summary>
        /// Filled by Check through GetRank and used only for the duplicate test; SaveAlarmSettings
        /// writes into the alarm's own rank instead.
        /// </summary>
        AlarmRank alarmRank;

        /// <summary>
        /// 报警的显示界面
        /// 当前对象不是同时用于设置报警项的
        /// 分离最好一些。
        /// </summary>
        protected internal frmAlarm()
        {
            InitializeComponent();
            // The document is captured once here, and every later action on this form works
            // against it.
            doc = Ins.doc;
        }

        //初始化控件并加上必要数据
        private void frmAlarmLoad(object sender, EventArgs e)
        {
            if (Ins.enumMenuStyle == MenuStyle.VS2008)
                this.contextMenuStrip1.Renderer = Ins.niceRenderer;

            // Columns 1 to 3 each get a quarter of the grid width; with the designer width of 566
            // that is 141 each, and column 4 takes the remainder because the grid extends its last
            // column.
            this.gridAlarm.Column(3).Mask = MaskEnum.Gen;
            this.gridAlarm.Column(1).Width = (short)(this.gridAlarm.Width / 4);
            this.gridAlarm.Column(2).Width = (short)(this.gridAlarm.Width / 4);
            this.gridAlarm.Column(3).Width = (short)(this.gridAlarm.Width / 4);
            gridAlarm.Cell(0, 1).Text = "预算项目";
            gridAlarm.Cell(0, 2).Text = "管控值";
            gridAlarm.Cell(0, 3).Text = "实际值";
            gridAlarm.Cell(0, 4).Text = "状态";
            this.gridAlarm.Column(2).Alignment = AlignmentEnum.RightCenter;
            this.gridAlarm.Column(3).Alignment = AlignmentEnum.RightCenter;

            // LoadData runs on every load, LoadAlarms only when an alarms collection already
            // exists; otherwise both alarm drop-downs keep their designer state, empty and
            // disabled.
            LoadData();

            if (doc.alarms != null)
                LoadAlarms();
        }

        /// <summary>
        /// Enables every control in the column group and the action group, then turns Save, View
        /// and Delete back off, so only New is usable until an alarm is drafted or picked.
        /// </summary>
        private void SetGroupsEnable(bool enable)
        {
            foreach (Control ctrl in this.groupBox_SelectCol.Controls)
                ctrl.Enabled = enable;
            foreach (Control ctrl in this.groupBox_Action.Controls)
                ctrl.Enabled = enable;
            this.button_Save.Enabled = false;
            this.button_View.Enabled = false;
            this.button_Delete.Enabled = false;
        }

        //加载列名
        private void LoadData()
        {
            // Numeric columns go to the value picker and string-typed columns to the name picker;
            // columns of any other type are left out of both.
            namesId = new List<int>(doc.cols.Count);
            valuesId = new List<int>(doc.cols.Count);
            foreach (Col col in doc.cols)
            {
                if (col.IsNumeric)
                {
                    comboBoxValueId.Items.Add(col.Text);
                    valuesId.Add(col.Id);
                }
                else if (col.DataType == DataTypeEnum.字符串)
                {
                    comboBoxNameId.Items.Add(col.Text);
                    namesId.Add(col.Id);
                }
            }
            // The editing groups are enabled only when both pickers received at least one column.
            if (comboBoxNameId.Items.Count > 0
                && comboBoxValueId.Items.Count > 0)
                SetGroupsEnable(true);
        }

        //加载报警列表
        private void LoadAlarms()
        {
            // Both lists start disabled and are re-enabled below only if they end up with items.
            cmb_unalarm.Enabled = false;
            cmb_alarm.Enabled = false;
            // With an empty collection the lists and grid are cleared (Rows = 1 leaves just the
            // header row) and the buttons disabled before returning.
            if (doc.alarms.Count == 0)
            {
                cmb_alarm.Items.Clear();
                cmb_unalarm.Items.Clear();
                this.gridAlarm.Rows = 1;
                this.button_Save.Enabled = false;
                this.button_Delete.Enabled = false;
                this.button_View.Enabled = false;
                return;
            }

            // Each list item is the name column's text, the value column's text and the comparison
            // string joined by spaces, added in the order of the id lists so indices stay aligned.
            SafeAlarmsId = doc.alarms.SafeAlarm;
            UnsafeAlarmsId = doc.alarms.UnsafeAlarm;

            //初始化安全项
            cmb_unalarm.Items.Clear();
            foreach (int id in SafeAlarmsId)
            {
                alarm = doc.alarms.GetById(id);
                cmb_unalarm.Items.Add(
                    doc.cols.GetElementById(alarm.NameId).Text + ' '
                    + doc.cols.GetElementById(alarm.ValueId).Text + ' '
                    + alarm.StringCompare);
            }

            //初始化报警项
            cmb_alarm.Items.Clear();
            foreach (int id in UnsafeAlarmsId)
            {
                alarm = doc.alarms.GetById(id);
                cmb_alarm.Items.Add(
                doc.cols.GetElementById(alarm.NameId).Text + ' '
                + doc.cols.GetElementById(alarm.ValueId).Text + ' '
                + alarm.StringCompare);
            }

            //是否存在项目
            if (cmb_alarm.Items.Count > 0)
            {
                // The label shows the item count, so three alarming items give a count of 3 in
                // parentheses.
                this.label_Alarm.Text = "报警(" + cmb_alarm.Items.Count + ")";
                cmb_alarm.Enabled = true;
            }
            else
                this.label_Alarm.Text = "报警";

            if (cmb_unalarm.Items.Count > 0)
            {
                this.label_Safe.Text = "安全(" + cmb_unalarm.Items.Count + ")";
                cmb_unalarm.Enabled = true;
            }
            else
                this.label_Safe.Text = "安全";

            intSelectedAlarmId = -1;
        }

        //保存当前操作
        private bool SaveAlarmSettings()
        {
            //设置名称
            alarm = doc.alarms.GetById(intSelectedAlarmId);
            // GetRank writes into the alarm's rank in place; its result is not checked here, and
            // if no start-position radio button is checked the rank keeps its previous fields.
            GetRank(ref alarm.alarmRank);
            // Combo indices are mapped to column ids through namesId and valuesId. The comparison
            // is stored as index + 1, so ">=" (index 0) becomes 1 and "<=" (index 1) becomes 2;
            // ShowAlarm subtracts 1 to restore it. These header fields are already written when a
            // later row fails.
            alarm.NameId = (ushort)namesId[comboBoxNameId.SelectedIndex];
            alarm.ValueId = (ushort)valuesId[comboBoxValueId.SelectedIndex];
            alarm.Compare = (CompareEnum)((byte)(comboBoxCompare.SelectedIndex + 1));
            alarm.intTotal = (int)numericUpDownTotal.Value;

            //先遍历一次，看看有没有异常？
            string name, value;
            // Every row is parsed into a temporary dictionary first, so the stored limits are
            // replaced only when all rows are valid. A bad number, or a name already given on an
            // earlier row, selects that row and returns false, leaving KeyValueA unchanged.
            var newKeyValue = new Dictionary<string, float>();
            {
                float f;

                // Scans rows 1 to Rows - 2, skipping the header and the last row. A row missing
                // either a name or a limit is skipped silently; for example "A" with "12.5" adds A
                // = 12.5, and a later row named "A" again stops at that row.
                for (int i = 1; i < gridAlarm.Rows - 1; i++)
                {
                    name = gridAlarm.Cell(i, 1).Text.Trim();
                    value = gridAlarm.Cell(i, 2).Text.Trim();
                    if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
                        continue;
                    if (float.TryParse(value, out f) && !newKeyValue.ContainsKey(name))
                    {
                        newKeyValue.Add(name, f);
                    }
                    else
                    {
                        // Highlights the offending row so the user can find it after the message
                        // closes.
                        gridAlarm.Range(i, 1, i, 5).SelectCells();
                        MessageBox.Show("异常发生在\r\r第 " + i + " 行",
                            "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Question);
                        return false;
                    }
                }
            }
            alarm.KeyValueA.Clear();
            foreach (string str in newKeyValue.Keys)
                alarm.KeyValueA.Add(str, newKeyValue[str]);

            // Reruns the alarm with the new limits so the safe and alarming lists reloaded
            // afterwards reflect them.
            alarm.StartAlarm(false);
            return true;
        }

        //保存按钮事件
        private void btn_save_Click(object sender, EventArgs e)
        {
            // Nothing has been picked or drafted, so there is nothing to save.
            if (intSelectedAlarmId == -1)
                return;

            if (doc.alarms == null)
                doc.SelectedGrid.alarms = new Alarms();

            // Draft mode from New: a real alarm is created, given a fresh id and added, and the
            // selection switches to that id so SaveAlarmSettings can look it up. If the rows then
            // fail to parse, the alarm stays added, and a second Save edits it instead of adding
            // another.
            if (intSelectedAlarmId == 0)
            {
                alarm = new Alarm(doc.SelectedGrid);
                alarm.Id = doc.alarms.CreateId;
                doc.alarms.Add(alarm);
                intSelectedAlarmId = alarm.Id;
            }

            if (!SaveAlarmSettings())
                return;

            // After a successful save the grid is cleared, the buttons are disabled and the lists
            // reloaded, which also resets the selection to -1.
            this.gridAlarm.Rows = 1;
            SetButtonsEnable(false);

            LoadAlarms();
            doc.SelectedGrid.VirtualOperations();
            doc.OverView();
            this.label1.Text = "设置已经保存";
        }

        //检查预算的合法性
        private bool Check()
        {
            // A new alarm needs all three header pickers set, a start position chosen, and, when
            // alarms already exist, no existing alarm with the same name column, value column,
            // comparison and rank.
            if (comboBoxNameId.SelectedIndex == -1
                || comboBoxValueId.SelectedIndex == -1
                || comboBoxCompare.SelectedIndex == -1)
            {
                this.label1.Text = "参数不完整，请检查后再试";
                return false;
            }

            //排除预算参数不全
            if (!GetRank(ref alarmRank))
            {
                this.label1.Text = "参数不完整，请检查后再试";
                return false;
            }

            if (doc.alarms == null)
                return true;

            if (doc.alarms.Exist(namesId[comboBoxNameId.SelectedIndex],
                valuesId[comboBoxValueId.SelectedIndex],
                (CompareEnum)(byte)(comboBoxCompare.SelectedIndex + 1),
                alarmRank))
            {
                this.label1.Text = "已存在的项";
                return false;
            }
            return true;
        }

        //返回起始位置范围
        private bool GetRank(ref AlarmRank alarmRank)
        {
            // Radio buttons 1 to 3 give relative starts: an automatic period stored as its list
            // index + 1 (the third entry gives 3), a number of days, or a number of rows. Buttons
            // 4 and 5 give absolute starts: a date stored as whole OLE Automation days, with the
            // time of day truncated by the int cast, or a row number.
            if (radioButton1.Checked)
            {
                alarmRank.enumPosRef = PosRef.Relative;
                alarmRank.enumAlarmUnit = PosUnitEnum.Auto;
                alarmRank.intValue = comboBoxAuto.SelectedIndex + 1;
                return true;
            }
            else if (radioButton2.Checked)
            {
                alarmRank.enumPosRef = PosRef.Relative;
                alarmRank.enumAlarmUnit = PosUnitEnum.Day;
                alarmRank.intValue = (int)numericUpDownRelDay.Value;
                return true;
            }
            else if (radioButton3.Checked)
            {
                alarmRank.enumPosRef = PosRef.Relative;
                alarmRank.enumAlarmUnit = PosUnitEnum.Row;
                alarmRank.intValue = (int)numericUpDownRelRow.Value;
                return true;
            }
            else if (radioButton4.Checked)
            {
                alarmRank.enumPosRef = PosRef.Absolute;
                alarmRank.enumAlarmUnit = PosUnitEnum.Day;
                alarmRank.intValue = (int)dateTimePicker1.Value.ToOADate();
                return true;
            }
            else if (radioButton5.Checked)
            {
                alarmRank.enumPosRef = PosRef.Absolute;
                alarmRank.enumAlarmUnit = PosUnitEnum.Row;
                alarmRank.intValue = (int)numericUpDownAbsRow.Value;
                return true;
            }
            // With no radio button checked the rank is left untouched and the caller sees false.
            return false;
        }

        //新建按钮事件
        private void btn_new_Click(object sender, EventArgs e)
        {
            if (!Check())
                return;

            // Marks a draft, so Save will create the alarm rather than edit one.
            intSelectedAlarmId = 0;
            SetButtonsEnable(false);

            Dictionary<string, float> dictNameValues = new Dictionary<string, float>(100);
            // Subtotals the value column grouped by the name column over rows 1 to the last data
            // row; GetElementById(...).Num turns each stored column id into the column number that
            // SubTotal takes.
            doc.SelectedGrid.SubTotal(1, doc.SelectedGrid.LastDataRow,
                doc.cols.GetElementById(namesId[comboBoxNameId.SelectedIndex]).Num,
                doc.cols.GetElementById(valuesId[comboBoxValueId.SelectedIndex]).Num,
                ref dictNameValues);

            row = 1;
            gridAlarm.AutoRedraw = false;
            gridAlarm.Rows = 1; //清空数据
            // Setting Rows to 1 first clears the old contents; the extra 50 rows leave room for
            // typing more items. With 7 names the grid gets 57 rows, the names fill rows 1 to 7,
            // and Save later scans up to row 55.
            gridAlarm.Rows = dictNameValues.Count + 50; //需要比原值大1.

            foreach (string key in dictNameValues.Keys)
            {
                // The name goes to column 1 and its current total, with two decimals, to column 3;
                // column 2 is left blank for the user to type each limit.
                gridAlarm.Cell(row, 1).Text = key;
                gridAlarm.Cell(row, 3).Text = dictNameValues[key].ToString("f2");
                row++;
            }
            gridAlarm.AutoRedraw = true;
            gridAlarm.Refresh();
            this.label1.Text = "编辑后，请单击“保存”按钮";
            // After SetButtonsEnable(false) above, Save is the only enabled button while drafting.
            button_Save.Enabled = true;
        }

        //删除按钮响应
        private void btn_delete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要删除当前的预算吗?", "ExcelPlus",
            MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            // Only a stored alarm (positive id) can be removed; with a draft or no selection the
            // confirmation leads nowhere.
            if (intSelectedAlarmId > 0)
            {
                if (doc.alarms.RemoveById(intSelectedAlarmId))
                {
                    gridAlarm.Rows = 1;
                    doc.Save(false);
                    LoadAlarms();
                    doc.OverView();
                    this.label1.Text = "已保存的项";
                }
                // Buttons are disabled whether or not the removal succeeded.
                SetButtonsEnable(false);
            }
        }

        private void SetButtonsEnable(bool enable)
        {
            button_Delete.Enabled = enable;
            button_View.Enabled = enable;
            button_Save.Enabled = enable;
        }

        //可以更随窗体的大小自动调整
        private void frmAlarmSizeChanged(object sender, EventArgs e)
        {
            this.gridAlarm.Column(1).Width = (short)(this.gridAlarm.Width / 4);
            this.gridAlarm.Column(2).Width = (short)(this.gridAlarm.Width / 4);
            this.gridAlarm.Column(3).Width = (short)(this.gridAlarm.Width / 4);
        }

        //列表选择，显示
        private void cmb_unalarm_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is mapped to an alarm id through the list filled in LoadAlarms.
            intSelectedAlarmId = this.SafeAlarmsId[cmb_unalarm.SelectedIndex];
            ShowAlarm();
        }

        private void cmb_alerted_SelectedIndexChanged(object sender, EventArgs e)
        {
            intSelectedAlarmId = this.UnsafeAlarmsId[cmb_alarm.SelectedIndex];
            ShowAlarm();
        }

        //显示配置信息
        private void ShowAlarm()
        {
            alarm = doc.alarms.GetById(intSelectedAlarmId);
            // An id with no matching alarm leaves the grid and pickers as they were.
            if (alarm == null)
                return;

            row = 1;
            this.gridAlarm.AutoRedraw = false;
            this.gridAlarm.Rows = 1; //清空数据
            this.gridAlarm.Rows = alarm.KeyValueA.Count + 50; //需要比原值大1.

            // Fills column 1 with names and column 2 with the stored limits; column 3 is not
            // filled here.
            foreach (string key in alarm.KeyValueA.Keys)
            {
                gridAlarm.Cell(row, 1).Text = key;
                gridAlarm.Cell(row, 2).Text = alarm.KeyValueA[key].ToString();
                row++;
            }
            gridAlarm.AutoRedraw = true;
            gridAlarm.Refresh();
            // Setting Text on these drop-down-list combos selects the item whose text matches the
            // stored column's text.
            comboBoxNameId.Text = doc.cols.GetElementById(alarm.NameId).Text;
            comboBoxValueId.Text = doc.cols.GetElementById(alarm.ValueId).Text;
            comboBoxCompare.SelectedIndex = (byte)alarm.Compare - 1;
            numericUpDownTotal.Value = alarm.intTotal;
            SetButtonsEnable(true);

            // Restores the start position by writing the stored value into its input control and
            // checking the matching radio button; combinations not listed leave the radio buttons
            // as they were.
            switch (alarm.alarmRank.enumPosRef)
            {
                case PosRef.Absolute:
                    switch (alarm.alarmRank.enumAlarmUnit)
                    {
                        case PosUnitEnum.Day:
                            dateTimePicker1.Value = alarm.alarmRank.Date;
                            radioButton4.Checked = true;
                            break;
                        case PosUnitEnum.Row:
                            numericUpDownAbsRow.Value = alarm.alarmRank.intValue;
                            radioButton5.Checked = true;
                            break;
                    }
                    break;
                case PosRef.Relative:
                    switch (alarm.alarmRank.enumAlarmUnit)
                    {
                        case PosUnitEnum.Auto:
                            comboBoxAuto.SelectedIndex = alarm.alarmRank.intValue - 1;
                            radioButton1.Checked = true;
                            break;
                        case PosUnitEnum.Day:
                            numericUpDownRelDay.Value = alarm.alarmRank.intValue;
                            radioButton2.Checked = true;
                            break;
                        case PosUnitEnum.Row:
                            numericUpDownRelRow.Value = alarm.alarmRank.intValue;
                            radioButton3.Checked = true;
                            break;
                    }
                    break;
            }

            this.label1.Text = "单击“查看”以了解详细情况。";
        }

        private void gridAlarm_KeyPress(object Sender, KeyPressEventArgs e)
        {
            gridAlarm.ExtendRowsByKeyChar(e.KeyChar);
        }

        private void button_View_Click(object sender, EventArgs e)
        {
            if (intSelectedAlarmId == -1)
                return;

            alarm = doc.alarms.GetById(intSelectedAlarmId);
            // Reruns the alarm first so KeyValueB and KeyValueC reflect the current grid data.
            alarm.StartAlarm(false);

            gridAlarm.AutoRedraw = false;
            List<string> safeKeys = new List<string>(alarm.KeyValueA.Count);
            List<string> unsafeKeys = new List<string>(alarm.KeyValueA.Count);
            List<string> alarmKeys = new List<string>(alarm.KeyValueA.Count);
            List<string> noAlarmKeys = new List<string>(alarm.KeyValueA.Count);
            List<string> newKeys = new List<string>(alarm.KeyValueA.Count);

            //分离出异常项目和报警项目
            foreach (string key in alarm.KeyValueA.Keys)
            {
                // Keys flagged true in KeyValueC count as alarming; keys with an entry in
                // KeyValueB but no flag are within their limit; keys with no entry in KeyValueB
                // fall into safeKeys and show only their limit.
                if (alarm.KeyValueC.ContainsKey(key) && alarm.KeyValueC[key])
                {
                    alarmKeys.Add(key);
                    unsafeKeys.Add(key);
                }
                else if (alarm.KeyValueB.ContainsKey(key))
                {
                    noAlarmKeys.Add(key);
                    unsafeKeys.Add(key);
                }
                else
                {
                    safeKeys.Add(key);
                }
            }

            //分离出新增项目
            foreach (string key in alarm.KeyValueB.Keys)
                if (!unsafeKeys.Contains(key))
                    newKeys.Add(key);

            int j = 1;
            {
                int alarmCount = 0;

                gridAlarm.Rows = 1;
                // Rows are laid out alarming, then within limit, then new, then the rest, with j
                // running across the groups; two alarming and three within-limit keys fill rows 1
                // to 2 and 3 to 5, and the next group starts at row 6.
                gridAlarm.Rows = safeKeys.Count + alarmKeys.Count + noAlarmKeys.Count + newKeys.Count + 50; //需要比原值大1.

                if (alarmKeys.Count > 0)
                {
                    // Colour and bold are applied to the whole block before its text is written,
                    // sized by the group count.
                    gridAlarm.Range(j, 1, j + alarmKeys.Count - 1, 4).ForeColor = Color.Red;
                    gridAlarm.Range(j, 1, j + alarmKeys.Count - 1, 1).FontBold = true;
                    foreach (string key in alarmKeys)
                    {
                        gridAlarm.Cell(j, 1).Text = key;
                        gridAlarm.Cell(j, 2).Text = alarm.KeyValueA[key].ToString();
                        gridAlarm.Cell(j, 3).Text = alarm.KeyValueB[key].ToString("f2");
                        gridAlarm.Cell(j, 4).Text = "报警";
                        // alarmCount counts only alarming items, and that count is what the status text
                        // reports.
                        alarmCount++;
                        j++;
                    }
                }

                if (noAlarmKeys.Count > 0)
                {
                    gridAlarm.Range(j, 1, j + noAlarmKeys.Count - 1, 4).ForeColor = Color.FromArgb(0, 127, 0);
                    foreach (string key in noAlarmKeys)
                    {
                        gridAlarm.Cell(j, 1).Text = key;
                        gridAlarm.Cell(j, 2).Text = alarm.KeyValueA[key].ToString();
                        gridAlarm.Cell(j, 3).Text = alarm.KeyValueB[key].ToString("f2");
                        gridAlarm.Cell(j, 4).Text = "安全";
                        j++;
                    }
                }

                if (newKeys.Count > 0)
				{
					// New items are shown only when the isShowNewItem setting is on and the user
					// answers Yes.
					if( Ins.isShowNewItem && System.Windows.Forms.DialogResult.Yes == 				
							MessageBox.Show("查找到新增项，是否添加？", "ExcelPlus", 
                       		MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				    {
	                    gridAlarm.Range(j, 1, j + newKeys.Count - 1, 4).ForeColor = Color.RoyalBlue;
	                    gridAlarm.Range(j, 1, j + newKeys.Count - 1, 1).FontBold = true;
	                    foreach (string key in newKeys)
	                    {
	                        gridAlarm.Cell(j, 1).Text = key;
	                        // New rows get an actual value but no limit, so a later Save skips
	                        // them until a limit is typed in column 2.
	                        gridAlarm.Cell(j, 3).Text = alarm.KeyValueB[key].ToString("f2");
	                        j++;
	                    }
                	}
				}

                if (safeKeys.Count > 0)
                {
                    foreach (string key in safeKeys)
                    {
                        gridAlarm.Cell(j, 1).Text = key;
                        gridAlarm.Cell(j, 2).Text = alarm.KeyValueA[key].ToString();
                        j++;
                    }
                }

                gridAlarm.AutoRedraw = true;
                gridAlarm.Refresh();

                // The status line shows the current total with two decimals and the count of
                // alarming items, with the prefix set only when the total-control line was
                // crossed.
                if (alarm.isTotalAlarmed)
                    this.label1.Text = "总量已超控制线 当前总量 " + alarm.floatCurrentTotal.ToString("f2") + " 报警项数 " + alarmCount;
                else
                    this.label1.Text = "当前总量 " + alarm.floatCurrentTotal.ToString("f2") + " 报警项数 " + alarmCount;
            }
        }

        #region 菜单项目
        private void 剪切TToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // While a cell is being edited, cut works on the selected part of the cell's text:
            // with "12345", start 1 and length 2, "23" goes to the clipboard and the cell becomes
            // "145". Otherwise the grid's selection is cut.
            if (gridAlarm.IsFocusedCell)
            {
                Clipboard.SetText(gridAlarm.ActiveCell.Text.Substring(gridAlarm.SelectionStart, gridAlarm.SelectionLength));
                gridAlarm.ActiveCell.Text = gridAlarm.ActiveCell.Text.Substring(0, gridAlarm.SelectionStart) + gridAlarm.ActiveCell.Text.Substring(gridAlarm.SelectionStart + gridAlarm.SelectionLength);
            }
            else
                gridAlarm.Selection.CutData();
        }

        private void 复制CToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies only the selected substring while a cell is being edited, otherwise the whole
            // grid selection.
            if (gridAlarm.IsFocusedCell)
                Clipboard.SetText(gridAlarm.ActiveCell.Text.Substring(gridAlarm.SelectionStart, gridAlarm.SelectionLength));
            else
                gridAlarm.Selection.CopyData();
        }

        private void 粘贴VToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Replaces the selected substring with the clipboard text: "12345" with start 1,
            // length 2 and clipboard "x" becomes "1x45". Outside editing, the paste starts at the
            // active cell.
            if (gridAlarm.IsFocusedCell)
                gridAlarm.ActiveCell.Text = gridAlarm.ActiveCell.Text.Substring(0, gridAlarm.SelectionStart) + Clipboard.GetText() + gridAlarm.ActiveCell.Text.Substring(gridAlarm.SelectionStart + gridAlarm.SelectionLength);
            else
                gridAlarm.ActiveCell.PasteData();
        }

        private void 清除内容NToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Bound to the Delete key; clears the text of every selected cell without removing
            // rows.
            gridAlarm.Selection.ClearText();
        }

        private void 插入行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gridAlarm.Selection.InsertRows();
        }

        private void 删除行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            gridAlarm.Selection.DeleteByRow();
        }
        #endregion

        private void comboBoxAuto_Enter(object sender, EventArgs e)
        {
            // Entering an input control checks its radio button, so GetRank reads the value the
            // user is actually editing; the four handlers below do the same for their controls.
            this.radioButton1.Checked = true;
        }

        private void numericUpDownRelDay_Enter(object sender, EventArgs e)
        {
            this.radioButton2.Checked = true;
        }

        private void numericUpDownRelRow_Enter(object sender, EventArgs e)
        {
            this.radioButton3.Checked = true;
        }

        private void dateTimePicker1_Enter(object sender, EventArgs e)
        {
            this.radioButton4.Checked = true;
        }

        private void numericUpDownAbsRow_Enter(object sender, EventArgs e)
        {
            this.radioButton5.Checked = true;
        }
    }
}

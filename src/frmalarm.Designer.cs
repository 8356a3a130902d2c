using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExcelPlus
{
	partial class frmAlarm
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
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAlarm));
			this.groupBox_SelectCol = new System.Windows.Forms.GroupBox();
			this.numericUpDownTotal = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxCompare = new System.Windows.Forms.ComboBox();
			this.label_AlarmMethod = new System.Windows.Forms.Label();
			this.label_ValueField = new System.Windows.Forms.Label();
			this.comboBoxValueId = new System.Windows.Forms.ComboBox();
			this.label_AlarmField = new System.Windows.Forms.Label();
			this.comboBoxNameId = new ExcelPlus.MyComboBox();
			this.button_Save = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.gridAlarm = new GridBase();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.剪切XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.复制CToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.粘贴VToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.清空内容NToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.插入行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.删除行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.radioButton5 = new System.Windows.Forms.RadioButton();
			this.numericUpDownRelRow = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownAbsRow = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.numericUpDownRelDay = new System.Windows.Forms.NumericUpDown();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.comboBoxAuto = new System.Windows.Forms.ComboBox();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.groupBox_AlarmsList = new System.Windows.Forms.GroupBox();
			this.label_Alarm = new System.Windows.Forms.Label();
			this.label_Safe = new System.Windows.Forms.Label();
			this.cmb_unalarm = new System.Windows.Forms.ComboBox();
			this.cmb_alarm = new ExcelPlus.MyComboBox();
			this.groupBox_Action = new System.Windows.Forms.GroupBox();
			this.button_View = new System.Windows.Forms.Button();
			this.button_New = new System.Windows.Forms.Button();
			this.button_Delete = new System.Windows.Forms.Button();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.label1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.groupBox_SelectCol.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTotal)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelRow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownAbsRow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelDay)).BeginInit();
			this.groupBox_AlarmsList.SuspendLayout();
			this.groupBox_Action.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox_SelectCol
			// 
			this.groupBox_SelectCol.Controls.Add(this.numericUpDownTotal);
			this.groupBox_SelectCol.Controls.Add(this.label2);
			this.groupBox_SelectCol.Controls.Add(this.comboBoxCompare);
			this.groupBox_SelectCol.Controls.Add(this.label_AlarmMethod);
			this.groupBox_SelectCol.Controls.Add(this.label_ValueField);
			this.groupBox_SelectCol.Controls.Add(this.comboBoxValueId);
			this.groupBox_SelectCol.Controls.Add(this.label_AlarmField);
			this.groupBox_SelectCol.Controls.Add(this.comboBoxNameId);
			this.groupBox_SelectCol.Location = new System.Drawing.Point(9, 12);
			this.groupBox_SelectCol.Name = "groupBox_SelectCol";
			this.groupBox_SelectCol.Size = new System.Drawing.Size(216, 118);
			this.groupBox_SelectCol.TabIndex = 2;
			this.groupBox_SelectCol.TabStop = false;
			this.groupBox_SelectCol.Text = "表头";
			// 
			// numericUpDownTotal
			// 
			this.numericUpDownTotal.Location = new System.Drawing.Point(95, 85);
			this.numericUpDownTotal.Maximum = new decimal(new int[] {
																		1000000000,
																		0,
																		0,
																		0});
			this.numericUpDownTotal.Minimum = new decimal(new int[] {
																		1000000000,
																		0,
																		0,
																		-2147483648});
			this.numericUpDownTotal.Name = "numericUpDownTotal";
			this.numericUpDownTotal.Size = new System.Drawing.Size(115, 21);
			this.numericUpDownTotal.TabIndex = 13;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(24, 87);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 12;
			this.label2.Text = "总量控制线";
			// 
			// comboBoxCompare
			// 
			this.comboBoxCompare.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCompare.Enabled = false;
			this.comboBoxCompare.FormattingEnabled = true;
			this.comboBoxCompare.Items.AddRange(new object[] {
																">=",
																"<="});
			this.comboBoxCompare.Location = new System.Drawing.Point(95, 62);
			this.comboBoxCompare.Name = "comboBoxCompare";
			this.comboBoxCompare.Size = new System.Drawing.Size(115, 20);
			this.comboBoxCompare.TabIndex = 7;
			// 
			// label_AlarmMethod
			// 
			this.label_AlarmMethod.AutoSize = true;
			this.label_AlarmMethod.Location = new System.Drawing.Point(24, 65);
			this.label_AlarmMethod.Name = "label_AlarmMethod";
			this.label_AlarmMethod.Size = new System.Drawing.Size(53, 12);
			this.label_AlarmMethod.TabIndex = 6;
			this.label_AlarmMethod.Text = "判定方法";
			// 
			// label_ValueField
			// 
			this.label_ValueField.AutoSize = true;
			this.label_ValueField.Location = new System.Drawing.Point(24, 42);
			this.label_ValueField.Name = "label_ValueField";
			this.label_ValueField.Size = new System.Drawing.Size(53, 12);
			this.label_ValueField.TabIndex = 5;
			this.label_ValueField.Text = "数值表头";
			// 
			// comboBoxValueId
			// 
			this.comboBoxValueId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxValueId.Enabled = false;
			this.comboBoxValueId.FormattingEnabled = true;
			this.comboBoxValueId.Location = new System.Drawing.Point(95, 39);
			this.comboBoxValueId.MaxDropDownItems = 50;
			this.comboBoxValueId.Name = "comboBoxValueId";
			this.comboBoxValueId.Size = new System.Drawing.Size(115, 20);
			this.comboBoxValueId.TabIndex = 4;
			// 
			// label_AlarmField
			// 
			this.label_AlarmField.AutoSize = true;
			this.label_AlarmField.Location = new System.Drawing.Point(24, 19);
			this.label_AlarmField.Name = "label_AlarmField";
			this.label_AlarmField.Size = new System.Drawing.Size(53, 12);
			this.label_AlarmField.TabIndex = 3;
			this.label_AlarmField.Text = "预算表头";
			// 
			// comboBoxNameId
			// 
			this.comboBoxNameId.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxNameId.Enabled = false;
			this.comboBoxNameId.FormattingEnabled = true;
			this.comboBoxNameId.Location = new System.Drawing.Point(95, 16);
			this.comboBoxNameId.MaxDropDownItems = 50;
			this.comboBoxNameId.Name = "comboBoxNameId";
			this.comboBoxNameId.Size = new System.Drawing.Size(115, 20);
			this.comboBoxNameId.TabIndex = 0;
			// 
			// button_Save
			// 
			this.button_Save.Enabled = false;
			this.button_Save.Location = new System.Drawing.Point(135, 20);
			this.button_Save.Name = "button_Save";
			this.button_Save.Size = new System.Drawing.Size(75, 23);
			this.button_Save.TabIndex = 2;
			this.button_Save.Text = "保存";
			this.button_Save.UseVisualStyleBackColor = true;
			this.button_Save.Click += new System.EventHandler(this.btn_save_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.gridAlarm);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox_AlarmsList);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox_Action);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox_SelectCol);
			this.splitContainer1.Size = new System.Drawing.Size(802, 496);
			this.splitContainer1.SplitterDistance = 566;
			this.splitContainer1.TabIndex = 3;
			// 
			// gridAlarm
			// 
			this.gridAlarm.BoldFixedCell = false;
			this.gridAlarm.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("gridAlarm.CheckedImage")));
			this.gridAlarm.ContextMenuStrip = this.contextMenuStrip1;
			this.gridAlarm.DefaultFont = new System.Drawing.Font("宋体", 9F);
			this.gridAlarm.DefaultRowHeight = ((short)(17));
			this.gridAlarm.DisableRButtonSelect = false;
			this.gridAlarm.DisplayRowNumber = true;
			this.gridAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridAlarm.EnableLastCol = false;
			this.gridAlarm.ExtendLastCol = true;
			this.gridAlarm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.gridAlarm.GridColor = System.Drawing.SystemColors.Control;
			this.gridAlarm.IsFocusedCell = false;
			this.gridAlarm.Location = new System.Drawing.Point(0, 0);
			this.gridAlarm.Name = "gridAlarm";
			this.gridAlarm.Rows = 55;
			this.gridAlarm.Size = new System.Drawing.Size(566, 496);
			this.gridAlarm.TabIndex = 0;
			this.gridAlarm.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("gridAlarm.UncheckedImage")));
			this.gridAlarm.KeyPress += new FlexCell.Grid.KeyPressEventHandler(this.gridAlarm_KeyPress);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																							this.剪切XToolStripMenuItem,
																							this.复制CToolStripMenuItem1,
																							this.粘贴VToolStripMenuItem,
																							this.toolStripMenuItem2,
																							this.清空内容NToolStripMenuItem,
																							this.toolStripMenuItem1,
																							this.插入行ToolStripMenuItem,
																							this.删除行ToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(178, 148);
			this.contextMenuStrip1.Text = "复制(&C)";
			// 
			// 剪切XToolStripMenuItem
			// 
			this.剪切XToolStripMenuItem.Name = "剪切XToolStripMenuItem";
			this.剪切XToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
			this.剪切XToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.剪切XToolStripMenuItem.Text = "剪切(&T)";
			this.剪切XToolStripMenuItem.Click += new System.EventHandler(this.剪切TToolStripMenuItem_Click);
			// 
			// 复制CToolStripMenuItem1
			// 
			this.复制CToolStripMenuItem1.Name = "复制CToolStripMenuItem1";
			this.复制CToolStripMenuItem1.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.复制CToolStripMenuItem1.Size = new System.Drawing.Size(177, 22);
			this.复制CToolStripMenuItem1.Text = "复制(&C)";
			this.复制CToolStripMenuItem1.Click += new System.EventHandler(this.复制CToolStripMenuItem_Click);
			// 
			// 粘贴VToolStripMenuItem
			// 
			this.粘贴VToolStripMenuItem.Name = "粘贴VToolStripMenuItem";
			this.粘贴VToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
			this.粘贴VToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.粘贴VToolStripMenuItem.Text = "粘贴(&P)";
			this.粘贴VToolStripMenuItem.Click += new System.EventHandler(this.粘贴VToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(174, 6);
			// 
			// 清空内容NToolStripMenuItem
			// 
			this.清空内容NToolStripMenuItem.Name = "清空内容NToolStripMenuItem";
			this.清空内容NToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
			this.清空内容NToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
			this.清空内容NToolStripMenuItem.Text = "清除内容(&N)";
			this.清空内容NToolStripMenuItem.Click += new System.EventHandler(this.清除内容NToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(174, 6);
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
			this.删除行ToolStripMenuItem.Click += new System.EventHandler(this.删除行ToolStripMenuItem_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.dateTimePicker1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.radioButton4);
			this.groupBox1.Controls.Add(this.radioButton5);
			this.groupBox1.Controls.Add(this.numericUpDownRelRow);
			this.groupBox1.Controls.Add(this.numericUpDownAbsRow);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.numericUpDownRelDay);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.comboBoxAuto);
			this.groupBox1.Controls.Add(this.radioButton3);
			this.groupBox1.Location = new System.Drawing.Point(9, 136);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(216, 150);
			this.groupBox1.TabIndex = 37;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "起始位置";
			// 
			// label4
			// 
			this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label4.Location = new System.Drawing.Point(30, 94);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(180, 2);
			this.label4.TabIndex = 40;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePicker1.Location = new System.Drawing.Point(95, 99);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(115, 21);
			this.dateTimePicker1.TabIndex = 25;
			this.dateTimePicker1.Enter += new System.EventHandler(this.dateTimePicker1_Enter);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(155, 73);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(41, 12);
			this.label3.TabIndex = 39;
			this.label3.Text = "行之前";
			// 
			// radioButton4
			// 
			this.radioButton4.AutoSize = true;
			this.radioButton4.Location = new System.Drawing.Point(29, 101);
			this.radioButton4.Name = "radioButton4";
			this.radioButton4.Size = new System.Drawing.Size(47, 16);
			this.radioButton4.TabIndex = 23;
			this.radioButton4.TabStop = true;
			this.radioButton4.Text = "日期";
			this.radioButton4.UseVisualStyleBackColor = true;
			// 
			// radioButton5
			// 
			this.radioButton5.AutoSize = true;
			this.radioButton5.Location = new System.Drawing.Point(29, 123);
			this.radioButton5.Name = "radioButton5";
			this.radioButton5.Size = new System.Drawing.Size(35, 16);
			this.radioButton5.TabIndex = 24;
			this.radioButton5.TabStop = true;
			this.radioButton5.Text = "行";
			this.radioButton5.UseVisualStyleBackColor = true;
			// 
			// numericUpDownRelRow
			// 
			this.numericUpDownRelRow.Location = new System.Drawing.Point(95, 69);
			this.numericUpDownRelRow.Maximum = new decimal(new int[] {
																		10000,
																		0,
																		0,
																		0});
			this.numericUpDownRelRow.Name = "numericUpDownRelRow";
			this.numericUpDownRelRow.Size = new System.Drawing.Size(50, 21);
			this.numericUpDownRelRow.TabIndex = 38;
			this.numericUpDownRelRow.Enter += new System.EventHandler(this.numericUpDownRelRow_Enter);
			// 
			// numericUpDownAbsRow
			// 
			this.numericUpDownAbsRow.Location = new System.Drawing.Point(95, 123);
			this.numericUpDownAbsRow.Maximum = new decimal(new int[] {
																		10000,
																		0,
																		0,
																		0});
			this.numericUpDownAbsRow.Name = "numericUpDownAbsRow";
			this.numericUpDownAbsRow.Size = new System.Drawing.Size(115, 21);
			this.numericUpDownAbsRow.TabIndex = 26;
			this.numericUpDownAbsRow.Enter += new System.EventHandler(this.numericUpDownAbsRow_Enter);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(155, 49);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 12);
			this.label5.TabIndex = 37;
			this.label5.Text = "天之前";
			// 
			// numericUpDownRelDay
			// 
			this.numericUpDownRelDay.Location = new System.Drawing.Point(95, 45);
			this.numericUpDownRelDay.Maximum = new decimal(new int[] {
																		10000,
																		0,
																		0,
																		0});
			this.numericUpDownRelDay.Name = "numericUpDownRelDay";
			this.numericUpDownRelDay.Size = new System.Drawing.Size(50, 21);
			this.numericUpDownRelDay.TabIndex = 36;
			this.numericUpDownRelDay.Enter += new System.EventHandler(this.numericUpDownRelDay_Enter);
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Location = new System.Drawing.Point(29, 25);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(47, 16);
			this.radioButton1.TabIndex = 30;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "自动";
			this.radioButton1.UseVisualStyleBackColor = true;
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(29, 47);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(47, 16);
			this.radioButton2.TabIndex = 31;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "天数";
			this.radioButton2.UseVisualStyleBackColor = true;
			// 
			// comboBoxAuto
			// 
			this.comboBoxAuto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAuto.FormattingEnabled = true;
			this.comboBoxAuto.Items.AddRange(new object[] {
															"去年",
															"今年",
															"上季度",
															"本季度",
															"上月",
															"本月",
															"上周",
															"本周",
															"昨天",
															"今天"});
			this.comboBoxAuto.Location = new System.Drawing.Point(95, 22);
			this.comboBoxAuto.Name = "comboBoxAuto";
			this.comboBoxAuto.Size = new System.Drawing.Size(115, 20);
			this.comboBoxAuto.TabIndex = 35;
			this.comboBoxAuto.Enter += new System.EventHandler(this.comboBoxAuto_Enter);
			// 
			// radioButton3
			// 
			this.radioButton3.AutoSize = true;
			this.radioButton3.Location = new System.Drawing.Point(29, 69);
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.Size = new System.Drawing.Size(47, 16);
			this.radioButton3.TabIndex = 32;
			this.radioButton3.TabStop = true;
			this.radioButton3.Text = "行数";
			this.radioButton3.UseVisualStyleBackColor = true;
			// 
			// groupBox_AlarmsList
			// 
			this.groupBox_AlarmsList.Controls.Add(this.label_Alarm);
			this.groupBox_AlarmsList.Controls.Add(this.label_Safe);
			this.groupBox_AlarmsList.Controls.Add(this.cmb_unalarm);
			this.groupBox_AlarmsList.Controls.Add(this.cmb_alarm);
			this.groupBox_AlarmsList.Location = new System.Drawing.Point(9, 378);
			this.groupBox_AlarmsList.Name = "groupBox_AlarmsList";
			this.groupBox_AlarmsList.Size = new System.Drawing.Size(216, 85);
			this.groupBox_AlarmsList.TabIndex = 6;
			this.groupBox_AlarmsList.TabStop = false;
			this.groupBox_AlarmsList.Text = "预算列表";
			// 
			// label_Alarm
			// 
			this.label_Alarm.AutoSize = true;
			this.label_Alarm.Location = new System.Drawing.Point(36, 49);
			this.label_Alarm.Name = "label_Alarm";
			this.label_Alarm.Size = new System.Drawing.Size(29, 12);
			this.label_Alarm.TabIndex = 3;
			this.label_Alarm.Text = "报警";
			// 
			// label_Safe
			// 
			this.label_Safe.AutoSize = true;
			this.label_Safe.Location = new System.Drawing.Point(36, 23);
			this.label_Safe.Name = "label_Safe";
			this.label_Safe.Size = new System.Drawing.Size(29, 12);
			this.label_Safe.TabIndex = 2;
			this.label_Safe.Text = "安全";
			// 
			// cmb_unalarm
			// 
			this.cmb_unalarm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_unalarm.Enabled = false;
			this.cmb_unalarm.FormattingEnabled = true;
			this.cmb_unalarm.Location = new System.Drawing.Point(85, 20);
			this.cmb_unalarm.Name = "cmb_unalarm";
			this.cmb_unalarm.Size = new System.Drawing.Size(125, 20);
			this.cmb_unalarm.TabIndex = 1;
			this.cmb_unalarm.SelectedIndexChanged += new System.EventHandler(this.cmb_unalarm_SelectedIndexChanged);
			// 
			// cmb_alarm
			// 
			this.cmb_alarm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_alarm.Enabled = false;
			this.cmb_alarm.FormattingEnabled = true;
			this.cmb_alarm.Location = new System.Drawing.Point(85, 46);
			this.cmb_alarm.Name = "cmb_alarm";
			this.cmb_alarm.Size = new System.Drawing.Size(125, 20);
			this.cmb_alarm.TabIndex = 0;
			this.cmb_alarm.SelectedIndexChanged += new System.EventHandler(this.cmb_alerted_SelectedIndexChanged);
			// 
			// groupBox_Action
			// 
			this.groupBox_Action.Controls.Add(this.button_View);
			this.groupBox_Action.Controls.Add(this.button_New);
			this.groupBox_Action.Controls.Add(this.button_Delete);
			this.groupBox_Action.Controls.Add(this.button_Save);
			this.groupBox_Action.Location = new System.Drawing.Point(9, 292);
			this.groupBox_Action.Name = "groupBox_Action";
			this.groupBox_Action.Size = new System.Drawing.Size(216, 80);
			this.groupBox_Action.TabIndex = 4;
			this.groupBox_Action.TabStop = false;
			this.groupBox_Action.Text = "操作";
			// 
			// button_View
			// 
			this.button_View.Enabled = false;
			this.button_View.Location = new System.Drawing.Point(135, 49);
			this.button_View.Name = "button_View";
			this.button_View.Size = new System.Drawing.Size(75, 23);
			this.button_View.TabIndex = 5;
			this.button_View.Text = "查看";
			this.button_View.UseVisualStyleBackColor = true;
			this.button_View.Click += new System.EventHandler(this.button_View_Click);
			// 
			// button_New
			// 
			this.button_New.Enabled = false;
			this.button_New.Location = new System.Drawing.Point(38, 20);
			this.button_New.Name = "button_New";
			this.button_New.Size = new System.Drawing.Size(75, 23);
			this.button_New.TabIndex = 4;
			this.button_New.Text = "新建";
			this.button_New.UseVisualStyleBackColor = true;
			this.button_New.Click += new System.EventHandler(this.btn_new_Click);
			// 
			// button_Delete
			// 
			this.button_Delete.Enabled = false;
			this.button_Delete.Location = new System.Drawing.Point(38, 49);
			this.button_Delete.Name = "button_Delete";
			this.button_Delete.Size = new System.Drawing.Size(75, 23);
			this.button_Delete.TabIndex = 3;
			this.button_Delete.Text = "删除";
			this.button_Delete.UseVisualStyleBackColor = true;
			this.button_Delete.Click += new System.EventHandler(this.btn_delete_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																						this.label1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 502);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(802, 22);
			this.statusStrip1.TabIndex = 4;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// label1
			// 
			this.label1.ActiveLinkColor = System.Drawing.Color.RosyBrown;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 17);
			this.label1.Text = "就绪";
			// 
			// frmAlarm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(802, 524);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.splitContainer1);
			this.Name = "frmAlarm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "预算管理";
			this.Load += new System.EventHandler(this.frmAlarmLoad);
			this.SizeChanged += new System.EventHandler(this.frmAlarmSizeChanged);
			this.groupBox_SelectCol.ResumeLayout(false);
			this.groupBox_SelectCol.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTotal)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelRow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownAbsRow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelDay)).EndInit();
			this.groupBox_AlarmsList.ResumeLayout(false);
			this.groupBox_AlarmsList.PerformLayout();
			this.groupBox_Action.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private GridBase gridAlarm;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.GroupBox groupBox_Action;
		private System.Windows.Forms.Button button_Save;
		private System.Windows.Forms.Button button_View;
		private System.Windows.Forms.Button button_Delete;
		private System.Windows.Forms.Button button_New;
		private System.Windows.Forms.Label label_Safe;
		private System.Windows.Forms.Label label_Alarm;
		private ExcelPlus.MyComboBox cmb_alarm;
		private System.Windows.Forms.GroupBox groupBox_SelectCol;
		private ExcelPlus.MyComboBox comboBoxNameId;
		private System.Windows.Forms.Label label_AlarmField;
		private System.Windows.Forms.Label label_ValueField;
		private System.Windows.Forms.ComboBox comboBoxValueId;
		private System.Windows.Forms.ComboBox comboBoxCompare;
		private System.Windows.Forms.Label label_AlarmMethod;
		private System.Windows.Forms.ComboBox cmb_unalarm;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel label1;
		private System.Windows.Forms.GroupBox groupBox_AlarmsList;
		protected internal System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		protected internal System.Windows.Forms.ToolStripMenuItem 复制CToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem 清空内容NToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 插入行ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 删除行ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 剪切XToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 粘贴VToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDownTotal;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioButton4;
		private System.Windows.Forms.RadioButton radioButton5;
		private System.Windows.Forms.NumericUpDown numericUpDownRelRow;
		private System.Windows.Forms.NumericUpDown numericUpDownAbsRow;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown numericUpDownRelDay;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.ComboBox comboBoxAuto;
		private System.Windows.Forms.RadioButton radioButton3;
	}
}

/*
 * Lists backed-up spreadsheet files stored as rows of a SQLite table named backup, shows any of
 * them read-only, and writes one back to disk. The Load handler opens one connection and one
 * command, and every later query reuses them. LoadFiles fills the list grid. A click on a row
 * fetches that row's blob and decodes it with ReadXss2 into a new frmPreview MDI child.
 * btn_save_Click records the row's id and name, then SaveFile shows the dialog and StartSaveFile
 * writes the blob out, while MDI activation and SelectRow keep the list selection in step with the
 * active preview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ExcelPlus
{
    public class frmDataRecovery : Form
    {
        public frmDataRecovery()
        {
            InitializeComponent();

            // Path of the backup database; frmDataRecovery_Load checks that it exists before
            // opening it as a SQLite file.
            datasource = Ins.stringBackupFolder + "\\ExcelPlus_Backup.mdb";
        }

        private string datasource;
        private FileStream stream;
        private byte[] fileCache;
        /// <summary>
        /// Opened in frmDataRecovery_Load and closed in frmDataRecovery_FormClosing; cmd is bound
        /// to it and shared by every query in the form.
        /// </summary>
        private System.Data.SQLite.SQLiteConnection conn;
        private System.Data.SQLite.SQLiteCommand cmd;
        /// <summary>
        /// Reassigned for each query; each query closes it before cmd runs its next ExecuteReader.
        /// </summary>
        private System.Data.SQLite.SQLiteDataReader reader;
        /// <summary>
        /// Holds the selected row's file name, then the full target path from the save dialog;
        /// GetFileName, GetDirectory and the string overload of GetFileExtendName all read this
        /// field.
        /// </summary>
        private string stringFullFileName;
        /// <summary>
        /// Row id of the entry to save, set by btn_save_Click and read by StartSaveFile.
        /// </summary>
        private int id = 0;

        private System.ComponentModel.IContainer components = null;
        private GridBase grid1;
        private System.Windows.Forms.Button btn_close;
        private System.Windows.Forms.Button btn_save;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_all;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btn_query;
        protected internal System.Windows.Forms.SaveFileDialog saveFileDialog1;

        /// <summary>
        /// Scans data rows 1 through Rows-2, skipping header row 0 and the trailing blank row that
        /// LoadFiles adds, and compares column 1 parsed as an int; the first match has columns
        /// 1..Cols-1 selected, and no match changes nothing.
        /// </summary>
        public void SelectRow(int id)
        {
            for (int i = 1; i + 1 < grid1.Rows; i++)
            {
                if (int.Parse(grid1.Cell(i, 1).Text) == id)
                {
                    grid1.Range(i, 1, i, grid1.Cols - 1).SelectCells();
                    return;
                }
            }
        }

        /// <summary>
        /// Header labels for columns 1 to 4, in the same order as the id, wjm, xgsj, wjdx columns
        /// that LoadFiles writes.
        /// </summary>
        private void grid1_Load(object sender, EventArgs e)
        {
            grid1.Cell(0, 1).Text = "编号";
            grid1.Cell(0, 2).Text = "文件名";
            grid1.Cell(0, 3).Text = "修改时间";
            grid1.Cell(0, 4).Text = "文件大小";

            grid1.Column(2).Width = 220;
            grid1.Column(3).Width = 120;

            grid1.Locked = true;
        }

        private void LoadFiles(string filename)
        {
            // Every open preview is closed before the list is rebuilt, so no preview stays open
            // after a reload.
            foreach (Form childForm in this.MdiChildren)
            {
                childForm.Close();
            }

            int count = 0, row = 0;
            // Redraw stays off while rows are filled and is switched back on, with a refresh, at
            // the end.
            grid1.AutoRedraw = false;

            // Shrinks the grid to the header row only, clearing the old list.
            grid1.Rows = 1;
            // Null or empty lists every backup; btn_all_Click passes null and btn_query_Click
            // passes the text box contents.
            if (String.IsNullOrEmpty(filename))
            {
                cmd.CommandText = "SELECT COUNT(*) FROM backup ";
                reader = cmd.ExecuteReader();
                reader.Read();
                count = Convert.ToInt32(reader.GetValue(0));
                // Count plus 2 leaves room for header row 0 and one trailing blank row, e.g. 5
                // matches give 7 rows with data in rows 1 to 5.
                grid1.Rows = count + 2;
                reader.Close();

                cmd.CommandText = "SELECT id,wjm,xgsj,wjdx FROM backup ORDER BY xgsj DESC";
            }
                else
            {
                cmd.CommandText = "SELECT COUNT(*) FROM backup WHERE wjm LIKE @filename";
                // Parameters are cleared first because cmd is shared and an earlier query may have
                // left its own parameter, such as @id.
                cmd.Parameters.Clear();
                // The term is wrapped in % on both sides, so any wjm containing it matches.
                cmd.Parameters.AddWithValue("@filename", "%" + filename + "%");
                reader = cmd.ExecuteReader();
                reader.Read();
                count = Convert.ToInt32(reader.GetValue(0));
                grid1.Rows = count + 2;
                reader.Close();

                // The row query uses the same filter as the count, so the rows read fit the grid
                // sized above; its parameter is added again after clearing.
                cmd.CommandText = "SELECT id,wjm,xgsj,wjdx FROM backup WHERE wjm LIKE @filename ORDER BY xgsj DESC";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@filename", "%" + filename + "%");
            }
            reader = cmd.ExecuteReader();

            row = 1;
            while (reader.Read())
            {
                grid1.Cell(row, 1).Text = reader.GetValue(0).ToString();
                grid1.Cell(row, 2).Text = reader.GetValue(1).ToString();
                // xgsj is read as an OLE Automation date number through its string form; the whole
                // part is the day and the fraction the time of day, e.g. .5 is noon.
                DateTime dt = DateTime.FromOADate(Double.Parse(reader.GetValue(2).ToString()));
                grid1.Cell(row, 3).Text = dt.ToShortDateString()+ " " + dt.ToLongTimeString();
                // wjdx goes through Convert.ToInt32, which throws for a value outside the Int32
                // range.
                int filesize = Convert.ToInt32(reader.GetValue(3).ToString());
                grid1.Cell(row, 4).Text = FileSize(filesize);
                row++;
            }
            reader.Close();

            grid1.AutoRedraw = true;
            grid1.Refresh();
        }

        /// <summary>
        /// Picks the largest unit the size reaches, divides by it and prints two decimals, e.g.
        /// 1536 gives 1.50KB and 3145728 gives 3.00MB; under 1024 the plain count is printed, as in
        /// 512Byte. Zero and negative sizes take a Byte branch too, so 0 gives 0Byte.
        /// </summary>
        public static String FileSize(int size)
        {
            const int f = 1024;
            string strFileSize = "";
            if (size != 0)
            {
                if (size >= f * f * f)
                {
                    double dSize = Math.Round(size / (f * f * f * 1.0), 2);
                    strFileSize = dSize.ToString("f2") + "GB";
                }
                else if (size >= f * f)
                {
                    double dSize = Math.Round(size / (f * f * 1.0), 2);
                    strFileSize = dSize.ToString("f2") + "MB";
                }
                else if (size >= f)
                {
                    double dSize = Math.Round(size / (f * 1.0), 2);
                    strFileSize = dSize.ToString("f2") + "KB";
                }
                else
                {
                    strFileSize = size.ToString() + "Byte";
                }
            }
            else
            {
                strFileSize = size.ToString() + "Byte";
            }

            return strFileSize;
        }

        private void frmDataRecovery_Load(object sender, EventArgs e)
        {
            // Checked before the connection opens, which would create an empty database. Closing
            // here, not in the constructor, leaves the caller's Show() on a live form.
            if (!File.Exists(datasource))
            {
                MessageBox.Show(Ins.stringBackupFolder + " 备份文件不存在，无法执行数据恢复任务！", "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Question);
                this.Close();
                return;
            }
            // The connection string sets only DataSource; the one command created after Open
            // serves every query until the form closes.
            conn = new System.Data.SQLite.SQLiteConnection();
            System.Data.SQLite.SQLiteConnectionStringBuilder builder = new System.Data.SQLite.SQLiteConnectionStringBuilder();
            builder.DataSource = datasource;
            conn.ConnectionString = builder.ToString();
            conn.Open();
            cmd = new System.Data.SQLite.SQLiteCommand(conn);
        }

        private void btn_query_Click(object sender, EventArgs e)
        {
            LoadFiles(textBox1.Text);
        }

        private void btn_all_Click(object sender, EventArgs e)
        {
            LoadFiles(null);
        }

        /// <summary>
        /// Decodes one backup stream into sheets, each added as a locked tab on fp.flatTabControl1.
        /// It returns false for a rejected version, a wrong password or a failure while writing
        /// cells. Sections are read strictly in sequence and the counts read in each sheet header
        /// decide how many records follow, so every field must keep its size and position.
        /// </summary>
        protected internal bool ReadXss2(Stream fileStream, frmPreview fp)
        {
            #region static void ReadXss2(Stream fileStream, frmPreview fp)

            BinaryReader binaryReader;
            binaryReader = new BinaryReader(fileStream);

            // Stored in Ins.fileVersion before the checks, so a rejected file still leaves its
            // version there. Only 312 and below, or exactly 327, pass: 315 fails the second test
            // and 323 the first.
            int fileVersion = binaryReader.ReadInt32();
            Ins.fileVersion = fileVersion;
            if (fileVersion < 327 && fileVersion > 319)
            {
                return false;
            }

            if (fileVersion < 320 && fileVersion > 312)
            {
                return false;
            }

            if (fileVersion > 327)
            {
                return false;
            }

            // Skips 49 bytes, putting the sheet count at offset 53 and the password hash right
            // after it.
            binaryReader.BaseStream.Seek(49, SeekOrigin.Current);

            int sheetCount = binaryReader.ReadByte();

            //文件密码
            int filePasswordHash = binaryReader.ReadInt32();
            // A nonzero hash marks a protected file; the GetHashCode of the typed text must equal
            // it, otherwise the reader is closed and false returned.
            if (filePasswordHash != 0)
            {
                int result = Microsoft.VisualBasic.Interaction.InputBox("请键入打开此文件的密码", "密码保护", "请在此键入密码", SystemInformation.VirtualScreen.Width / 2 - 229, SystemInformation.VirtualScreen.Height / 2 - 102).GetHashCode();
                if (filePasswordHash != result)
                {
                    binaryReader.Close();
                    return false;
                }
            }

            // Absolute jump: the first sheet block always starts at offset 128, whatever lies
            // between the hash and that point.
            binaryReader.BaseStream.Seek(128, SeekOrigin.Begin);

            DateTime dt;
            int rows, cols;
            object[,] tempTable = null;

            for (int si = 0; si < sheetCount; si++)
            {
                binaryReader.BaseStream.Seek(49, SeekOrigin.Current);

                rows = binaryReader.ReadInt32();
                cols = binaryReader.ReadInt32();

                // The grid gets at least 36 rows and 18 columns; above those it gets one extra,
                // e.g. 40 stored rows give 41 and 10 give 36.
                Ins.tempGridInfo.Rows = rows > 36 ? rows + 1 : 36;
                Ins.tempGridInfo.Cols = cols > 18 ? cols + 1 : 18;

                binaryReader.ReadInt32();

                //列信息
                int colInfoCount = binaryReader.ReadInt32();

                // These counts are kept until the matching sections, which come after the cell
                // data.
                byte treeViewCount = binaryReader.ReadByte();

                //公式
                ushort formulaCount = binaryReader.ReadUInt16();

                //保留
                binaryReader.ReadUInt16();

                //条件趋势图
                byte monitorCount = binaryReader.ReadByte();

                //条件汇总
                byte subTalCount = binaryReader.ReadByte();

                binaryReader.BaseStream.Seek(56L, SeekOrigin.Current);

                // The title length is one byte. ReadChars counts characters decoded with the
                // reader's encoding, UTF-8 for this constructor, not bytes; the same holds for
                // every length-prefixed text below.
                Ins.tempGridInfo.title = new string(binaryReader.ReadChars(binaryReader.ReadByte()));

                int libsCount = binaryReader.ReadInt32();
                Ins.tempGridInfo.intLibs = new List<int>();
                for (int i = 0; i < libsCount; i++)
                {
                    Ins.tempGridInfo.intLibs.Add(binaryReader.ReadInt32());
                }

                int colWidthsCount = binaryReader.ReadInt32();
                // Both arrays are sized count+1 and filled from index 1 so the index equals the
                // grid column; index 0 stays unused and the styling loop runs up to
                // colWidths.Length.
                Ins.tempGridInfo.colAligments = new byte[colWidthsCount + 1];
                Ins.tempGridInfo.colWidths = new short[colWidthsCount + 1];

                for (int i = 1; i <= colWidthsCount; i++)
                {
                    Ins.tempGridInfo.colAligments[i] = binaryReader.ReadByte();
                    Ins.tempGridInfo.colWidths[i] = binaryReader.ReadInt16();
                }

                //建立Sheet(Grid)
                MyGrid grid = new MyGrid(null);

                //读取工作表列信息
                for (int i = 0; i < colInfoCount; i++)
                {
                    //列信息
                    Col col = new Col();
                    // Each column record has a fixed layout, with 8 and then 7 bytes skipped
                    // between fields.
                    col.Id = binaryReader.ReadInt32();
                    col.Num = binaryReader.ReadInt32();
                    col.DataType = (DataTypeEnum)binaryReader.ReadByte();
                    col.enumHeader = (DefinedHeaderEnum)binaryReader.ReadByte();

                    binaryReader.BaseStream.Seek(8L, SeekOrigin.Current);

                    col.DecimalDigits = binaryReader.ReadByte();
                    col.enumExSign = (ExSignEnum)binaryReader.ReadByte();
                    col.TreeId = binaryReader.ReadByte();
                    col.TreeLevel = binaryReader.ReadByte();
                    col.FormulaId = binaryReader.ReadUInt16();
                    col.VoiceId = binaryReader.ReadSByte();

                    binaryReader.BaseStream.Seek(7L, SeekOrigin.Current);

                    grid.cols.Add(col);
                }

                grid.AutoRedraw = false;

                grid.Dock = DockStyle.Fill;

                // The tab gets the sheet title and owns the grid before the grid is sized and the
                // tab added to the preview.
                TabPageGrid tab = new TabPageGrid(fp.flatTabControl1, Ins.tempGridInfo.title);
                tab.Grid = grid;
                grid.Parent = tab;

                //设置Grid
                grid.Rows = Ins.tempGridInfo.Rows;
                grid.Cols = Ins.tempGridInfo.Cols;

                fp.flatTabControl1.AddTabPage(tab);

                //读取工作表格内数据
                tempTable = new object[rows, cols];

                for (int j = 1; j < cols; j++)
                {
                    for (int i = 0; i < rows; i++)
                    {
                        object itemValue = null;
                        //数据类型
                        switch ((DataTypeEnum)binaryReader.ReadByte())
                        {
                            case DataTypeEnum.None:
                                // Inside a switch, continue moves to the next row of the for loop,
                                // so None, Double and unknown codes read nothing more and leave
                                // the cell null.
                                continue;
                            case DataTypeEnum.Double:
                                continue;
                            case DataTypeEnum.字符串:
                                itemValue = new string(binaryReader.ReadChars(binaryReader.ReadUInt16()));
                                break;
                            case DataTypeEnum.日期:
                                itemValue = DateTime.FromOADate(binaryReader.ReadDouble()).ToShortDateString();
                                break;
                            case DataTypeEnum.时间:
                                dt = DateTime.FromOADate(binaryReader.ReadDouble());
                                itemValue = dt.ToLongTimeString();
                                break;
                            case DataTypeEnum.日期和时间:
                                dt = DateTime.FromOADate(binaryReader.ReadDouble());
                                itemValue = dt.ToShortDateString() + ' ' + dt.ToLongTimeString();
                                break;
                            case DataTypeEnum.数值:
                                itemValue = binaryReader.ReadDouble();
                                break;
                            default:
                                continue;
                        }

                        tempTable[i, j] = itemValue;
                    }
                }

                //读取信息树数据
                if (treeViewCount > 0)
                {
                    grid.treeViews = new MyTreeViews();
                    // ReadTrees has to consume exactly the tree records, because the formula
                    // records are read straight after.
                    WriteReadTrees.ReadTrees(grid.treeViews, binaryReader, treeViewCount);
                }

                //读取公式数据
                for (int i = 0; i < formulaCount; i++)
                {
                    Formula formula = new Formula();
                    
                    // Formula record: 12 skipped bytes, a type byte, a UInt16 id, 15 skipped
                    // bytes, then UInt16-prefixed text.
                    binaryReader.BaseStream.Seek(12, SeekOrigin.Current);

                    formula.Type = (FormulaTypeEnum)binaryReader.ReadByte();
                    formula.Id = binaryReader.ReadUInt16();
                    
                    binaryReader.BaseStream.Seek(15, SeekOrigin.Current);

                    formula.Text = new string(binaryReader.ReadChars(binaryReader.ReadUInt16()));

                    grid.formulas.Add(formula);
                }

                //读取条件趋势图数据
                if (monitorCount > 0)
                {
                    // Monitor record: three Int32 ids, a double, an Int32 unit, an item count, 4
                    // skipped bytes and Int32-prefixed text, followed by its items.
                    grid.monitors = new Monitors();
                    for (int i = 0; i < monitorCount; i++)
                    {
                        Monitor monitor = new Monitor(grid);
                        monitor.Id = binaryReader.ReadInt32();
                        monitor.NameId = binaryReader.ReadInt32();
                        monitor.ValueId = binaryReader.ReadInt32();
                        monitor.controlTotal = binaryReader.ReadDouble();
                        // Stored as Int32 but cast to byte first, so only the low byte is kept,
                        // e.g. 0x102 becomes 2.
                        monitor.enumDateUnit = (DateUnitEnum)(byte)binaryReader.ReadInt32();

                        int monitorItemCount = binaryReader.ReadInt32();

                        //条件汇总
                        binaryReader.BaseStream.Seek(4L, SeekOrigin.Current);

                        monitor.Text = new string(binaryReader.ReadChars(binaryReader.ReadInt32()));

                        for (int j = 0; j < monitorItemCount; j++)
                        {
                            MonitorItem monitorItem = new MonitorItem(monitor);

                            // C# evaluates arguments left to right, so the first double read
                            // becomes the first constructor argument.
                            monitorItem.HappenPeriod = new ValueRange(binaryReader.ReadDouble(), binaryReader.ReadDouble());
                            monitorItem.SettingsValueRange = new ValueRange(binaryReader.ReadDouble(), binaryReader.ReadDouble());

                            monitorItem.Phase = binaryReader.ReadDouble();
                            
                            //条件汇总
                            binaryReader.BaseStream.Seek(24L, SeekOrigin.Current);

                            monitorItem.text = new string(binaryReader.ReadChars(binaryReader.ReadInt32()));

                            // Items are keyed by their text in KeyValueA.
                            monitor.KeyValueA.Add(monitorItem.text, monitorItem);
                        }

                        grid.monitors.Add(monitor);
                    }
                }

                //读取条件汇总数据
                if (subTalCount > 0)
                {
                    grid.subTals = new SubTals();
                    for (int i = 0; i < subTalCount; i++)
                    {
                        // Subtotal record: six Int32 values, a bool, an Int32 range kind, 35
                        // skipped bytes, then Int32-prefixed text.
                        SubTalCondition sc = new SubTalCondition();
                        sc.C1 = binaryReader.ReadInt32();
                        sc.C2 = binaryReader.ReadInt32();
                        sc.C3 = binaryReader.ReadInt32();
                        sc.C4 = binaryReader.ReadInt32();
                        sc.Int1 = binaryReader.ReadInt32();
                        sc.Int2 = binaryReader.ReadInt32();
                        sc.IsAscending = binaryReader.ReadBoolean();
                        sc.EnumSubTalRange = (SubTalRangeEnum)binaryReader.ReadInt32();

                        //条件汇总
                        binaryReader.BaseStream.Seek(35L, SeekOrigin.Current);

                        sc.Text = new string(binaryReader.ReadChars(binaryReader.ReadInt32()));

                        grid.subTals.Add(sc);
                    }
                }

                //文字打印选项
                binaryReader.BaseStream.Seek(8L, SeekOrigin.Current);

                // After 8 skipped bytes come two flags, then the two list counts, 14 reserved
                // bytes and the two Int32 lists.
                grid.IsCross = binaryReader.ReadBoolean();
                grid.IsNoCross = binaryReader.ReadBoolean();

                int crossCount = binaryReader.ReadInt32();
                int noCrossCount = binaryReader.ReadInt32();

                //程序保留
                binaryReader.BaseStream.Seek(14L, SeekOrigin.Current);

                //读取line list数据
                for (int i = 0; i < crossCount; i++)
                {
                    grid.intCrosses.Add(binaryReader.ReadInt32());
                }
                for (int i = 0; i < noCrossCount; i++)
                {
                    grid.intNoCrosses.Add(binaryReader.ReadInt32());
                }

                #region 写入Grid数据内容

                // The buffered cells are written only after every section of the sheet is read. A
                // failure closes the reader, shows the exception and returns false, leaving any
                // tabs already added in fp.
                try
                {
                    for (int i = 0; i < rows; i++)
                    {
                        for (int j = 1; j < cols; j++)
                        {
                            if (tempTable[i, j] != null)
                            {
                                grid.Cell(i, j).Text = Convert.ToString(tempTable[i, j]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    tempTable = null;

                    binaryReader.Close();

                    MessageBox.Show(ex.ToString(), "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Question);
                    return false;
                }

                #endregion

                // Locked once the content is in place.
                grid.Locked = true;

                #region Css属性

                //列属性
                grid.Margin = new Padding(0);
                grid.Padding = new Padding(0);

                grid.BorderStyle = FlexCell.BorderStyleEnum.Fixed3D;
                grid.GridColor = Ins.colorGridLine;
                grid.BackColor1 = Ins.colorBackColor1;
                grid.BackColor2 = Ins.colorBackColor2;
                grid.ScrollBars = FlexCell.ScrollBarsEnum.Both;

                grid.DisplayRowNumber = true;
                grid.DisplayRowArrow = false;

                //头行的高度
                grid.Row(0).Height = (short)(Ins.fontHeader.Height + 3);
                grid.BoldFixedCell = false;

                grid.NullText = null;

                grid.ExtendLastCol = true;

                grid.DefaultFont = Ins.fontContent;
                grid.DefaultRowHeight = (short)Ins.fontContent.Height;
                grid.ShowResizeTip = true;

                //头行属性
                grid.Range(0, 1, 0, grid.Cols - 1).Font = Ins.fontHeader;

                // This sheet's parse assigned both arrays, so the column loop always runs here.
                if (Ins.tempGridInfo.colAligments != null)
                {
                    for (int i = 1; i < Ins.tempGridInfo.colWidths.Length; i++)
                    {
                        grid.Column(i).Alignment = (FlexCell.AlignmentEnum)Ins.tempGridInfo.colAligments[i];
                        // A stored width of 0 falls back to 80.
                        grid.Column(i).Width = (Ins.tempGridInfo.colWidths[i] == 0 ? (short)80 : Ins.tempGridInfo.colWidths[i]);
                    }

                    grid.Range(0, 1, 0, grid.Cols - 1).Alignment = FlexCell.AlignmentEnum.GeneralCenter;
                }

                // The row-number column width uses the digit count of the bottom row, at least 3;
                // with a 9-point font and 3 digits this gives 3*(9-3) + (9>>2) = 18 + 2 = 20.
                int rowNumberLength = grid.BottomRow.ToString().Length;
                rowNumberLength = rowNumberLength < 3 ? 3 : rowNumberLength;
                grid.Column(0).Width = Convert.ToInt16(rowNumberLength * (grid.DefaultFont.SizeInPoints - 3) + ((int)grid.DefaultFont.SizeInPoints >> 2));

                #endregion

                // A fresh TempGridInfo stops the next sheet from inheriting this sheet's title,
                // sizes and column arrays.
                Ins.tempGridInfo = new TempGridInfo();
            }

            tempTable = null;

            // Closing the BinaryReader also closes the stream it wraps.
            binaryReader.Close();

            return true;

            #endregion
        }

        /// <summary>
        /// Takes the name from the stringFullFileName field; every caller passes that same field.
        /// </summary>
        private string GetFileName(string fullFileName)
        {
            FileInfo inf = new FileInfo(stringFullFileName);
            return inf.Name;
        }

        private string GetDirectory(string fullFileName)
        {
            FileInfo inf = new FileInfo(stringFullFileName);
            return inf.DirectoryName;
        }

        /// <summary>
        /// FilterIndex 1 gives ".xss" and any other index gives null, which string concatenation
        /// treats as empty.
        /// </summary>
        private string GetFileExtendName(int index)
        {
            switch (index)
            {
                case 1: return ".xss";
            }

            return null;
        }

        private string GetFileExtendName(string fullFileName)
        {
            // Returns the extension of the stringFullFileName field, so SaveFile gets the stored
            // name's own extension despite its "." prefix argument.
            FileInfo inf = new FileInfo(stringFullFileName);
            return inf.Extension;
        }
        
        /// <summary>
        /// Because OverwritePrompt is off in the designer, this handler does the overwrite check
        /// itself; setting e.Cancel true keeps the dialog open for another choice.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (e.Cancel) return;

            stringFullFileName = saveFileDialog1.FileName;

            //文件名中不包含分隔符(无扩展名），文件自动使用所选的文件类型
            if (!(GetFileName(stringFullFileName).Contains(".")))
            {
                // A name without a dot gets the extension of the chosen filter, e.g. "report" with
                // filter 1 becomes "report.xss".
                stringFullFileName = GetDirectory(stringFullFileName) + @"\" + GetFileName(stringFullFileName) + GetFileExtendName(saveFileDialog1.FilterIndex);
            }

            if (stringFullFileName.IndexOfAny(new char[] { '$', '#' }) != -1)
            {
                // Names with # or $ are refused; the dialog stays open whichever message button is
                // pressed.
                MessageBox.Show(Ins.fM, "文件名或文件夹名称中不能包含下列特殊字符：\r\n#\r\n$", stringFullFileName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                e.Cancel = true;
                return;
            }

            //检查是否存在同名文件，如果有的话则提醒是否替换
            if (File.Exists(stringFullFileName))
            {
                // No keeps the dialog open; Yes accepts the path and, as on the normal path, the
                // handler unsubscribes itself.
                if (DialogResult.No == MessageBox.Show("\"" + stringFullFileName + "\" 已存在。\r您要替换它吗？", "ExcelPlus", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    e.Cancel = false;
                    ((SaveFileDialog)sender).FileOk -= new CancelEventHandler(this.saveFileDialog1_FileOk);
                    return;
                }
            }

            e.Cancel = false;
            ((SaveFileDialog)sender).FileOk -= new CancelEventHandler(this.saveFileDialog1_FileOk);
        }
        
        #region 另存为

        /// <summary>
        /// Removing before adding leaves exactly one subscription, even when an earlier dialog was
        /// cancelled with the handler still attached.
        /// </summary>
        private bool SaveFile()
        {
            saveFileDialog1.FileOk -= new CancelEventHandler(this.saveFileDialog1_FileOk);
            saveFileDialog1.FileOk += new CancelEventHandler(this.saveFileDialog1_FileOk);
            // Strips the extension from the stored name to prefill the dialog, e.g. "report.xss"
            // becomes "report".
            saveFileDialog1.FileName = GetFileName(stringFullFileName).Replace(GetFileExtendName("." + stringFullFileName), "");

            if (DialogResult.OK == saveFileDialog1.ShowDialog())
            {
                this.Refresh();

                // The blob is written only when the dialog returns OK; otherwise SaveFile returns
                // false.
                return StartSaveFile();
            }

            return false;
        }

        //开始将文件保存到磁盘中
        private bool StartSaveFile()
        {
            // Reads the wjl blob of the row whose id btn_save_Click stored in the id field.
            cmd.CommandText = "SELECT wjl FROM backup WHERE id = @id";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@id", id);
            reader = cmd.ExecuteReader();
            reader.Read();
            byte[] bytes;
            bytes = reader.GetValue(0) as byte[];
            reader.Close();

            // FileMode.Create makes a new file or truncates an existing one; disposing the writer
            // also closes the file.
            using (BinaryWriter writer = new BinaryWriter(File.Open(stringFullFileName, FileMode.Create)))
            {
                writer.BaseStream.Position = 0;
                writer.Write(bytes, 0, bytes.Length);
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Row 0 is the header and a row with an empty name, such as the trailing blank row, is
        /// ignored; the name and id must be stored before SaveFile runs.
        /// </summary>
        private void btn_save_Click(object sender, EventArgs e)
        {
            if (grid1.Selection.FirstRow == 0)
                return;

            stringFullFileName = grid1.Cell(grid1.Selection.FirstRow, 2).Text;
            if (String.IsNullOrEmpty(stringFullFileName))
            {
                return;
            }

            id = Convert.ToInt32(grid1.Cell(grid1.Selection.FirstRow, 1).Text);

            SaveFile();
        }

        private void frmDataRecovery_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the connection shared by every query, if Load opened it.
            if (conn != null && conn.State == System.Data.ConnectionState.Open)
                conn.Close();
        }

        /// <summary>
        /// Moves the list selection to the row of whichever preview becomes active.
        /// </summary>
        private void frmDataRecovery_MdiChildActivate(object sender, EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                SelectRow((this.ActiveMdiChild as frmPreview).Id);
            }
        }

        private void grid1_MouseClick(object sender, MouseEventArgs e)
        {
            if (grid1.Selection.FirstRow == 0)
                return;

            string filename = grid1.Cell(grid1.Selection.FirstRow, 2).Text;
            if (String.IsNullOrEmpty(filename))
            {
                return;
            }

            // A local id, separate from the id field used for saving.
            int id = Convert.ToInt32(grid1.Cell(grid1.Selection.FirstRow, 1).Text);

            // The as cast treats every MDI child as a frmPreview; a preview already open for this
            // id is brought forward instead of parsed again.
            foreach (Form childForm in this.MdiChildren)
            {
                if ((childForm as frmPreview).Id == id)
                {
                    childForm.Activate();
                    return;
                }
            }

            cmd.CommandText = "SELECT wjl FROM backup WHERE id = @id";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@id", id);
            reader = cmd.ExecuteReader();
            reader.Read();
            byte[] bytes;
            bytes = reader.GetValue(0) as byte[];
            reader.Close();
            // ReadXss2 closes this stream when it finishes successfully.
            MemoryStream stream = new MemoryStream(bytes);

            frmPreview fp = new frmPreview();

            //二进制二压缩文件， Version3.1
            if (!ReadXss2(stream, fp))
            {
                // On failure no preview is shown and fp is discarded.
                return;
            }

            // The id on the preview lets SelectRow and the reuse check above match it to its row.
            fp.Id = id;
            fp.MdiParent = this;
            fp.Text = "[只读]-" + id + " " + filename;
            fp.Show();
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            // Closes only the active preview and leaves the others open.
            if (this.ActiveMdiChild != null)
            {
                this.ActiveMdiChild.Close();
            }
        }

        /// <summary>
        /// Disposes designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: the list grid selects whole rows, the save dialog has OverwritePrompt
        /// and ValidateNames off so saveFileDialog1_FileOk does those checks, the form is the MDI
        /// container for previews, and Load, MdiChildActivate and FormClosing are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataRecovery));
            this.grid1 = new GridBase();
            this.btn_close = new System.Windows.Forms.Button();
            this.btn_save = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_all = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_query = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid1
            // 
            this.grid1.BoldFixedCell = false;
            this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
            this.grid1.Cols = 5;
            this.grid1.DefaultFont = new System.Drawing.Font("宋体", 9F);
            this.grid1.DisplayRowNumber = true;
            this.grid1.Dock = System.Windows.Forms.DockStyle.Left;
            this.grid1.ExtendLastCol = true;
            this.grid1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.grid1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.grid1.Location = new System.Drawing.Point(0, 0);
            this.grid1.Name = "grid1";
            this.grid1.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            this.grid1.ShowResizeTip = true;
            this.grid1.Size = new System.Drawing.Size(580, 596);
            this.grid1.TabIndex = 0;
            this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
            this.grid1.Load += new System.EventHandler(this.grid1_Load);
            this.grid1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grid1_MouseClick);
            // 
            // btn_close
            // 
            this.btn_close.Location = new System.Drawing.Point(6, 14);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(75, 23);
            this.btn_close.TabIndex = 0;
            this.btn_close.Text = "关闭";
            this.btn_close.UseVisualStyleBackColor = true;
            this.btn_close.Click += new System.EventHandler(this.btn_close_Click);
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(97, 14);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(75, 23);
            this.btn_save.TabIndex = 2;
            this.btn_save.Text = "另存为...";
            this.btn_save.UseVisualStyleBackColor = true;
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(580, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(482, 50);
            this.panel1.TabIndex = 3;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btn_close);
            this.groupBox2.Controls.Add(this.btn_save);
            this.groupBox2.Location = new System.Drawing.Point(296, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(181, 43);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选定的文件";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn_all);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btn_query);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(290, 43);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询";
            // 
            // btn_all
            // 
            this.btn_all.Location = new System.Drawing.Point(220, 14);
            this.btn_all.Name = "btn_all";
            this.btn_all.Size = new System.Drawing.Size(63, 23);
            this.btn_all.TabIndex = 3;
            this.btn_all.Text = "全部";
            this.btn_all.UseVisualStyleBackColor = true;
            this.btn_all.Click += new System.EventHandler(this.btn_all_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(53, 16);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 21);
            this.textBox1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "文件名";
            // 
            // btn_query
            // 
            this.btn_query.Location = new System.Drawing.Point(155, 14);
            this.btn_query.Name = "btn_query";
            this.btn_query.Size = new System.Drawing.Size(63, 23);
            this.btn_query.TabIndex = 0;
            this.btn_query.Text = "查询";
            this.btn_query.UseVisualStyleBackColor = true;
            this.btn_query.Click += new System.EventHandler(this.btn_query_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.CheckFileExists = false;
            this.saveFileDialog1.Filter = "默认文件(*.xss)|*.xss";
            this.saveFileDialog1.OverwritePrompt = false;
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.ValidateNames = false;
            // 
            // frmDataRecovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1062, 596);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grid1);
            this.IsMdiContainer = true;
            this.Name = "frmDataRecovery";
            this.ShowIcon = false;
            this.Text = "数据恢复";
            this.Load += new System.EventHandler(this.frmDataRecovery_Load);
            this.MdiChildActivate += new System.EventHandler(this.frmDataRecovery_MdiChildActivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDataRecovery_FormClosing);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Holds one workbook shown in its own MDI child window, where each tab page carries a MyGrid, and
 * moves that workbook between the grids and files: a binary .xss layout in three versions, .tpl
 * templates read the same way, .xls through NPOI HSSF, and tab-separated text. Every reader first
 * fills Ins.tempGridInfo with a sheet's title, size and column layout, then creates a MyGrid and
 * calls AddTabPageGrid, which reads those values, so that order must hold for each sheet. Saving
 * runs through Save, SaveFile and StartSaveFile, which pick a writer by extension; WriteXss writes
 * fields in the same order and with the same gaps the current reader skips, and may also store a
 * copy of the written bytes in a SQLite backup database. Operation counters at document and grid
 * level tell whether anything changed since the last save, and OverView totals income and payout
 * tabs into labels on the main form.
 */
using FlexCell;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
namespace ExcelPlus
{
	/// <summary>
	/// Each instance owns one frmGrid child window, fGrid, whose tab control holds the sheets;
	/// members that go through SelectedGrid or SelectedTab act on the tab selected at the moment of
	/// the call.
	/// </summary>
	class Document
	{
		#region 文档属性 
		public int openedTabPage ;//指示由外部文件打开时 待打开的工作表索引
		/// <summary>
		/// Set by each .xss reader from the header's one-byte sheet count, so it lies between 0 and
		/// 255.
		/// </summary>
		public int SheetsCount;//由外部文件打开时的工作表数，各表格都扫描完后引发打开事件
		/// <summary>
		/// Document-level counter, raised by InsertSheet and by DeleteSheet when a page was really
		/// removed; IsDocumentChanged compares it with opCountSaved and Save copies it across, so
		/// sheet inserts and deletes count as unsaved changes even when no grid changed.
		/// </summary>
		private int opCount ;//记录被无撤消恢复后仍然存在于撤消栈中的操作
		private int opCountSaved;//文件被保存时的操作计数
		/// <summary>
		/// Set by WriteXss when a backup row was written to the database; Save reads it only to
		/// choose the status text and then clears it, so it describes the latest save alone.
		/// </summary>
		private bool isHaveBackup = false;
		public bool IsHaveBackup {
			get { return isHaveBackup; }
			set { isHaveBackup = value; }
		}
		/// <summary>
		/// Gives the name with extension and no folder; FileInfo only parses the path here, so an
		/// untitled document that was never saved works as well.
		/// </summary>
		public override string ToString()
		{
			FileInfo f=new FileInfo(stringFullFileName);
			return f.Name;
		}
		/// <summary>
		/// Assigned from Ins.docs.GetCreateId in the new-document constructor; elsewhere it changes
		/// only through the Id setter.
		/// </summary>
		private int id;
		/// <summary>
		/// Read from the .xss header by each reader and written back unchanged by WriteXss, so a
		/// protected file stays protected after saving; zero means no prompt, otherwise the reader
		/// compares it with the GetHashCode of the text typed into the prompt.
		/// </summary>
		protected internal int intFilePwd;//打开文件时的密码		
		/// <summary>
		/// Stays false for new documents, templates and files with unrecognised extensions, which
		/// makes SaveFile show the save dialog instead of writing over the opened file.
		/// </summary>
		private bool isNamed;//文件是否已被命名
		/// <summary>
		/// Set by the new-document constructor, OpenOneFile and the .xss readers to record which
		/// source format the sheets came from.
		/// </summary>
		internal FileFormatEnum FileFormatEnum;
		/// <summary>
		/// Lower-cases the extension first, so a path ending in ".XSS" also counts.
		/// </summary>
		public bool IsXssFile {
			get { return Extension.ToLower()==".xss"; }
		}
		/// <summary>
		/// Filled in the new-document constructor and in OpenOneFile; it is null until then, so the
		/// path-only constructor needs OpenOneFile before any member that touches the main window.
		/// </summary>
		protected internal frmMain form;//主窗口
		protected internal frmGrid fGrid;//子窗体
		/// <summary>
		/// Full path of the document: an untitled .xss name for new documents and templates,
		/// replaced by the save dialog's choice in saveFileDialog1_FileOk and put back by SaveFile
		/// if the dialog is cancelled.
		/// </summary>
		private string stringFullFileName;
		#endregion
		#region 文档及工作表状态计数
		/// <summary>
		/// 记录被无撤消恢复后仍然存在于撤消栈中的操作
		/// </summary>
		public int OpCount {
			get { return opCount; }
			set { opCount = value; }
		}
		/// <summary>
		/// 文件被保存时的操作计数
		/// </summary>
		public int OpCountSaved {
			get { return opCountSaved; }
			set { opCountSaved = value; }
		}
		#endregion
		#region
		/// <summary>
		/// These properties forward to the selected tab's grid and cache nothing, so each read
		/// follows whichever tab is selected at that moment.
		/// </summary>
		public Cols cols {
			get {return SelectedGrid.cols;}
		}
		
		public MyTreeViews treeViews{
			get { return SelectedGrid.treeViews; }
		}
		public Formulas formulas{
			get { return SelectedGrid.formulas; }
		}
		public Monitors monitors
		{
			get { return SelectedGrid.monitors;}
		}
		public Alarms alarms
		{
			get { return SelectedGrid.alarms;}
		}
		public int RecordingFirstRow{
			get { return SelectedGrid.RecordingFirstRow; }
		}
		public FlatTabControlGrid TabControl
		{ get {return fGrid.tabControl1;} }
		public TabPageGrid SelectedTab {
			get { return fGrid.tabControl1.SelectedTab;}
		}

		/// <summary>
		/// True when the document-level counters differ, which catches sheet inserts and deletes,
		/// or when any tab's grid reports its own change, including tabs that are not selected.
		/// </summary>
		public bool IsDocumentChanged{ get {if(opCountSaved != opCount) return true;

			foreach(TabPageGrid tab in TabControl.TabPages)
		{
			if(tab.Grid.IsDocumentChanged) return true;
		}
			return false;} }
		public int SelectedIndex{ get { return fGrid.tabControl1.SelectedIndex;} }
		/// <summary>
		/// 获取文件名（含扩展名）+情况信息("*"已做更改)
		/// </summary>
		public string FullFileNameEx {
			get {
				// Only the selected grid's counters decide the " *" mark: with opCount 7 and
				// opCountSaved 5 the full path is returned followed by " *".
				if(SelectedGrid.opCount==SelectedGrid.opCountSaved)
					return stringFullFileName;
				else
					return stringFullFileName + " *";
			}
		}
		/// <summary>
		/// 获取文件名(不含扩展名)+情况信息("*"已做更改)
		/// </summary>
		public string FileNameEx
		{
			get
			{
				// Same test as FullFileNameEx, but applied to FileName, which drops the folder and
				// the extension.
				if(SelectedGrid.opCount==SelectedGrid.opCountSaved)
					return FileName;
				else return FileName+" *";
			}
		}
		/// <summary>
		/// 获取文件扩展名（含句点(.)）
		/// </summary>
		public string Extension {get{return new FileInfo(stringFullFileName).Extension;}}
		/// <summary>
		/// 获取文件名（不含扩展名）
		/// </summary>
		public string FileName
		{
			get
			{
				// For a path ending in \book.xss, Name is "book.xss" (8 characters), Extension is
				// ".xss" (4), and Substring(0, 4) gives "book"; a name with no dot has an empty
				// Extension and is returned whole.
				FileInfo fi=new FileInfo(stringFullFileName);
				string strName=fi.Name;
				string ext = fi.Extension;
				return strName.Substring(0,strName.Length-ext.Length);
			}
		}

		/// <summary>
		/// Document 实例在程序中的地址
		/// </summary>
		public int Id {
			get { return id; }
			set { id = value; }
		}
		#endregion
		/// <summary>
		/// Every per-sheet operation in this class goes through here, reading the grid from the tab
		/// control's selected page on each call.
		/// </summary>
		protected internal MyGrid SelectedGrid{
			get {return SelectedTab.Grid;}
		}

		protected internal string FullFileName{
			get{return stringFullFileName;} 
			set{stringFullFileName = value;}
		}

		/// <summary>
		/// Only stores the path; no window exists until OpenOneFile creates fGrid, so that call
		/// must come before anything that uses form, fGrid or the tabs.
		/// </summary>
		protected internal Document(string fullfilename)
		{
			stringFullFileName = fullfilename;
		}
		/// <summary>
		/// 新建文档
		/// </summary>
		protected internal Document(DocTypeEnum enumDocType)
		{
			// Builds a new untitled .xss document with three 36-row by 18-column sheets in a fresh
			// child window; Ins.tempGridInfo is rewritten on each pass because MyGrid and
			// AddTabPageGrid read the pending sheet's size and title from it, and each sheet gets
			// a new empty intLibs list.
			stringFullFileName = "未命名" + Ins.NewNum + ".xss";
			form=Ins.fM;
			fGrid = new frmGrid(this);
			fGrid.tabControl1.ContextMenuStrip = form.contextMenuStrip_FlatTabControl;
			fGrid.MdiParent = form;
			FileFormatEnum = FileFormatEnum.XSS;
			for(int counter = 1;counter <= 3;counter++){

				Ins.tempGridInfo.Rows = 36;
				Ins.tempGridInfo.Cols = 18;
				Ins.tempGridInfo.title = TabControl.CreateName;
				Ins.tempGridInfo.intLibs = new List<int>();
				MyGrid grid = new MyGrid(this);
				AddTabPageGrid(false,grid);
				// AfterLoadData runs after the tab is added and sized, the same order every reader
				// uses; RecordingFirstRow then starts at row 1.
				grid.AfterLoadData();
				grid.RecordingFirstRow = 1;
			}
			// The id is taken once all three tabs exist; the main window's controls are enabled
			// only when Ins.docs is still empty at this point.
			id = Ins.docs.GetCreateId;
			fGrid.Text = stringFullFileName;
			fGrid.Show();
			if(Ins.docs.Count == 0)
				form.SetControlEnable(true);
		}

		/// <summary>
		/// 打开指定文件
		/// </summary>
		protected internal bool OpenOneFile(){
			form=Ins.fM;
			FileInfo fi = new FileInfo(stringFullFileName);
			fGrid = new frmGrid(this);
			fGrid.tabControl1.ContextMenuStrip = form.contextMenuStrip_FlatTabControl;
			fGrid.MdiParent = form;
			bool opened;
			switch (fi.Extension.ToLower()){
				case ".xss":
					isNamed = true;
					FileFormatEnum = FileFormatEnum.XSS;
					opened = ReadXss(false);
					break;
				case ".tpl":
					isNamed = false;
					FileFormatEnum = FileFormatEnum.XSS;
					opened = ReadXss(true);
					break;
				case ".xls":
					isNamed = true;
					FileFormatEnum = FileFormatEnum.XLS;
					opened = ReadXls();
					break;
					case ".txt":
					isNamed = true;
					FileFormatEnum = FileFormatEnum.TXT;
					opened=ReadTxt();
					break;
					case ".bmp":
					case ".jpg":
					case ".jpeg":
					case ".gif":
					case ".tiff":
					case ".png":
					case ".exe":
					case ".dll":
					case ".pdf":
					case ".ico":
					opened = false;
					break;
				default:
					// 1048576 bytes is 1 MiB: a 2 MB file with an unknown extension is refused,
					// while a 10 KB one is opened as text with format None and no name.
					if(fi.Length <1048576){
						isNamed = false;
						FileFormatEnum = FileFormatEnum.None;
						opened = ReadTxt();
						} else opened = false;
					break;
				}
				// On failure the new frmGrid is never shown and false goes back to the caller.
				if(opened){
					fGrid.Text = stringFullFileName;
					fGrid.Show();
				OpeningDocumentEvent(0);
					return true;
				}
				else return false;
			}
		/// <summary>
		/// Enables the main window's controls when Ins.docs holds at most one document.
		/// </summary>
		void OpeningDocumentEvent(Object ob){
			if(Ins.docs.Count<=1){
				form.SetControlEnable(true);
			}
		}
		/// <summary>
		/// 打开文档后执行
		/// </summary>
		protected internal void OpenedDocumentEvent(){
			//统计概况只显示前面的文档：在主窗口的线程上判断，启动时的文档都打开后才轮到
			if(form.InvokeRequired){ form.BeginInvoke(new DEG(OpenedDocumentEvent)); return; }
			// Reached only on the UI thread: a call from another thread is re-posted with
			// BeginInvoke, which returns at once without waiting, and the statistics are refreshed
			// only when this document is Ins.doc.
			if(Ins.doc == this) OverView();
		}
		/// <summary>
		/// 开始统计
		/// </summary>
		protected internal void OverView(){
			double yearIncome=0;
			double yearPayout = 0;
			double  monthPayout = 0;
			double avgDay;
			double dayPayout;
			double avgMonth;
			double TotalPayout = 0;
			double TotalIncome = 0;
			try
			{
				// Both branches write the same reset; Invoke blocks until the UI thread has done
				// it, so the per-tab writes below cannot run before the reset.
				if(form.InvokeRequired==false)
					
				{
					
					form.lbl_safe.Text = "0" ;
					form.lbl_alarm.Text = "0";
					
					form.lbl_safe.ForeColor = Color.Black;
					form.lbl_alarm.ForeColor = Color.Black;
				}
				else
				{
					form.Invoke(new DEG(()=>{form.lbl_safe.Text = "0" ;
					                      	form.lbl_alarm.Text = "0";
					                      	
					                      	form.lbl_safe.ForeColor = Color.Black;
					                      	form.lbl_alarm.ForeColor = Color.Black;} ));
				}
				//查询支出和收入
				foreach (TabPageGrid tab in TabControl.TabPages){
					
					if(tab.Text.Contains("支出")){
						
						yearPayout = tab.Grid.GetSum;
						tab.Grid.TotalSum = yearPayout;
						TotalPayout += yearPayout;
						RowRange rr = new RowRange(tab.Grid.FirstDataRow,tab.Grid.LastDataRow);
						DateTime date1 = DateTime.Now;
						// AddDays(1 - Day) gives the first day of the current month with the time
						// of day kept: on day 17 it adds -16.
						DateTime date2 = date1.AddDays(1 - date1.Day);
						RowRange result = default(RowRange);
						
						// Finds the first data row dated on or after the month's first day; rr
						// starts as the sheet's whole data range and PosRange narrows it through
						// the reference.
						tab.Grid.PosRange(DateUnitEnum.Day, date2, ref rr, PosWhenNoneEnum.Max, PosRangeEnum.First);
						result.FirstRow = rr.FirstRow;
						// A FirstRow of 0 is taken as no row in this month, so monthPayout becomes
						// 0 without calling Sum.
						if(result.FirstRow == 0){
							monthPayout = 0;
						}else {
							// date2.AddMonths(1).AddDays(-1) is the month's last day, so the range
							// runs from the month's first row to the last row dated up to its end,
							// and Sum adds the hSum column over it.
							tab.Grid.PosRange(DateUnitEnum.Day, date2.AddMonths(1).AddDays(-1), ref rr, PosWhenNoneEnum.Min, PosRangeEnum.Last);
							result.LastRow = rr.LastRow;
							monthPayout += tab.Grid.Sum(tab.Grid.hSum, result);
						}
						//异常监视
						if(tab.Grid.monitors!=null)
						{
							// Counts are applied on the UI thread; a label changes text and colour
							// only when its count is above zero, so after several payout tabs it
							// shows the last nonzero count.
							form.Invoke(new DEG(delegate
							{
								int n = tab.Grid.monitors.SafeAlarm.Count;
								if(n>0)
								{
									form.lbl_safe.ForeColor = Color.Green;
									form.lbl_safe.Text = n.ToString();
								}
								n = tab.Grid.monitors.UnsafeAlarm.Count;
								if(n>0)
								{
									form.lbl_alarm.ForeColor = Color.Red;
									form.lbl_alarm.Text = n.ToString();
								}
							}));
						}
						
					}else if(tab.Text.Contains("收入"))
					{
						// Income tabs contribute only their whole-sheet sum; no monthly split is
						// made for them.
						yearIncome = tab.Grid.GetSum;
						tab.Grid.TotalSum = yearIncome;
						TotalIncome+=yearIncome ;
					}
				}
				
				// The balance is TotalIncome minus TotalPayout, red when negative and green
				// otherwise; N2 gives group separators and two decimals in the current culture.
				this.form.Invoke(new DEG(delegate{this.form.lbl_yearIncome.Text = String.Format("{0:N2}",TotalIncome );
				                                 this.form.lbl_yearPayout.Text = String.Format("{0:N2}",TotalPayout);
				                                 var yearBalance = TotalIncome - TotalPayout;
				                                 this.form.lbl_yearBalance.Text = String.Format("{0:N2}",yearBalance);
				                                 if(yearBalance < 0) this.form.lbl_yearBalance.ForeColor = Color.Red;
				                                 else this.form.lbl_yearBalance.ForeColor = Color.Green;
				                                 
				                                 // Averages divide yearPayout by the current month
				                                 // number and by the day of the year: with yearPayout
				                                 // 6000, Month 3 and DayOfYear 60, avgMonth is 2000
				                                 // and avgDay 100.
				                                 avgMonth = yearPayout / DateTime.Now.Month;
				                                 this.form.lbl_avgMonth.Text = String.Format("{0:N2}",avgMonth);
				                                 avgDay = yearPayout / DateTime.Now.DayOfYear;
				                                 this.form.lbl_avgDay.Text = String.Format("{0:N2}",avgDay);
				                                 this.form.lbl_monthPayout.Text = String.Format("{0:N2}",monthPayout);
				                                 // dayPayout spreads the month's payout over the days
				                                 // elapsed: monthPayout 1500 on day 10 gives 150,
				                                 // which is above an avgDay of 100 and turns the
				                                 // label red.
				                                 dayPayout = monthPayout / DateTime.Now.Day;
				                                 this.form.lbl_dayPayout.Text = String.Format("{0:N2}",dayPayout);
				                                 if(dayPayout > avgDay) form.lbl_dayPayout.ForeColor = Color.Red;
				                                 else form.lbl_dayPayout.ForeColor = Color.Green;
				                                 if(monthPayout > avgMonth)
				                                 {
				                                 	form.lbl_monthPayout.ForeColor = Color.Red;
				                                 } else form.lbl_monthPayout.ForeColor = Color.Green;
				                                 
				                                 
				}));
			}catch{}
		}
		/// <summary>
		/// Copies each column definition's Text into header row 0 of the selected grid at that
		/// column's Num.
		/// </summary>
		private void GetHeaderName()
		{
			foreach (Col col in cols) {
				SelectedGrid.Cell(0,col.Num).Text =  col.Text;
			}
		}
		
		/// <summary>
		/// Loads a binary .xls workbook through NPOI's HSSFWorkbook and builds one tab per sheet. A
		/// failure to open or parse the file shows a message and returns false before any tab is
		/// added; a failure while filling sheets shows the exception text and returns false.
		/// </summary>
		protected internal bool ReadXls()
		{
			string[,] cells;
			HSSFWorkbook workbook;
			try
			{
				using (FileStream file = new FileStream(stringFullFileName, FileMode.Open, FileAccess.Read))
				{
					workbook = new HSSFWorkbook(file);
				}
			}catch
			{ MessageBox.Show("文件正被其它应用程序以独占方式打开或有密码保护，无法读取文件","ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);return false;}
			try
			{
				int sheetCount = workbook.NumberOfSheets;
				for (int counter = 0; counter < sheetCount; counter++)
				{
					ISheet isheet = workbook.GetSheetAt(counter);
					// Buffer rows and columns are used from index 1, leaving index 0 of both
					// empty; 256 columns matches the .xls column limit, and LastRowNum + 5 leaves
					// room past the last row.
					cells = new string [isheet.LastRowNum + 5,256];
					System.Collections.IEnumerator rows = isheet.GetRowEnumerator();
					int RowCounter=1,lastCellNumMax = 0;
					// Per-column decimal state: 0 means no numeric cell seen yet, a positive value
					// is the decimal count taken from the first numeric cell's format, and -1
					// means that format had no decimals.
					int [] digits = new int [cells.Length];
					while ( rows.MoveNext())
					{
						IRow row = (IRow) rows.Current;
						// NPOI's LastCellNum is one past the last cell index, so it serves both as
						// the loop bound and as the row's column count.
						int lastCellNum = row.LastCellNum;
						 if(lastCellNum >lastCellNumMax) lastCellNumMax = lastCellNum;
						for (int j = 0; j < lastCellNum; j++)
						{
							ICell cell = row.GetCell(j);
							if (cell != null)
							{
								// Only string and numeric cells are copied; formulas, booleans,
								// blanks and other types leave the buffer entry null.
								switch (cell.CellType)
								{
									case CellType.String:
										cells[RowCounter,j+1]= cell.StringCellValue;
										break;
									case CellType.Numeric:
										string format = cell.CellStyle.GetDataFormatString();
										// A format string containing a lowercase m is treated as a
										// date: "yyyy-mm-dd" turns the OA date value into
										// short-date text, while "0.00" or "General" keep the
										// number.
										if(format .Contains("m")){
											
											cells[RowCounter,j+1]= DateTime.FromOADate(cell.NumericCellValue).ToShortDateString();
										}
										else {
											cells[RowCounter,j+1]= cell.NumericCellValue.ToString();
											// Only the first numeric cell of each column decides
											// its decimals: GetDigits("0.00") gives 2, while
											// "#,##0" gives 0 and is stored as -1.
											if(digits[j+1] ==0)
												{
												int digit = GetDigits(format);
												if(digit>0)	digits[j+1] = digit;
												else digits[j+1] = -1;
											}
										}
										break;

								}
							}
						}
						RowCounter++;
					}
						
					Ins.tempGridInfo.title = isheet.SheetName;
					// The tab gets LastRowNum + 3 rows and the widest row's cell count + 1
					// columns, raised to at least 36 and 18: a sheet whose last row index is 99
					// gets 102 rows.
					Ins.tempGridInfo.Rows = isheet.LastRowNum+3;
					Ins.tempGridInfo.Cols = lastCellNumMax + 1;
					if(Ins.tempGridInfo.Rows < 36)
						Ins.tempGridInfo.Rows = 36;
					if(Ins.tempGridInfo.Cols < 18)
						Ins.tempGridInfo.Cols = 18;
					// Width and alignment arrays are 1-based like grid columns; widths are the
					// sheet's column widths scaled by a fixed factor, and alignments stay 0.
					Ins.tempGridInfo.colWidths = new short[lastCellNumMax+1];
					Ins.tempGridInfo.colAligments =new byte [lastCellNumMax+1];
					for (int j = 1; j < lastCellNumMax + 1; j++)
					{
						Ins.tempGridInfo.colWidths[j] = (short) (isheet.GetColumnWidth(j-1) * 0.0314453125);
					}
					
					// MyGrid and AddTabPageGrid read the values just placed in Ins.tempGridInfo,
					// so the grid must be created after them.
					MyGrid grid = new MyGrid(this);
					AddTabPageGrid(false,grid);
					// Every non-null buffer entry goes to the same grid position: the first
					// enumerated sheet row lands in grid row 1 and sheet column c in grid column c
					// + 1, keeping row 0 and column 0 for headers.
					for (int j = 1; j < cells.GetLength(0); j++)
					{
						for (int k = 1; k < cells.GetLength(1); k++)
						{
							if (cells[j, k] != null)
								grid.Cell(j, k).Text = cells[j, k];
						}
					}
					// Columns with decimals get a number mask of that length; every column that
					// had any numeric cell, including those marked -1, is right-aligned.
					for(int j = 1 ; j< lastCellNumMax + 1 ; j++)
					{
						if( digits[j] != 0) {
							if(digits[j]>0)
							{
								grid.Column(j).Mask = MaskEnum.Number;
								grid.Column(j).DecimalLength = digits[j];
							}grid.Column(j).Alignment = AlignmentEnum.RightCenter;
						}
					}
					
					// AfterLoadData runs once the cell texts are in place, as in the other
					// readers.
					grid.AfterLoadData();
				}
			}catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Counts the zeros after the first decimal point of a number format and stops at the first
		/// other character after it: "0.00_)" gives 2, "0.0#" gives 1, and a format without a point
		/// such as "#,##0" gives 0. Zeros before the point are not counted.
		/// </summary>
		private int GetDigits(string s)
		{
			int counter = 0;
			var point = false;
			for (int i = 0; i < s.Length; i++) {
				switch (s[i]) {
					case '.':
						point = true;
						break;
					case '0':
						if(point == true) counter++;
						break;
					default:
						if(point) return counter;
						break;
				}
				
			}
			return counter;
		}
		
		/// <summary>
		/// Reads the whole file as text with Encoding.Default and parses it as tab-separated rows
		/// into one tab named after the file. It scans three times: once for the first line's
		/// column count, once for the row count and the widest line, and once to fill a 1-based
		/// buffer.
		/// </summary>
		protected internal bool ReadTxt()
		{
			string str;
			StreamReader sr = new StreamReader(stringFullFileName,Encoding.Default);
			string input = sr.ReadToEnd();
			sr.Close();
			// Files with bare LF line ends have them turned into CR, so that CR alone marks a row
			// end from here on; CRLF files keep their LF, which the fill pass skips.
			if(input.IndexOf('\r') < 0) input = input.Replace('\n','\r');
			// A missing final line end is added so the last row gets stored; an empty file becomes
			// a single CR, which yields an empty 36 by 18 sheet.
			if(input.Length == 0 || input[input.Length-1] != '\r' && input[input.Length-1] != '\n')
				input +='\r';
						
			string [,] cells;
			char ch;
			int pos,row,col=0,tabs=0;
			MyGrid grid;
			try
			{
				int j=0;
				pos = 0;row = 0 ;col = 0;
				j=0;
				while(j < input.Length && (input[j]=='\r' || input[j]=='\n'))j++;
				// j is the first character after any leading blank lines; all three scans start
				// there.
				pos = j;
				// First scan: the tabs in the first line plus one give the starting column count,
				// so "a\tb\tc" gives 3.
				while(pos < input.Length && input[pos] != '\r' && input[pos] != '\n')
				{
					if(input[pos]=='\t')col++;
					pos ++;
				}	col++;
				pos = j;
				// Second scan: each CR ends a row and resets the tab count, and a line with more
				// tabs widens col to its tab count plus one: with col at 2, a line holding three
				// tabs raises it to 4.
				while(pos < input.Length)
				{
					if(input[pos]=='\r'){row++;tabs=0;}
					if(input[pos]=='\t' && ++tabs >= col) col = tabs+1;//列数取最宽的行
					pos ++;
				}
				// Both sizes get one extra slot because rows and columns are filled from 1:
				// "a\tb\r\nc\r\n" has 2 rows and 2 columns, giving a 3 by 3 buffer.
				cells = new string[row+1,col+1];
				pos=j;
				row = 1;col=1;
				str = null;
				// Third scan: characters collect in str until a tab or CR stores it in the current
				// cell; a tab moves to the next column, a CR to column 1 of the next row, and LF
				// is skipped. The text above gives [1,1]="a", [1,2]="b" and [2,1]="c".
				while(pos < input.Length)
				{
					ch = input[pos];
					switch (ch) {
						case '\r':
							// An out-of-range store is swallowed here, so it is dropped instead of
							// ending the read.
							try{cells[row,col]=str;}catch{}
							row++;col=1;
							str = null;
							break;
						case '\n':
							break;
						case '\t':
							try{cells[row,col]=str;}catch{}
							col++;
							str = null;
							break;
						default:str+=ch;
							break;
					}
						pos ++;
				}
				Ins.tempGridInfo.title = FileName;
				// The grid is one larger than the buffer in each direction, raised to at least 36
				// rows and 18 columns.
				Ins.tempGridInfo.Rows = cells.GetLength(0)+1 ;
				Ins.tempGridInfo.Cols = cells.GetLength(1)+1 ;
				if(Ins.tempGridInfo.Rows < 36)
					Ins.tempGridInfo.Rows = 36;
				if(Ins.tempGridInfo.Cols < 18)
					Ins.tempGridInfo.Cols = 18;
				grid = new MyGrid(this);
				AddTabPageGrid(false,grid);
				try
				{
					row = 1;
					col=1;
					row=1;
					// Every buffer cell from row 1 and column 1 is written, null ones included,
					// before AfterLoadData runs.
					while(row<cells.GetLength(0))
					{
						col = 1;
						while(col < cells.GetLength(1))
						{
							grid.Cell(row,col).Text = cells[row,col];
							col ++;
						}
						row++;
					}
					cells = null;
				}
				catch(Exception ex)
				{MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
					cells = null;
				return false;}
				
				grid.AfterLoadData();
				// Only a file with exactly this name in the application's startup folder gets this
				// fixed layout of widths, alignments, masks, a bold first row and the header text
				// of column 4; the path comparison is an exact string match.
				if(FullFileName == Path.Combine(Application.StartupPath, "条码库.txt"))
				{
					grid.Column(1).Width=150;
					grid.Column(2).Width=90;
					grid.Column(3).Width=180;
					grid.Range(1,1,1,5).FontBold = true;
					grid.Column(2).Alignment = AlignmentEnum.RightCenter;
					grid.Column(3).Alignment = AlignmentEnum.RightCenter;
					grid.Column(4).Alignment = AlignmentEnum.CenterCenter;
					
					grid.Column(2).Mask = MaskEnum.Number;
					grid.Column(2).DecimalLength = 1;
					grid.Column(3).Mask = MaskEnum.Date;
					grid.Cell(1,4).Text = "声音";
				}
				
			}catch(Exception ex)
			{MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
			cells = null;
			return false;}
			return true;
		}

		/// <summary>
		/// Reads files whose version is 313 to 319; ReadXss calls it with the reader just past the
		/// 4-byte version. Compared with the current layout it has an image-index byte in each
		/// sheet header, no library list or subtotal section, and alarms instead of monitors. It
		/// closes the reader on each return path and shows a message before returning false on a
		/// read failure.
		/// </summary>
		protected internal bool ReadXss315(bool tpl,BinaryReader br)
		{

			// The file header holds the sheet count as one byte and the password value as an Int32
			// after a skipped block; sheet records start at offset 128.
			br.BaseStream.Seek(49,SeekOrigin.Current);
			int sheets = br.ReadByte();
			int pwd = intFilePwd = br.ReadInt32();
			if(pwd != 0){
				// A nonzero stored value must equal the GetHashCode of the typed text; on a
				// mismatch the file is closed and false returned.
				if(pwd != Interaction.InputBox("请键入打开此文件的密码","密码保护","请在此键入密码",SystemInformation.VirtualScreen.Width/2-229,SystemInformation.VirtualScreen.Height/2-102).GetHashCode())
				{br.Close();return false;}
			}
			br.BaseStream.Seek(128,SeekOrigin.Begin);
			SheetsCount = sheets;
			FileFormatEnum = FileFormatEnum.XSS;
			MyGrid grid;
			
			DateTime time;
			int rows,cols;
			object[,] cells;
			ushort formulaLength;
			byte treesLength,monitorLength;
			Col col;
			int j,k,colLen,recordingFirstRow;
			object value=null;
			int counter,itemCount;
			Formula formula;
			Alarms alarms;
			Alarm alarm;
			int crossLength,noCrossLength;
			try{
				for(counter = 0;counter<sheets;counter++){
					// Each sheet record starts with a skipped block, then the row and column
					// counts, which are checked against the bytes left before any buffer is sized.
					br.BaseStream.Seek(49,SeekOrigin.Current);
					rows = br.ReadInt32();
					cols = br.ReadInt32();
					// CheckCount needs at least one byte per column and rows × (cols - 1) bytes
					// for the cells' type bytes: with 10 rows and 5 columns at least 40 bytes must
					// remain.
					CheckCount(br, cols, 1);
					CheckCount(br, rows, Math.Max(cols - 1, 1));
					// The grid gets one more row or column than stored when the count is above 36
					// or 18, else exactly 36 or 18: 50 stored rows give 51, 20 give 36.
					Ins.tempGridInfo.Rows = rows>36?rows+1:36;
					Ins.tempGridInfo.Cols = cols>18?cols+1:18;
					recordingFirstRow = br.ReadInt32();
					colLen = br.ReadInt32();
					treesLength = br.ReadByte();
					formulaLength = br.ReadUInt16();
					br.ReadUInt16();
					
					monitorLength = br.ReadByte();
					// This image-index byte exists only in this layout; the 320 and current
					// layouts hold a subtotal count byte in the same place.
					Ins.tempGridInfo.imgIndex = br.ReadByte();
					
					br.BaseStream.Seek(56,SeekOrigin.Current);
					// The sheet title is a length byte followed by that many characters, so titles
					// hold at most 255 characters.
					Ins.tempGridInfo.title = new string(br.ReadChars(
						br.ReadByte()));
					
					// Alignment and width pairs take 3 bytes each, a byte and an Int16, and are
					// stored from index 1 to match grid column numbers.
					int lenColAligments = CheckCount(br, br.ReadInt32(), 3);
					
					
					Ins.tempGridInfo.colAligments = new Byte[lenColAligments+1];
					Ins.tempGridInfo.colWidths = new short[lenColAligments+1];
					Ins.tempGridInfo.intLibs = new List<int>();
					
					for( j = 1; j<=lenColAligments;j++)
					{
						Ins.tempGridInfo.colAligments[j] = br.ReadByte();
						Ins.tempGridInfo.colWidths[j] = br.ReadInt16();
					}
					
					grid = new MyGrid(this);
					
					grid.RecordingFirstRow = recordingFirstRow;
					
					// Column records have a fixed size: Id, Num, two enum bytes, an 8-byte gap,
					// four more bytes, FormulaId and another 8-byte gap.
					for(j=0;j<colLen;j++)
					{
						col = new Col();
						col.Id = br.ReadInt32();
						col.Num = br.ReadInt32();
						col.DataType = (DataTypeEnum)br.ReadByte();
						col.enumHeader = (DefinedHeaderEnum)br.ReadByte();
						br.BaseStream.Seek(8,SeekOrigin.Current);
						col.DecimalDigits = br.ReadByte();
						col.enumExSign = (ExSignEnum)br.ReadByte();
						col.TreeId = br.ReadByte();
						col.TreeLevel = br.ReadByte();
						col.FormulaId = br.ReadUInt16();
						br.BaseStream.Seek(8,SeekOrigin.Current);
						
						grid.cols.Add(col);
					}
					
					// The tab is added once the columns are read and before the cell values, so
					// the grid already has its size when cells are written into it.
					AddTabPageGrid(tpl,grid);
					
					// Cells are stored column by column from column 1, each column holding rows 0
					// to rows - 1 including header row 0; every cell begins with a type byte.
					cells = new object[rows,cols];	
					for( k = 1; k < cols ; k++)
					{
						for( j = 0; j < rows ; j++)
						{
						
							// None and rich-text cells, and any unknown type byte, carry no
							// payload, so the next byte starts the next cell; strings carry a
							// UInt16 length, dates and times an OA double turned into text in the
							// current culture, and numbers a double.
							switch((DataTypeEnum)br.ReadByte())
							{
								case DataTypeEnum.None:continue;
								case DataTypeEnum.富文本:continue;
								case DataTypeEnum.字符串:
									value = new string(br.ReadChars(br.ReadUInt16()));
									break;
								case DataTypeEnum.日期:
									value = DateTime.FromOADate(br.ReadDouble()).ToShortDateString();
									break;
								case DataTypeEnum.时间:
									time = DateTime.FromOADate(br.ReadDouble());
									value = time.ToLongTimeString();
									break;
								case DataTypeEnum.日期和时间:
									time = DateTime.FromOADate(br.ReadDouble());
									value = time.ToShortDateString() + ' ' + time.ToLongTimeString();
									break;
								case DataTypeEnum.数值:
									value = br.ReadDouble();
									break;
								default:continue;
							}
							cells[j,k] = value;
						}
					}
					
					// Trees, formulas and alarms follow the cell block in that order, each present
					// only when its count from the sheet header is nonzero.
					if(treesLength>0)
					{
						grid.treeViews = new MyTreeViews();
						WriteReadTrees.ReadTrees(grid.treeViews,br,treesLength);
					}
					
					if(formulaLength > 0)
					{
						// Each formula record holds 12 skipped bytes, a type byte, a UInt16 id, 15
						// skipped bytes and then a UInt16-length text.
						for(j=0;j<formulaLength;j++)
						{
							formula = new Formula();
							br.BaseStream.Seek(12,SeekOrigin.Current);
							formula.Type = (FormulaTypeEnum)br.ReadByte();
							formula.Id = br.ReadUInt16();
							br.BaseStream.Seek(15,SeekOrigin.Current);
							formula.Text = new string(br.ReadChars(br.ReadUInt16()));
							grid.formulas.Add(formula);
						}
					}
					
					
					if(monitorLength >0)
					{
						alarms = new Alarms();
						for(j = 0 ; j < monitorLength ; j++)
						{
							alarm=new Alarm(grid);
							alarm.Id = br.ReadByte();
							alarm.NameId = br.ReadUInt16();
							alarm.ValueId = br.ReadUInt16();
							alarm.intTotal = br.ReadInt32();
							alarm.IsMore = br.ReadBoolean();
							alarm.AlarmedRow = br.ReadInt32();
							alarm.alarmRank.enumPosRef = (PosRef)br.ReadByte();
							alarm.alarmRank.enumAlarmUnit = (PosUnitEnum)br.ReadByte();
							alarm.alarmRank.intValue = br.ReadInt32();
							br.BaseStream.Seek(12,SeekOrigin.Current);
							itemCount = br.ReadInt32();
							for(k=0;k<itemCount;k++)
							{
								// C# evaluates arguments left to right, so the key text is read
								// before the Single that follows it in the file.
								alarm.KeyValueA.Add(new string(
									br.ReadChars(br.ReadUInt16())),br.ReadSingle());
							}
							alarms.Add(alarm);
						}
						grid.alarms = alarms;
					}
					
					
					
					// The sheet trailer holds a skipped block, the IsCross and IsNoCross flags,
					// two list counts, a 14-byte gap and then both Int32 lists.
					br.BaseStream.Seek(8,SeekOrigin.Current);
					
					grid.IsCross = br.ReadBoolean();
					grid.IsNoCross = br.ReadBoolean();
					
					
					crossLength = br.ReadInt32();
					noCrossLength = br.ReadInt32();
					br.BaseStream.Seek(14,SeekOrigin.Current);
					for(j = 0;j<crossLength;j++) {grid.intCrosses.Add(br.ReadInt32());}
					for(j=0;j<noCrossLength;j++){grid.intNoCrosses.Add(br.ReadInt32());}
					try
					{
						// Values reach the grid only after the whole record is read;
						// Convert.ToString renders stored numbers in the current culture.
						for( j = 0 ; j<rows ; j++)
						{
							for(k = 1;k<cols;k++)
							{
								if(cells[j,k] != null){grid.Cell(j,k).Text = Convert.ToString(cells[j,k]);}
							}
						}
					}catch(Exception ex)
					{
						cells = null;
						br.Close();
						MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
						return false;
					}
					grid.AfterLoadData();
				}
			}catch(Exception ex)
			{
				// Any read failure ends here, including an InvalidDataException from CheckCount or
				// reading past the end of the file: the reader is closed and false returned after
				// the message.
				cells = null;
				br.Close();
				MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
				return false;
			}
			cells = null;
			br.Close();
			return true;

}

		/// <summary>
		/// Reads files whose version is 320 to 326. The layout matches ReadXss315 up to the sheet
		/// header, where a subtotal count byte takes the image index's place; monitors with their
		/// items replace alarms, a subtotal section follows them, and there is still no library
		/// list.
		/// </summary>
		protected internal bool ReadXss320(bool tpl,BinaryReader br)
		{

			br.BaseStream.Seek(49,SeekOrigin.Current);
			int sheets = br.ReadByte();
			intFilePwd = br.ReadInt32();
			if(intFilePwd != 0){
				if(intFilePwd != Interaction.InputBox("请键入打开此文件的密码","密码保护","请在此键入密码",SystemInformation.VirtualScreen.Width/2-229,SystemInformation.VirtualScreen.Height/2-102).GetHashCode())
				{br.Close();return false;}
			}
			br.BaseStream.Seek(128,SeekOrigin.Begin);
			SheetsCount = sheets;
			FileFormatEnum = FileFormatEnum.XSS;
			MyGrid grid;
			
			DateTime time;
			int rows,cols;
			object[,] cells;
			ushort formulaLength;
			byte treesLength,monitorLength,subTalCondLength;
			Col col;
			int j,k,colLen,recordingFirstRow;
			object value=null;
			int counter,itemCount;
			Formula formula;
			Monitor monitor;
			MonitorItem monitorItem;
			SubTalCondition subTalCondition;
			int crossLength,noCrossLength;
			try{
				for(counter = 0;counter<sheets;counter++){
					br.BaseStream.Seek(49,SeekOrigin.Current);
					rows = br.ReadInt32();
					cols = br.ReadInt32();
					Ins.tempGridInfo.Rows = rows>36?rows+1:36;
					Ins.tempGridInfo.Cols = cols>18?cols+1:18;
					// Same bounds as in ReadXss315; the grid size is recorded before the check
					// here, and a failed check ends the read either way.
					CheckCount(br, cols, 1);
					CheckCount(br, rows, Math.Max(cols - 1, 1));

					recordingFirstRow = br.ReadInt32();
					colLen = br.ReadInt32();
					treesLength = br.ReadByte();
					formulaLength = br.ReadUInt16();
					br.ReadUInt16();
					
					monitorLength = br.ReadByte();
					subTalCondLength = br.ReadByte();

					br.BaseStream.Seek(56,SeekOrigin.Current);
					Ins.tempGridInfo.title = new string(br.ReadChars(
						br.ReadByte()));
					
					int lenColAligments = CheckCount(br, br.ReadInt32(), 3);
					
					
					Ins.tempGridInfo.colAligments = new Byte[lenColAligments+1];
					Ins.tempGridInfo.colWidths = new short[lenColAligments+1];
					Ins.tempGridInfo.intLibs = new List<int>();
					
					for( j = 1; j<=lenColAligments;j++)
					{
						Ins.tempGridInfo.colAligments[j] = br.ReadByte();
						Ins.tempGridInfo.colWidths[j] = br.ReadInt16();
					}
					
					grid = new MyGrid(this);
					
					grid.RecordingFirstRow = recordingFirstRow;
					
					for(j=0;j<colLen;j++)
					{
						col = new Col();
						col.Id = br.ReadInt32();
						col.Num = br.ReadInt32();
						col.DataType = (DataTypeEnum)br.ReadByte();
						col.enumHeader = (DefinedHeaderEnum)br.ReadByte();
						br.BaseStream.Seek(8,SeekOrigin.Current);
						col.DecimalDigits = br.ReadByte();
						col.enumExSign = (ExSignEnum)br.ReadByte();
						col.TreeId = br.ReadByte();
						col.TreeLevel = br.ReadByte();
						col.FormulaId = br.ReadUInt16();
						br.BaseStream.Seek(8,SeekOrigin.Current);
						
						grid.cols.Add(col);
					}
					
					AddTabPageGrid(tpl,grid);
					
					cells = new object[rows,cols];	
					for( k = 1; k < cols ; k++)
					{
						for( j = 0; j < rows ; j++)
						{
						
							switch((DataTypeEnum)br.ReadByte())
							{
								case DataTypeEnum.None:continue;
								case DataTypeEnum.富文本:continue;
								case DataTypeEnum.字符串:
									value = new string(br.ReadChars(br.ReadUInt16()));
									break;
								case DataTypeEnum.日期:
									value = DateTime.FromOADate(br.ReadDouble()).ToShortDateString();
									break;
								case DataTypeEnum.时间:
									time = DateTime.FromOADate(br.ReadDouble());
									value = time.ToLongTimeString();
									break;
								case DataTypeEnum.日期和时间:
									time = DateTime.FromOADate(br.ReadDouble());
									value = time.ToShortDateString() + ' ' + time.ToLongTimeString();
									break;
								case DataTypeEnum.数值:
									value = br.ReadDouble();
									break;
								default:continue;
							}
							cells[j,k] = value;
						}
						

					}
					
					if(treesLength>0)
					{
						grid.treeViews = new MyTreeViews();
						WriteReadTrees.ReadTrees(grid.treeViews,br,treesLength);
					}
					
					if(formulaLength > 0)
					{
						for(j=0;j<formulaLength;j++)
						{
							formula = new Formula();
							br.BaseStream.Seek(12,SeekOrigin.Current);
							formula.Type = (FormulaTypeEnum)br.ReadByte();
							formula.Id = br.ReadUInt16();
							br.BaseStream.Seek(15,SeekOrigin.Current);
							formula.Text = new string(br.ReadChars(br.ReadUInt16()));
							grid.formulas.Add(formula);
						}
					}
					
					
					// Each monitor holds three Int32 ids, a double total, an Int32 date unit, the
					// item count, a 4-byte gap and an Int32-length text, then its items.
					if(monitorLength >0)
					{
						grid.monitors = new Monitors();
						for(j = 0 ; j < monitorLength ; j++)
						{
							monitor=new Monitor(grid);
							monitor.Id = br.ReadInt32();
							monitor.NameId = br.ReadInt32();
							monitor.ValueId = br.ReadInt32();
							monitor.controlTotal = br.ReadDouble();
							monitor.enumDateUnit = (DateUnitEnum)br.ReadInt32();
							itemCount = br.ReadInt32();
							br.BaseStream.Seek(4,SeekOrigin.Current);
							monitor.Text = new string(br.ReadChars(br.ReadInt32()));
							for(k=0;k<itemCount;k++)
							{
								monitorItem = new MonitorItem(monitor);
								// Arguments are evaluated left to right, so each ValueRange
								// receives the first double read as its first argument; each
								// item's text is also its key in KeyValueA.
								monitorItem.HappenPeriod = new ValueRange(
									br.ReadDouble(),
									br.ReadDouble());
								monitorItem.SettingsValueRange = new ValueRange(
									br.ReadDouble(),
									br.ReadDouble());
								monitorItem.Phase = br.ReadDouble();
								br.BaseStream.Seek(24,SeekOrigin.Current);
								monitorItem.text = new string(br.ReadChars(br.ReadInt32()));
								monitor.KeyValueA.Add(monitorItem.text,monitorItem);
							}
							grid.monitors.Add(monitor);
						}
					}
					
					// Each subtotal condition holds six Int32 values, a Boolean, an Int32 range
					// kind, a 35-byte gap and an Int32-length text.
					if(subTalCondLength>0)
					{
						grid.subTals = new SubTals();
						for(j=0;j<subTalCondLength;j++)
						{
							subTalCondition = new SubTalCondition();
							subTalCondition.C1 = br.ReadInt32();
							subTalCondition.C2 = br.ReadInt32();
							subTalCondition.C3 = br.ReadInt32();
							subTalCondition.C4 = br.ReadInt32();
							subTalCondition.Int1 = br.ReadInt32();
							subTalCondition.Int2 = br.ReadInt32();
							subTalCondition.IsAscending = br.ReadBoolean();
							subTalCondition.EnumSubTalRange = (SubTalRangeEnum)br.ReadInt32();
							br.BaseStream.Seek(35,SeekOrigin.Current);
							subTalCondition.Text = new string(br.ReadChars(br.ReadInt32()));
							grid.subTals.Add(subTalCondition);
						}
					}
					
					br.BaseStream.Seek(8,SeekOrigin.Current);
					
					grid.IsCross = br.ReadBoolean();
					grid.IsNoCross = br.ReadBoolean();
					
					
					crossLength = br.ReadInt32();
					noCrossLength = br.ReadInt32();
					br.BaseStream.Seek(14,SeekOrigin.Current);
					for(j = 0;j<crossLength;j++) {grid.intCrosses.Add(br.ReadInt32());}
					for(j=0;j<noCrossLength;j++){grid.intNoCrosses.Add(br.ReadInt32());}
					try
					{
						for( j = 0 ; j<rows ; j++)
						{
							for(k = 1;k<cols;k++)
							{
								if(cells[j,k] != null){grid.Cell(j,k).Text = Convert.ToString(cells[j,k]);}
							}
						}
					}catch(Exception ex)
					{
						cells = null;
						br.Close();
						MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
						return false;
					}
					grid.AfterLoadData();
				}
			}catch(Exception ex)
			{
				cells = null;
				br.Close();
				MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
				return false;
			}
			cells = null;
			br.Close();
			return true;
		}

		/// <summary>
		/// Opens the file, reads the 4-byte version and hands versions 320 to 326 to ReadXss320 and
		/// 313 to 319 to ReadXss315; a version above 327 is refused with a message. Version 327,
		/// which WriteXss writes, and anything up to 312 are read here with the current layout,
		/// which adds a library list to each sheet header and a VoiceId to each column record.
		/// </summary>
		protected internal bool ReadXss( bool tpl )
		{
			// File.Open with only a mode asks for read and write access without sharing, so a
			// read-only file or one open elsewhere throws here, and that exception passes through
			// OpenOneFile to its caller.
			BinaryReader br=new BinaryReader(File.Open(stringFullFileName ,    FileMode.Open  ));
			// Files shorter than the 128-byte header throw EndOfStreamException after the reader
			// is closed, instead of returning false.
			if(br.BaseStream.Length < 128){br.Close();throw new EndOfStreamException();}//文件头不全
			// The version is stored in Ins.fileVersion before dispatch, so it is set even when an
			// older reader takes over.
			int version = br.ReadInt32();Ins.fileVersion = version;
			if(version < 327 && version > 319)
			{
				return ReadXss320(tpl,br);
			}else if( version < 320 && version > 312)
			{
				return ReadXss315(tpl,br);
			}else if(version >327)
			{
				br.Close();
				MessageBox.Show("此文件由较高版本的 ExcelPlus 所创建，请用最新版本的 ExcelPlus 打开此文件","ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
				return false;
			}

			
			br.BaseStream.Seek(49,SeekOrigin.Current);
			int sheets = br.ReadByte();

			intFilePwd = br.ReadInt32();
			if(intFilePwd != 0){
				if(intFilePwd != Interaction.InputBox("请键入打开此文件的密码","密码保护","请在此键入密码",SystemInformation.VirtualScreen.Width/2-229,SystemInformation.VirtualScreen.Height/2-102).GetHashCode())
				{br.Close();return false;}
			}
			br.BaseStream.Seek(128,SeekOrigin.Begin);
			SheetsCount = sheets;
			FileFormatEnum = FileFormatEnum.XSS;
			MyGrid grid;
			
			DateTime time;
			int rows,cols;
			object[,] cells;
			ushort formulaLength;
			byte treesLength,monitorLength,subTalCondLength;
			Col col;
			int j,k,colLen,recordingFirstRow;
			object value=null;
			int counter,itemCount;
			Formula formula;
			Monitor monitor;
			MonitorItem monitorItem;
			SubTalCondition subTalCondition;
			int crossLength,noCrossLength;
			try{
				for(counter = 0;counter<sheets;counter++){
					br.BaseStream.Seek(49,SeekOrigin.Current);
					rows = br.ReadInt32();
					cols = br.ReadInt32();
					Ins.tempGridInfo.Rows = rows>36?rows+1:36;
					Ins.tempGridInfo.Cols = cols>18?cols+1:18;
					recordingFirstRow = br.ReadInt32();
					colLen = br.ReadInt32();
					treesLength = br.ReadByte();
					formulaLength = br.ReadUInt16();
					br.ReadUInt16();
					
					monitorLength = br.ReadByte();
					subTalCondLength = br.ReadByte();
					
					br.BaseStream.Seek(56,SeekOrigin.Current);
					Ins.tempGridInfo.title = new string(br.ReadChars(
						br.ReadByte()));
					
					// In this layout the size checks come after the title, and the library count
					// is checked at 4 bytes per entry.
					CheckCount(br, cols, 1);
					CheckCount(br, rows, Math.Max(cols - 1, 1));
					Ins.tempGridInfo.intLibs = new List<int>(CheckCount(br, br.ReadInt32(), 4));
					// A List built with a capacity reports exactly that capacity, and filling it
					// to that count does not grow it, so the loop reads exactly the stored number
					// of library ids.
					for(j=0;j<Ins.tempGridInfo.intLibs.Capacity;j++)
					{
						Ins.tempGridInfo.intLibs.Add(br.ReadInt32());
					}
					int lenColAligments = CheckCount(br, br.ReadInt32(), 3);

					Ins.tempGridInfo.colAligments = new Byte[lenColAligments+1];
					Ins.tempGridInfo.colWidths = new short[lenColAligments+1];

					
					for( j = 1; j<=lenColAligments;j++)
					{
						Ins.tempGridInfo.colAligments[j] = br.ReadByte();
						Ins.tempGridInfo.colWidths[j] = br.ReadInt16();
					}
					
					grid = new MyGrid(this);
					
					grid.RecordingFirstRow = recordingFirstRow;
					
					for(j=0;j<colLen;j++)
					{
						col = new Col();
						col.Id = br.ReadInt32();
						col.Num = br.ReadInt32();
						col.DataType = (DataTypeEnum)br.ReadByte();
						col.enumHeader = (DefinedHeaderEnum)br.ReadByte();
						br.BaseStream.Seek(8,SeekOrigin.Current);
						col.DecimalDigits = br.ReadByte();
						col.enumExSign = (ExSignEnum)br.ReadByte();
						col.TreeId = br.ReadByte();
						col.TreeLevel = br.ReadByte();
						col.FormulaId = br.ReadUInt16();
						// VoiceId takes one byte of what older layouts skip, and the gap shrinks
						// from 8 to 7, so column records keep the same size in all three layouts.
						col.VoiceId = br.ReadSByte();
						br.BaseStream.Seek(7,SeekOrigin.Current);
						grid.cols.Add(col);
					}

					AddTabPageGrid(tpl,grid);
					
					cells = new object[rows,cols];	
					for( k = 1; k < cols ; k++)
					{
						for( j = 0; j < rows ; j++)
						{
							switch((DataTypeEnum)br.ReadByte())
							{
								case DataTypeEnum.None:continue;
								case DataTypeEnum.富文本:continue;
								case DataTypeEnum.字符串:
									value = new string(br.ReadChars(br.ReadUInt16()));
									break;
								case DataTypeEnum.日期:
									value = DateTime.FromOADate(br.ReadDouble()).ToShortDateString();
									break;
								case DataTypeEnum.时间:
									time = DateTime.FromOADate(br.ReadDouble());
									value = time.ToLongTimeString();
									break;
								case DataTypeEnum.日期和时间:
									time = DateTime.FromOADate(br.ReadDouble());
									value = time.ToShortDateString() + ' ' + time.ToLongTimeString();
									break;
								case DataTypeEnum.数值:
									value = br.ReadDouble();
									break;
								default:continue;
							}
							cells[j,k] = value;
						}
					}
					if(treesLength>0)
					{
						grid.treeViews = new MyTreeViews();
						WriteReadTrees.ReadTrees(grid.treeViews,br,treesLength);
					}
					
					if(formulaLength > 0)
					{
						for(j=0;j<formulaLength;j++)
						{
							formula = new Formula();
							br.BaseStream.Seek(12,SeekOrigin.Current);
							formula.Type = (FormulaTypeEnum)br.ReadByte();
							formula.Id = br.ReadUInt16();
							br.BaseStream.Seek(15,SeekOrigin.Current);
							formula.Text = new string(br.ReadChars(br.ReadUInt16()));
							grid.formulas.Add(formula);
						}
					}
					
					
					if(monitorLength >0)
					{
						grid.monitors = new Monitors();
						for(j = 0 ; j < monitorLength ; j++)
						{
							monitor=new Monitor(grid);
							monitor.Id = br.ReadInt32();
							monitor.NameId = br.ReadInt32();
							monitor.ValueId = br.ReadInt32();
							monitor.controlTotal = br.ReadDouble();
							monitor.enumDateUnit = (DateUnitEnum)br.ReadInt32();
							itemCount = br.ReadInt32();
							br.BaseStream.Seek(4,SeekOrigin.Current);
							monitor.Text = new string(br.ReadChars(br.ReadInt32()));
							for(k=0;k<itemCount;k++)
							{
								monitorItem = new MonitorItem(monitor);
								monitorItem.HappenPeriod = new ValueRange(
									br.ReadDouble(),
									br.ReadDouble());
								monitorItem.SettingsValueRange = new ValueRange(
									br.ReadDouble(),
									br.ReadDouble());
								monitorItem.Phase = br.ReadDouble();
								br.BaseStream.Seek(24,SeekOrigin.Current);
								monitorItem.text = new string(br.ReadChars(br.ReadInt32()));
								monitor.KeyValueA.Add(monitorItem.text,monitorItem);
							}
							grid.monitors.Add(monitor);
						}
					}
					
					if(subTalCondLength>0)
					{
						grid.subTals = new SubTals();
						for(j=0;j<subTalCondLength;j++)
						{
							subTalCondition = new SubTalCondition();
							subTalCondition.C1 = br.ReadInt32();
							subTalCondition.C2 = br.ReadInt32();
							subTalCondition.C3 = br.ReadInt32();
							subTalCondition.C4 = br.ReadInt32();
							subTalCondition.Int1 = br.ReadInt32();
							subTalCondition.Int2 = br.ReadInt32();
							subTalCondition.IsAscending = br.ReadBoolean();
							subTalCondition.EnumSubTalRange = (SubTalRangeEnum)br.ReadInt32();
							br.BaseStream.Seek(35,SeekOrigin.Current);
							subTalCondition.Text = new string(br.ReadChars(br.ReadInt32()));
							grid.subTals.Add(subTalCondition);
						}
					}
					
					br.BaseStream.Seek(8,SeekOrigin.Current);
					
					grid.IsCross = br.ReadBoolean();
					grid.IsNoCross = br.ReadBoolean();
					
					
					crossLength = br.ReadInt32();
					noCrossLength = br.ReadInt32();
					br.BaseStream.Seek(14,SeekOrigin.Current);
					for(j = 0;j<crossLength;j++) {grid.intCrosses.Add(br.ReadInt32());}
					for(j=0;j<noCrossLength;j++){grid.intNoCrosses.Add(br.ReadInt32());}
					try
					{
						for( j = 0 ; j<rows ; j++)
						{
							for(k = 1;k<cols;k++)
							{
								if(cells[j,k] != null){grid.Cell(j,k).Text = Convert.ToString(cells[j,k]);}
							}
						}
					}catch(Exception ex)
					{
						cells = null;
						br.Close();
						MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
						return false;
					}
					grid.AfterLoadData();
				}
			}catch(Exception ex)
			{
				cells = null;
				br.Close();
				MessageBox.Show(ex.ToString(),"ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
				return false;
			}	
			
			cells = null;
			br.Close();
			return true;
		}

		/// <summary>
		/// Rejects a count that is negative or whose count × size bytes exceed what is left in the
		/// stream, before a buffer of that size is built: with 1000 bytes left, 300 entries of 4
		/// bytes need 1200 and throw InvalidDataException. The product is a long because size is a
		/// long.
		/// </summary>
		private static int CheckCount(BinaryReader br, int count, long size)
		{
			if(count < 0 || count * size > br.BaseStream.Length - br.BaseStream.Position)
				throw new InvalidDataException();
			return count;
		}

		/// <summary>
		/// Maps byte codes 2 and 4 to 10 to the numeric type and casts every other code, 3
		/// included, straight to DataTypeEnum: 7 gives 数值 and 3 gives (DataTypeEnum)3.
		/// </summary>
		DataTypeEnum GetNewDataType(byte d)
		{
			switch(d)
			{
				case 2:case 4:case 5:case 6:case 7:case 8:case 9:case 10:
					return DataTypeEnum.数值;
				case 3:
				default:
					return (DataTypeEnum)d;
			}
		}

		/// <summary>
		/// Writes every tab as a sheet of a new .xls workbook through NPOI, turning each cell's
		/// text into a number, a date or a string. It returns false only when the file cannot be
		/// opened; FileMode.Create empties an existing file.
		/// </summary>
		protected internal bool WriteXls()
		{
			FileStream fs;
			try
			{
				fs = File.Open(stringFullFileName, FileMode.Create);
			}catch
			{return false;}
			HSSFWorkbook workbook=new HSSFWorkbook();
			HSSFSheet hssfsheet = null;
			HSSFCell cell;
			HSSFRow row;
			HSSFCellStyle hssfstyle = (HSSFCellStyle)workbook.CreateCellStyle();
			HSSFDataFormat format = (HSSFDataFormat)workbook.CreateDataFormat();
			// One shared date style is created for the workbook and applied to every cell that
			// parses as a date.
			hssfstyle.DataFormat = format.GetFormat("yyyy-mm-dd");
			foreach (TabPageGrid tab in TabControl.TabPages) {
				hssfsheet = (HSSFSheet)workbook.CreateSheet(tab.Text);
				hssfsheet.DefaultRowHeight = 15*19;
				Position position = tab.Grid.LastDataPosition;
				// At most 252 columns are written per sheet, whatever the grid holds.
				if(position.Col >252) position.Col = 252;
				// Grid row i + 1 and column j + 1 go to sheet row i and column j, so the grid's
				// header row 0 and column 0 are not exported.
				for (int i = 0; i < position.Row ; i++)
				{
					row = (HSSFRow)hssfsheet.CreateRow(i);
					for (short j = 0; j < position.Col; j++)
					{
						string text = tab.Grid.Cell(i + 1, j + 1).Text;
						if (!String.IsNullOrEmpty(text))
						{
							cell = (HSSFCell)row.CreateCell(j);
							cell = new HSSFCell(workbook, hssfsheet, i, j);
							double value;
							DateTime time;
							// A number is tried before a date, both in the current culture: "3.50"
							// becomes 3.5, text that parses only as a date gets the date style,
							// and anything else is stored as a string.
							if(double.TryParse(text,out value))
							{cell.SetCellValue(value);}
							else if( DateTime.TryParse(text,out time))
							{
								cell.SetCellValue(time);
								cell.CellStyle  = hssfstyle;
							}
							else cell.SetCellValue( text);
						}
					}
				}
				for (short j = 0; j< position.Col; j++)
				{
					// Column widths are the grid widths scaled by a fixed factor, under the same
					// 252-column cap.
					hssfsheet.SetColumnWidth(j, (int)(tab.Grid.Column(j + 1).Width * 31.8));
				}
			}
			workbook.Write(fs);
			workbook.Close();
			fs.Close();
			return true;
		}
		
		/// <summary>
		/// Writes all tabs in the layout the current ReadXss path reads: a 128-byte file header
		/// with version 327, the sheet count and the stored password value, then per sheet a
		/// header, the column layout, cells column by column, trees, formulas, monitors, subtotals
		/// and a trailer, each gap the same size the reader skips. A pos of (-1,-1) writes each
		/// sheet up to its own last data row and column; other values apply the same extent to
		/// every sheet. Afterwards it may copy the result into the backup database, and the writer
		/// is closed on every path once the file is open.
		/// </summary>
		public bool WriteXss(string stringFullFileName, Position pos)
		{
			FileStream fs;
			try
			{
				fs = File.Open(stringFullFileName, FileMode.OpenOrCreate);
			}catch
			{return false;}
			
			BinaryWriter br = new BinaryWriter(fs);
			// OpenOrCreate keeps the old bytes, so the length is cut to 0 first; otherwise a
			// shorter save would leave the tail of the previous file behind.
			br.BaseStream.SetLength(0);
			
			br.Write(327);
			// The 49-byte gap after the version matches the reader's skip; the sheet count is cast
			// to a byte, so the header records at most 255 sheets.
			br.Seek(49,SeekOrigin.Current);
			br.Write((byte)TabControl.TabPages.Count);
			br.Write(intFilePwd);
			
			br.Seek(128,SeekOrigin.Begin);
			int k;
			string text;
			double value;
			MyGrid grid;
			Position position;
			Col c;
			int j;
			try{
			foreach (TabPageGrid t in TabControl.TabPages) {
				grid = t.Grid;
				// -1 in either coordinate stands for that sheet's own last data row or column.
				if(pos.Row == -1){
					position.Row = grid.LastDataRow;
				}else{
					position.Row = pos.Row;
				}
				if(pos.Col == -1){
					position.Col = grid.LastDataCol;
				}else{
					position.Col = pos.Col;
				}
				
				br.Seek(49,SeekOrigin.Current);
				// Counts are written one larger than the last index: data up to row 20 and column
				// 5 is stored as 21 and 6, and the reader's loops then cover rows 0 to 20 and
				// columns 1 to 5.
				br.Write(position.Row+1);
				br.Write(position.Col+1);
				br.Write(grid.RecordingFirstRow);
				br.Write(grid.cols.Count);
				br.Write((byte)grid.treeViews.Count);
				br.Write((ushort)grid.formulas.Count);
				br.Write((ushort)0);
				
				if(grid.monitors == null){
					br.Write((byte)0);
				
				}else {
					br.Write((byte)grid.monitors.Count);
				}
				if(grid.subTals == null){
					
					br.Write((byte)0);
				}else
					br.Write((byte)grid.subTals.Count);
				br.Seek(56,SeekOrigin.Current);
				// A null tab title is replaced by an empty one so its length byte can be written;
				// the length is in characters, matching the reader's ReadChars count.
				if(grid.Parent.Text ==null)
					grid.Parent.Text = "";
				br.Write((byte)grid.Parent.Text.Length);
				br.Write(grid.Parent.Text.ToCharArray());
				
				br.Write(grid.intLibs.Count);
				foreach (int i in grid.intLibs) {
					br.Write(i);
				}
				// The alignment count is the written column count, so columns past position.Col
				// keep no width or alignment in the file.
				br.Write(position.Col);
				for(k=1;k<=position.Col;k++)
					{
						br.Write((byte)grid.Column(k).Alignment);
						br.Write(grid.Column(k).Width);
					}
				// Columns are sorted with the Cols instance as its own comparer, and their records
				// are written in that sorted order.
				grid.cols.Sort(grid.cols);
				foreach (Col column in grid.cols) {
					br.Write(column.Id);
					br.Write(column.Num);
					br.Write((byte)column.DataType);
					br.Write((byte)column.enumHeader);
					br.BaseStream.Seek(8,SeekOrigin.Current);
					br.Write(column.DecimalDigits);
					br.Write((byte)column.enumExSign);
					br.Write(column.TreeId);
					br.Write(column.TreeLevel);
					br.Write(column.FormulaId);
					br.Write(column.VoiceId);
					br.BaseStream.Seek(7,SeekOrigin.Current);
				}
					// Cells follow column by column from 1 to position.Col, each column holding
					// rows 0 to position.Row, the order the reader expects; a column without a Col
					// definition is written as text cell by cell.
					for(j=1;j<position.Col+1;j++)
					{
						c = grid.cols.GetColByNum(j);
						if( c== null) {
							{
								for( k = 0; k < position.Row + 1 ; k++)
								{
									text = grid.Cell(k,j).Text;
									WriteString(br,text);

								}
							}
							continue;
						}
						// Typed columns try to store each cell in their type and fall back to a
						// string record when parsing throws, so a date column holding "abc" keeps
						// that text; an empty cell fails to parse and becomes a bare None byte
						// through WriteString.
						switch (c.DataType )
						{
							case DataTypeEnum.富文本:goto case DataTypeEnum.字符串;
							case DataTypeEnum.日期:
								for( k = 0; k < position.Row + 1 ; k++)
								{
									text = grid.Cell(k,j).Text;
									
									try{
										DateTime dt = DateTime.Parse(text);
										value = dt.ToOADate();
										br.Write((byte)DataTypeEnum.日期);
										br.Write(value);
									}
									catch{WriteString(br,text);}
								}
								break;
							case DataTypeEnum.时间:
								for(k = 0 ;k<position.Row +1 ; k++)
								{
									text = grid.Cell(k,j).Text;
									
									try{
										DateTime dt = DateTime.Parse(text);
										value = dt.ToOADate();
										br.Write((byte)DataTypeEnum.时间);
										br.Write(value);
									}
									catch{	WriteString(br,text);}
								}break;
									case DataTypeEnum.日期和时间:
									for( k = 0; k < position.Row + 1 ; k++)
									{
										text = grid.Cell(k,j).Text;
										
										try{
											value = DateTime.Parse(text).ToOADate();
											br.Write((byte)DataTypeEnum.日期和时间);
											br.Write(value);
										}
										catch{	WriteString(br,text);}
									}
									break;
							case DataTypeEnum.字符串:
								for( k = 0; k < position.Row + 1 ; k++)
								{
									text = grid.Cell(k,j).Text;
									WriteString(br,text);
								}
									break;
								// Numbers are parsed in the current culture and stored as doubles,
								// so "12.50" is written as 12.5 and comes back as "12.5".
								case DataTypeEnum.数值:
								for( k = 0; k < position.Row + 1 ; k++)
								{
									text = grid.Cell(k,j).Text;
										
										try{
											value = double.Parse(text);
											br.Write((byte)DataTypeEnum.数值);
											br.Write(value);
										}
										catch{WriteString(br,text);}
									}
									break;
								default:goto case DataTypeEnum.字符串;
						}
					}
					
					
					// Trees, formulas, monitors and subtotals follow in the order the reader reads
					// them; formula texts carry a UInt16 length, monitor and subtotal texts an
					// Int32 length.
					WriteReadTrees.WriteTrees(grid.treeViews,br);
					
					for( k = 0 ; k < grid.formulas.Count ; k++)
					{
						br.BaseStream.Seek(12,SeekOrigin.Current);
						br.Write((byte)grid.formulas[k].Type);
						br.Write(grid.formulas[k].Id);
						br.BaseStream.Seek(15,SeekOrigin.Current);
						br.Write((ushort)grid.formulas[k].Text.Length);
						br.Write(grid.formulas[k].Text.ToCharArray());
					}
					

					if(grid.monitors!= null){
						foreach (Monitor mon in grid.monitors) {
							br.Write(mon.Id);
							br.Write(mon.NameId);
							br.Write(mon.ValueId);
							br.Write(mon.controlTotal);
							br.Write((int)mon.enumDateUnit);
							br.Write(mon.KeyValueA.Count);
							br.Seek (4, SeekOrigin.Current);
							br.Write(mon.Text.Length);
							br.Write(mon.Text.ToCharArray());
							
							// Each item is written under its key, and that key text is what the
							// reader uses as the item's text and key.
							foreach(string key in mon.KeyValueA.Keys)
							{
								br.Write(mon.KeyValueA[key].HappenPeriod.min);
								br.Write(mon.KeyValueA[key].HappenPeriod.max);
								br.Write(mon.KeyValueA[key].SettingsValueRange.min);
								br.Write(mon.KeyValueA[key].SettingsValueRange.max);
								br.Write(mon.KeyValueA[key].Phase);
								br.Seek(24,SeekOrigin.Current);
								br.Write(key.Length);
								br.Write(key.ToCharArray());
							}
						}
					}
					if(grid.subTals!=null){
						foreach(SubTalCondition s in grid.subTals){
							br.Write(s.C1);
							br.Write(s.C2);
							br.Write(s.C3);
							br.Write(s.C4);
							br.Write(s.Int1);
							br.Write(s.Int2);
							br.Write(s.IsAscending);
							br.Write((int)s.EnumSubTalRange);
							br.Seek(35,SeekOrigin.Current);
							br.Write(s.Text.Length);
							br.Write(s.Text.ToCharArray());
						}
					}
					
					// The trailer mirrors the reader: an 8-byte gap, two flags, two counts, a
					// 14-byte gap and then the lists.
					br.Seek(8,SeekOrigin.Current);
					br.Write(grid.IsCross);
					br.Write(grid.IsNoCross);
					br.Write(grid.intCrosses.Count);
					br.Write(grid.intNoCrosses.Count);
					br.Seek(14,SeekOrigin.Current);
					foreach (int r in grid.intCrosses) {
						br.Write(r);
					}
					foreach (int r in grid.intNoCrosses) {
						br.Write(r);
					}
			}
			// The backup check runs after every sheet is written and before the writer closes,
			// because Backup reads the just-written bytes back from this same stream.
			if(CheckBackup())
			{
				CheckBackupFile();
				Backup(br);
				isHaveBackup = true;
			}
			}finally{br.Close();}
			return true;
		}
		void CheckBackupFile()
		{
			// Creates the backup folder, the SQLite database file and its backup table only when
			// the file is missing; an existing file is used as it is. Backup stores the full path
			// in wjm, the OA save time in xgsj, the byte size in wjdx and the file bytes in wjl.
			if(!File.Exists(Ins.stringBackupFolder + "\\ExcelPlus_Backup.mdb"))
			{
				if(!Directory.Exists(Ins.stringBackupFolder))
				{ Directory.CreateDirectory(Ins.stringBackupFolder);} //生成ExcelPlus_Backup.mdb数据库文件
				SQLiteConnection.CreateFile(Ins.stringBackupFolder + "\\ExcelPlus_Backup.mdb");
				SQLiteConnection conn=new SQLiteConnection();
				SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
				sb.DataSource = Ins.stringBackupFolder + "\\ExcelPlus_Backup.mdb";//获取或设置到存储的文件的名称
				conn.ConnectionString = sb.ToString();
				conn.Open();
				SQLiteCommand cmd=new SQLiteCommand(conn);
				cmd.CommandText = "CREATE TABLE backup(id INTEGER PRIMARY KEY AUTOINCREMENT ,wjm,xgsj,wjdx,wjl blob)";
				cmd.ExecuteNonQuery();
				conn.Close();
			}
		}
		/// <summary>
		/// 判断是否需要备份文件
		/// </summary>
		bool CheckBackup()
		{
			// Returns true as soon as one tab has at least 10 operations since its last save and a
			// last data row no more than 10 below InitialDataRows, and among those recent undo
			// entries either five or more inputs or any paste, replace, drag or sort: 12
			// operations with 6 inputs qualify, 12 with 4 inputs and nothing else do not.
			int advance;//操作数累加
			int typeAddCounter;//输入数据的次数累加
			int typeModifyCounter;//修改数据的次数累加
			int rowAddCounter;//增加的行数
			Operate[] ops;

			foreach (TabPageGrid tab in TabControl.TabPages) {

				advance = tab.Grid.OpCount - tab.Grid.OpCountSaved;
				if(advance>=10)//操作次数超过10
				{

					rowAddCounter = tab.Grid.LastDataRow - tab.Grid.InitialDataRows;
					// -10 lets a tab that lost up to ten rows since loading still qualify; a tab
					// that shrank further is skipped.
					if(rowAddCounter >=-10)
					{
						typeAddCounter = 0;typeModifyCounter = 0;
						ops = tab.Grid.Undo.ToArray();
						// Only as many entries of Undo.ToArray() as there were operations since
						// the save are scanned, bounded by the array length.
						for (int i = 0; i < Math.Min(advance, ops.Length); i++) {
							switch (ops[i].Name) {
								case OpName.Input:
								case OpName.AutoInput:
									typeAddCounter++;
									break;
								case OpName.Paster:
								case OpName.Replace:
								case OpName.ReplaceAll:
								case OpName.RangeDrag:
								case OpName.Sort:
									typeModifyCounter ++;
									break;
								default:
									break;
							}
						}
						if(typeAddCounter >=5 || typeModifyCounter >=1)
							return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Keeps up to 10 backup rows per file path: with fewer than 10 it inserts the whole
		/// written file, otherwise it overwrites the row with the earliest xgsj. The bytes come
		/// from the writer's own stream, rewound to 0 and read to its length.
		/// </summary>
		void Backup(BinaryWriter br)
		{
			
			SQLiteConnection conn=new SQLiteConnection();
			SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder();
			sb.DataSource = Ins.stringBackupFolder + "\\ExcelPlus_Backup.mdb";//获取或设置到存储的文件的名称
			conn.ConnectionString = sb.ToString();
			conn.Open();
			SQLiteCommand cmd=new SQLiteCommand(conn);
			SQLiteDataReader read;
			cmd.CommandText = "SELECT COUNT(*) FROM backup WHERE wjm = @stringFullFileName ";//查询存在记录数
			cmd.Parameters.AddWithValue("@stringFullFileName",stringFullFileName);
			read = cmd.ExecuteReader();
			int backupAddress=0;//查询结果记录数
			while (read.Read())
			{
				backupAddress=Convert.ToInt32(read.GetValue(0));
			}
			read.Close();
			byte[] buffer;
			double time=DateTime.Now.ToOADate();
			// The size is taken before reading, and the BinaryReader over the same stream is not
			// disposed, so the stream stays open for WriteXss's finally block to close.
			int size=(int)br.BaseStream.Length;//备份文件大小
			BinaryReader brRead=new BinaryReader(br.BaseStream);//打开excelplus存储流进行读操作
			br.BaseStream.Position=0;
			buffer=brRead.ReadBytes(size);//读取整个excelplus存储流
			// With 10 or more rows for this path, the first id in ascending xgsj order is updated
			// in place, so the row count for the path does not grow further.
			if(backupAddress<10){//数据库中存在备份记录小于10
				//插入文件信息及文件本身至数据库中
				cmd.CommandText = "INSERT INTO backup(wjm,xgsj,wjdx,wjl) VALUES(@stringFullFileName,@t,@s,@buffer)";
				cmd.Parameters.AddWithValue("@stringFullFileName",stringFullFileName);
				cmd.Parameters.AddWithValue("@t",time);
				cmd.Parameters.AddWithValue("@s",size);
				cmd.Parameters.AddWithValue("@buffer",buffer);
				cmd.ExecuteNonQuery();
				conn.Close();
			}else{
				//选择备份时间最早的数据库记录
				cmd.CommandText = "SELECT id FROM backup WHERE wjm = @stringFullFileName ORDER BY xgsj ASC";
				read = cmd.ExecuteReader();
				read.Read();
				backupAddress=read.GetInt32(0);
				read.Close();
				//覆盖最早的数据库记录
				cmd.CommandText = "UPDATE backup SET xgsj = @t,wjdx =@s,wjl = @buffer WHERE id = @n ";
				cmd.Parameters.AddWithValue("@t",time);
				cmd.Parameters.AddWithValue("@s",size);
				cmd.Parameters.AddWithValue("@buffer",buffer);				
				cmd.Parameters.AddWithValue("@n",backupAddress);		
				cmd.ExecuteNonQuery();
				conn.Close();
			}
		}
		/// <summary>
		/// Saves to the current path with each sheet's own data extent.
		/// </summary>
		protected internal bool WriteXss()
		{
			return WriteXss(stringFullFileName ,new Position(-1,-1));
		}

		protected internal void AddTabPageGrid(bool tpl,MyGrid grid)
		{
			// Wraps a grid in a new tab and adds it to the child window, taking the title, row
			// count and column count from Ins.tempGridInfo, so callers must fill those first. For
			// templates the document path is replaced by a fresh untitled .xss name on each call,
			// so a later save goes to that name rather than the template.
			grid.AutoRedraw = false;
			grid.ContextMenuStrip = form.contextMenuStrip_Main;
			grid.Dock = DockStyle.Fill;
			// A failure setting AllowDrop is ignored so the tab is still added.
			try{grid.AllowDrop = true;}catch{}
			if(tpl)
				stringFullFileName = "未命名" + Ins.NewNum + ".xss";
			TabPageGrid tab = new TabPageGrid(fGrid.tabControl1, Ins.tempGridInfo.title);
			tab.Grid = grid;
			grid.Parent = tab;
			grid.Rows = Ins.tempGridInfo.Rows;
			grid.Cols = Ins.tempGridInfo.Cols;
			fGrid.tabControl1.AddTabPage(tab);
		}

		protected internal void InsertSheet()
		{
			// Adds an empty 36 by 18 sheet with a generated name at the selected index, setting
			// the grid up directly instead of through Ins.tempGridInfo; raising opCount marks the
			// document as changed.
			MyGrid grid = new MyGrid(this);
			grid.AutoRedraw = false;
			grid.Dock = DockStyle.Fill;
			grid.Rows  = 36;
			grid.Cols = 18;
			grid.ContextMenuStrip = form.contextMenuStrip_Main;
			try{grid.AllowDrop = true;}catch{}
			TabPageGrid tab = new TabPageGrid(fGrid.tabControl1, TabControl.CreateName);
			tab.Grid = grid;
			grid.Parent = tab;
			grid.AfterLoadData();
			TabControl.InsertTabPage(TabControl.SelectedIndex, tab);
			opCount++;
		}
		protected internal void DeleteSheet()
		{
			// Asks for confirmation only when the selected sheet has data rows; opCount rises only
			// when the tab count actually dropped, so a removal the tab control did not carry out
			// leaves the document unchanged.
			if(SelectedGrid.LastDataRow > 0){
			if(DialogResult.Cancel == MessageBox.Show("要删除的工作表可能存在数据，确定删除吗？","ExcelPlus",MessageBoxButtons.OKCancel,MessageBoxIcon.Question))
					return;}
			int sheets = TabControl.TabPages.Count;
			TabControl.RemoveTabPage(TabControl.SelectedIndex);
			if(TabControl.TabPages.Count < sheets)
			opCount ++;
		}

		protected internal bool CheckFileFormat{
			get{
				// Inverted sense: false for an .xss path, true after a warning for any other
				// extension, so callers stop when it returns true.
				if(Extension == ".xss")
					return false;
				MessageBox.Show("该操作仅对 \".xss\"文件格式有效，请先把文档另存为 .xss文件格式","ExcelPlus",MessageBoxButtons.OK,MessageBoxIcon.Question);
				return true;
				}
		}
		
/// <summary>
		/// 读取分隔符文本文件
		/// </summary>
		/// <param name="input">输入字符串</param>
		/// <param name="cells">输出字符串(数组存储)</param>
		protected internal void ReadTxt(string input,ref  string[ , ] cells)
		{
			// Zero-based form of the text parser: it builds a buffer of exactly rows × columns and
			// fills it from [0,0], so "a\tb\r\nc" gives a 2 by 2 buffer with [0,0]="a", [0,1]="b"
			// and [1,0]="c". The input must be non-empty and hold at least one character that is
			// not a line break, since its scans index the string directly.
			if(input.IndexOf('\r') < 0) input = input.Replace('\n','\r');
			if(input[input.Length-1] != '\r' && input[input.Length-1] != '\n')
				input +='\r';
						
			string str;
			char ch;
			int pos,row,col=0,tabs=0;
			pos = 0;row = 0 ;col = 0;
			int j=0;
			while(input[j]=='\r' || input[j]=='\n')j++;
			pos = j;
			while(input[pos] != '\r' && input[pos] != '\n')
			{
				if(input[pos]=='\t')col++;
				pos ++;
			}	col++;
			pos = j;
			while(pos < input.Length)
			{
				if(input[pos]=='\r'){row++;tabs=0;}
				if(input[pos]=='\t' && ++tabs >= col) col = tabs+1;//列数取最宽的行
				pos ++;
			}
			cells = new string[row,col];
			pos=j;
			row = 0;
			col=0;
			str = null;
			while(pos < input.Length)
			{
				ch = input[pos];
				switch (ch) {
					case '\r':
						cells[row,col]=str;
						row++;col=0;
						str = null;
						break;
					case '\n':
						break;
					case '\t':
						cells[row,col]=str;
						col++;
						str = null;
						break;
					default:str+=ch;
						break;
				}
				pos ++;
			}
		}

		/// <summary>
		/// 录入数据过程中结束当前cell的编辑
		/// </summary>
		protected internal void EndCurrentEdit()
		{
			// Acts only when a single non-header cell is selected: moving focus to cell (0,0) and
			// then reselecting the same cell ends any edit in progress there, with redraw held off
			// so the jump is not painted.
			if(SelectedGrid.ActiveCell.Row !=0 && SelectedGrid.Selection.FirstRow == SelectedGrid.Selection.LastRow && SelectedGrid.Selection.FirstCol == SelectedGrid.Selection.LastCol){
				SelectedGrid.AutoRedraw = false;
				Position act = new Position(SelectedGrid.ActiveCell.Row,SelectedGrid.ActiveCell.Col);
				SelectedGrid.Cell(0,0).SetFocus();
				SelectedGrid.Range(act.Row,act.Col,act.Row,act.Col).SelectCells();
				SelectedGrid.AutoRedraw = true;
				SelectedGrid.Refresh();
			}
		}

		/// <summary>
		/// 应用环境设置
		/// </summary>
		protected internal void ApplySettings(){
			// Applies the configured content font to the selected grid and the header font to row
			// 0, columns 1 to Cols - 1, then fits column widths; other tabs are left as they are.
			SelectedGrid.DefaultFont = Ins.fontContent;
			SelectedGrid.Range(0,1,0,SelectedGrid.Cols-1).Font = Ins.fontHeader;
			SelectedGrid.AutoColumnWidth();
		}
		public void ResetOperatorMenu(){
			// Clears the undo and redo preparation flags on every tab, then lets the selected grid
			// refresh its feedback.
			foreach (TabPageGrid tab in TabControl.TabPages) {
				tab.Grid.isPrepareRedo = false;
				tab.Grid.isPrepareUndo = false;
			}
			SelectedGrid.FeedBack();
		}
		/// <summary>
		/// 保存文件
		/// </summary>
		/// <param name="saveAs">如果为true，文件另存为文件对话框；如果为false,如果文件已被命名，则不显示另存为文件对话框</param>
		protected internal bool Save(bool saveAs){

			// Ends the active edit first, so text still in the cell editor is part of what gets
			// written.
			EndCurrentEdit();

			if(SaveFile(saveAs))
			{
				// Only after a successful write are all grid counters and the document counter
				// marked as saved, which clears the " *" mark and IsDocumentChanged.
				foreach (TabPageGrid tab in TabControl.TabPages) {
					tab.Grid.opCountSaved =tab.Grid.opCount ;
				}
				opCountSaved = opCount;
				fGrid.Text = FullFileName;
				if(isHaveBackup)
					frmMain.label_Common.Text="已保存的项，已备份";
				else
					frmMain.label_Common.Text="已保存的项";
				isHaveBackup = false;
				isNamed = true;
				try
				{
					// Deletes the temporary copy StartSaveFile made of the previous file; a
					// missing copy or a failed delete is ignored.
					File.Delete(Application.StartupPath + "\\Temporary Files\\"+ Ins.FileToTemporary(stringFullFileName));
				}catch{}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 文件另存为
		/// </summary>
		protected internal void SaveAs(){
			Save(true);
		}
		
		#region 获取文件路径及未命名文件新名
/// <summary>
		/// 获取文件名(包括扩展名)
		/// </summary>
		/// <param name="fullFileName">包含路径的文件名</param>
		private string GetFileName(string fullFileName)
		{
			// Returns the name with extension of the document's current path.
			FileInfo fi=new FileInfo(stringFullFileName);
			return fi.Name;
		}
/// <summary>
		/// 获取文件路径
		/// </summary>
		/// <param name="fullFileName">包含路径的文件名</param>
		private string GetDirectory(string fullFileName)
		{
			// Returns the folder part of the document's current path.
			FileInfo fi=new FileInfo(stringFullFileName);
			return fi.DirectoryName;
		}

		/// <summary>
		/// Maps the save dialog's 1-based FilterIndex to an extension: 2 gives ".xls", and anything
		/// outside 1 to 5 gives null.
		/// </summary>
		private string GetFileExtendName(int index)
		{
			switch (index) {
				case 1:
					return ".xss";
				case 2:
					return ".xls";
				case 3:
					return ".pdf";
				case 4:
					return ".html";
				case 5:
					return ".txt";
				default:
					break;
			}
			return null;
		}
		private string GetFileExtendName(string fullFileName)
		{
			FileInfo fi=new FileInfo(stringFullFileName);
			return fi.Extension;
		}
		#endregion
		/// <summary>
		/// 保存文件的By Other System的文件格式
		/// </summary>
		private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
		{
			// Checks the name chosen in the save dialog; setting e.Cancel keeps the dialog open
			// for another choice. A name without a dot gets the selected filter's extension, so
			// "report" with filter 2 becomes "report.xls" in the same folder.
			if(e.Cancel) return;
			stringFullFileName = form.saveFileDialog1.FileName;
			
			if(!GetFileName(stringFullFileName).Contains("."))
			{
				stringFullFileName = GetDirectory(stringFullFileName) + "\\"+GetFileName(stringFullFileName) + GetFileExtendName(form.saveFileDialog1.FilterIndex);
			}
			// Paths containing $ or # are refused and the dialog stays open.
			if(stringFullFileName.IndexOfAny(new char[2]{'$','#'}) != -1)
			{
				MessageBox.Show(Ins.fM,"文件名或文件夹名称中不能包含下列特殊字符：\r\n#\r\n$",stringFullFileName,MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
				e.Cancel = true; 
				return;
			}
			// An existing file must be confirmed, and answering No keeps the dialog open. On
			// acceptance the handler removes itself; the later removal in SaveFile then has no
			// effect, since removing a handler that is not attached does nothing.
			if(File.Exists(stringFullFileName))
			{
				if(DialogResult.No == MessageBox.Show("\"" + stringFullFileName + "\" 已存在。\r您要替换它吗？", "ExcelPlus",MessageBoxButtons.YesNo,MessageBoxIcon.Question))
				{
					e.Cancel = true;
					return;
				}
				e.Cancel = false;
				((SaveFileDialog)sender).FileOk -= new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
			} else
			{
				e.Cancel = false;
				((SaveFileDialog)sender).FileOk -= new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
			}
		}
		private bool SaveFile(bool saveAs)
		{
			// Shows the save dialog when the document has no name yet or saveAs is set, otherwise
			// writes to the current path. The dialog is prefilled with the file name minus its
			// extension, and the old path is put back when the dialog is cancelled, since the
			// FileOk handler may already have changed it.
			if(isNamed == false || saveAs)
			{
				// The handler is attached only for this dialog and detached as soon as it closes.
				form.saveFileDialog1.FileOk += new CancelEventHandler(saveFileDialog1_FileOk);
				form.saveFileDialog1.FileName = GetFileName(stringFullFileName).Replace(GetFileExtendName("."+stringFullFileName ),"");
				string name = stringFullFileName;
				DialogResult result = form.saveFileDialog1.ShowDialog();
				form.saveFileDialog1.FileOk -= new CancelEventHandler(saveFileDialog1_FileOk);
				if(DialogResult.OK == result)
				{
					form.Refresh();
					return  StartSaveFile();
				}else {stringFullFileName = name; return false;}
			}
			return StartSaveFile();
		}
		/// <summary>
		/// 文件保存
		/// </summary>
		private bool StartSaveFile()
		{
			// Copies the existing file into the Temporary Files folder under the startup path
			// before overwriting it, ignoring copy failures, then picks a writer by lower-cased
			// extension. The .pdf, .html and .txt outputs hold only the selected sheet, and an
			// unknown extension returns false.
			if(!Directory.Exists(Application.StartupPath + "\\Temporary Files\\")){
				Directory.CreateDirectory(Application.StartupPath + "\\Temporary Files\\");}
			try
			{
				if(File.Exists(stringFullFileName))
				{
					// An existing path containing $ or # stops the save before anything is
					// written.
					if(stringFullFileName.IndexOfAny(new char[2]{'$','#'}) != -1)
					{
						MessageBox.Show("文件名或文件夹名称不能包含下列字符：\r\n #或$",
					                	"ExcelPlus",MessageBoxButtons.OKCancel,MessageBoxIcon.Question);
						return false;
					}
					string tempfilename = Application.StartupPath + "\\Temporary Files\\"+ Ins.FileToTemporary(stringFullFileName);
					try
					{
					
						File.Copy(stringFullFileName, tempfilename, true);
						
					}catch{}
				}
			}catch{}

		switch (GetFileExtendName(stringFullFileName).ToLower())
			{
				case ".xss":
				// A RecordingFirstRow of 0 on the selected grid is raised to 1 before an .xss
				// write.
				if(RecordingFirstRow == 0)
				SelectedGrid.RecordingFirstRow = 1;
					return WriteXss();
				case ".xls":
					return WriteXls();
				case ".pdf":
					return  SelectedGrid.ExportToPDF(stringFullFileName);
				case ".html":
					return SelectedGrid.ExportToHTML(stringFullFileName);
				case ".txt":
					WriteTxt();
					return WriteTxt();
				default:break;
			}
			return false;


			
		}
/// <summary>
		/// 保存当前grid为文本文档
		/// </summary>
		protected internal bool WriteTxt()
		{
			// Writes the selected sheet's rows 1 to LastDataRow and columns 1 to LastDataCol with
			// Encoding.Default, putting a tab after every cell, the last included, and CR LF after
			// each row. A 2 by 2 sheet holding a, b, c, d becomes "a\tb\t\r\nc\td\t\r\n", which
			// ReadTxt reads back with an extra empty third column.
			FileStream fs;
			try
			{
				fs = File.Open(stringFullFileName, FileMode.OpenOrCreate);
			}catch
			{return false;}
			BinaryWriter bw = new BinaryWriter(fs,Encoding.Default);
			// Truncated first so a shorter text leaves none of the old file's bytes behind.
			bw.BaseStream.SetLength(0);
			Position position = new Position(SelectedGrid.LastDataRow,SelectedGrid.LastDataCol);
			int i , j;
			for(i = 1; i<position.Row+1;i++)
			{
				for(j = 1 ; j<position.Col+1;j++)
				{
					bw.Write(SelectedGrid.Cell(i,j).Text.ToCharArray());
					bw.Write('\t');
				}
				bw.Write('\r');
				bw.Write('\n');
			}
			bw.Close();
			return true;
		}
		/// <summary>
		/// 写入字符串
		/// </summary>
		/// <param name="br">文件的二进制内容</param>
		/// <param name="str">要写入文件的字符串</param>
		protected internal void WriteString(BinaryWriter br,string str)
		{
			// Empty text is stored as a single None type byte, which the reader skips; other text
			// as the string type byte, a UInt16 character count and the characters, so "abc" takes
			// 1 + 2 + 3 bytes when each character encodes to one byte.
			if(str.Length > 0){
				br.Write((byte)DataTypeEnum.字符串);
				br.Write((ushort)str.Length);
				br.Write(str.ToCharArray());
			}else {
				br.Write((byte)DataTypeEnum.None);
			}
		}
		
		/// <summary>
		/// 禁用 或启用grid右键菜单
		/// </summary>
		protected internal void CheckContentMenu()
		{
			// Disables the grid's context menu while the active cell is in header row 0.
			if(SelectedGrid.ActiveCell.Row == 0)
			{
				form.contextMenuStrip_Main.Enabled = false;
			}else form.contextMenuStrip_Main.Enabled = true;


			// The Rectangle only carries four numbers: X is the first row, Y the first column,
			// Width the last row and Height the last column.
			Rectangle selection = new Rectangle(SelectedGrid.Selection.FirstRow,SelectedGrid.Selection.FirstCol,SelectedGrid.Selection.LastRow,SelectedGrid.Selection.LastCol);
			// Width - X + 2 equals Rows when the selection spans every data row, since row 0 is
			// the header: in a 36-row grid, rows 1 to 35 give 35 - 1 + 2 = 36. Insert and delete
			// are enabled only when exactly one direction is fully spanned, that is whole rows or
			// whole columns are selected, and disabled when both or neither are.
			if(selection.Width-selection.X+2 == SelectedGrid.Rows && selection.Height-selection.Y + 2 == SelectedGrid.Cols)
			{

				SetInsertDeleteEnabled(false);

			}else if(selection.Width-selection.X+2 == SelectedGrid.Rows || selection.Height-selection.Y + 2 == SelectedGrid.Cols)
			{

				SetInsertDeleteEnabled(true);

			}else {

				SetInsertDeleteEnabled(false);}
		}
		private void SetInsertDeleteEnabled(bool enable)
		{

			form.插入ToolStripMenuItem.Enabled = enable;
			form.删除DToolStripMenuItem.Enabled = enable;
			
		}

		/// <summary>
		/// Maps a defined header kind to its header text; any other kind, None included, gives
		/// "（无）".
		/// </summary>
		protected internal string GetDefinedHeader(DefinedHeaderEnum enumHeader)
		{
			switch (enumHeader) {
				case DefinedHeaderEnum.RecordingDate:
					return "录入日期";
				case DefinedHeaderEnum.RecordingTime:
					return "录入时间";
				case DefinedHeaderEnum.RecordingDateTime:
					return "录入日期时间";
				case DefinedHeaderEnum.Amount:
					return "金额";
				default:
					break;
			}
			return "（无）";
		}

		/// <summary>
		/// Reverse of the method above: an unlisted string, "（无）" included, gives
		/// DefinedHeaderEnum.None, so the two round-trip for the four named kinds.
		/// </summary>
		protected internal DefinedHeaderEnum GetDefinedHeader(string str)
		{
			switch (str) {
				case "录入日期":
					return DefinedHeaderEnum.RecordingDate;
				case "录入时间":
					return DefinedHeaderEnum.RecordingTime;
				case "录入日期时间":
					return DefinedHeaderEnum.RecordingDateTime;
				case "金额":
					return DefinedHeaderEnum.Amount;
				default:
					break;
			}
			return DefinedHeaderEnum.None;
		}
	}
}

/*
 * Extends a FlexCell Grid into a spreadsheet grid that keeps per-column typing suggestions, a
 * queue of column stops for data entry, highlight groups with amount subtotals, and undo and redo
 * drop-down menus. Column metadata in cols drives most lookups: header-typed columns, data row and
 * column bounds, and the entry queue that RefreshColumnNum builds on Load. When cols is empty,
 * heuristics scan cell text instead. RefreshKeywords fills dicKeywords with one sorted list per
 * column, and GetCacheStrings later searches it by spell code. Insert pushes an Operate onto Undo
 * and a matching menu item onto undoItems; toolStrip_Preparing turns those items into the toolbar
 * drop-down, whose clicks replay UnDo or ReDo.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;
using System.Drawing;
using Microsoft.DirectX.DirectSound;
using System.Media;
using System.Threading;
using System.Security.Cryptography;
using System.Text;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using FlexCell;
using System.Linq;

namespace ExcelPlus
{
    [ToolboxBitmap(typeof(Grid))]
    partial class MyGrid : Grid
    {
        #region 声明上下文
        private System.Windows.Forms.InputLanguage inputLanguage;//键盘语言
        protected internal StringBuilder stringBuilder;//字符串构造器
        protected internal List<BgCol> bgCols;//背景列定义
        protected internal Formulas formulas;//公式

        protected internal MyTreeViews treeViews;
        protected internal List<DateTime> listDatePos;
        protected internal Monitors monitors;
        protected internal Alarms alarms;//预算报警（旧版），由预算窗口创建
        protected internal SubTals subTals;
        private int initialDataRows;//初试记录行
        /// <summary>
        /// Set in the constructor to right alignment (Far) and vertical centering (Center).
        /// </summary>
        private StringFormat stringFormat;//字符串格式,用以限定文字左边界
        /// <summary>
        /// IsDocumentChanged compares these two counts: equal means unchanged since the last save.
        /// Insert raises opCount by one per operation.
        /// </summary>
        protected internal int opCountSaved;//记录当前操作次数，以便保存时使用
        protected internal int opCount;//文件将要被改变前的操作次数

        protected internal Cols cols;//列记录列

        private bool isCompleteItem;
        private bool isCompletePrice;

        #endregion

        //构造函数
        protected internal MyGrid(Document doc)
        {
            // Values from Ins.tempGridInfo and Ins.enumViewUnit are read once here, so these
            // fields keep the settings present at construction time.
            this.doc = doc;
            this.form = Ins.fM;
            this.cols = new Cols();
            this.stringFormat = new StringFormat();
            this.stringFormat.Alignment = StringAlignment.Far;
            this.stringFormat.LineAlignment = StringAlignment.Center;
            this.monitors = new Monitors();
            this.formulas = new Formulas();
            this.treeViews = new MyTreeViews();
            this.listDatePos = new List<DateTime>();
            // The template column count is only the dictionary's initial capacity, not a limit on
            // its entries.
            dicDataRecorders = new Dictionary<int, string>(Ins.tempGridInfo.Cols);

            this.enumDatePos = Ins.enumViewUnit;

            // The column queue and the payment service are set in MyGrid_Load rather than here, so
            // they reflect cols and the main form at Load time.
            this.Load += new EventHandler(MyGrid_Load);

            // The ids are copied element by element, so later edits to the template list don't
            // change this grid's intLibs.
            if (Ins.tempGridInfo.intLibs != null)
            {
                intLibs.AddRange(Ins.tempGridInfo.intLibs);
            }
        }
        void MyGrid_Load(object sender, EventArgs e)
        {
            // When Ins.isExpired is set the grid is locked; Insert, for one, returns at once on a
            // locked grid.
            if (Ins.isExpired)
            {
                Locked = true;//没有激活锁定
            }

            payService = Ins.fM.payItemService;

            // Builds cs and csCopy from the current cols, so NextPosition has a queue from the
            // start.
            RefreshColumnNum();//刷新当前列记录情况
        }
        public int InitialDataRows
        {
            get { return initialDataRows; }
        }

        /// <summary>
        /// 是否正在进行语音识别
        /// </summary>
        public bool SpeechReg
        {
            get
            {
                // All three must hold: an assistant object exists, speech recognition is switched
                // on, and recognition is running.
                if (Ins.VoiceAssist != null && Ins.isSpeechReg && Ins.isRecognizing)
                {
                    return true;
                }
                return false;
            }
        }

        #region  语音识别智能单元格中相关功能

        /// <summary>
        /// 智能键入时启用的词库编号列表
        /// </summary>
        public List<int> intLibs = new List<int>();

        /// <summary>
        /// cs is the sorted list of column stops for one row; csCopy is the working copy that
        /// RemovePostion shrinks and NextPosition refills from cs.
        /// </summary>
        private List<int> cs = new List<int>(); //当前有数据的列记录列表
        private List<int> csCopy = new List<int>(); //当前有数据的列记录副本列表
        /// <summary>
        /// RemovePostion never takes a column listed in intCrosses out of the queue, while
        /// RefreshColumnNum drops every column in intNoCrosses from cs.
        /// </summary>
        public List<int> intCrosses = new List<int>(); //交替列列表
        public List<int> intNoCrosses = new List<int>(); //弃但列列表

        /// <summary>
        /// 开始识别
        /// </summary>
        public void StartRecognizedText()
        {
            // The result replaces any earlier list in recStrings; only the libraries listed in
            // intLibs are passed.
            this.recStrings = Ins.VoiceAssist.GetRecognizedResults(intLibs);
        }

        /// <summary>
        /// 显示识别以启用词库名称更新
        /// </summary>
        public void UpdateDictName()
        {
            // The list is reused when it exists. Ids that don't resolve to a library are skipped,
            // so lvNames can be shorter than intLibs and its positions need not line up with
            // intLibs positions.
            if (lvNames == null)
            {
                this.lvNames = new List<string>(intLibs.Count);
            }
            else
            {
                lvNames.Clear();
            }

            LibraryVoice lv;
            foreach (int id in intLibs)
            {
                lv = Ins.VoiceAssist.Libraries.GetElementById(id);
                if (lv != null)
                {
                    this.lvNames.Add(lv.Text);
                }
            }
        }


        /// <summary>
        /// 识别结果储存
        /// </summary>
        private List<string> recStrings;

        /// <summary>
        /// 以显示识别以启用词库名称
        /// </summary>
        public List<string> lvNames;

        //构造字典

        /// <summary>
        /// 键盘缓存，按列存储相应数据值列表
        /// </summary>
        private Dictionary<int, List<string>> dicKeywords = new Dictionary<int, List<string>>(10); //

        private PayItemService payService;       //从数据库读取的会计科目服务
        private bool isCross = false; //是否交替
        private bool isNoCross = false; //是否交替
        private bool isScanInput = false; //是否进入扫描输入
        protected internal Operate operate = new Operate();//操作
        protected internal Stack<Operate> Undo = new Stack<Operate>();//撤消记录
        /// <summary>
        /// The 100 given to undoItems and redoItems is an initial capacity, not a cap on the number
        /// of steps. Each menu item sits at the same depth as its Operate, and an item's index in
        /// the drop-down decides how many UnDo or ReDo calls a click makes.
        /// </summary>
        protected internal Stack<Operate> Redo = new Stack<Operate>();//重复记录
        /// <summary>
        /// 撤消记录的菜单
        /// </summary>
        protected internal Stack<ToolStripMenuItem> undoItems = new Stack<ToolStripMenuItem>(100);
        /// <summary>
        /// 重复记录的菜单
        /// </summary>
        protected internal Stack<ToolStripMenuItem> redoItems = new Stack<ToolStripMenuItem>(100);
        private double totalSum = 0f;//总金额
        /// <summary>
        /// Default first recording row; rStart and rEnd scan from it when cols is defined.
        /// </summary>
        private int intRecordingFirstRow = 1;//记录起始行




        internal DateUnitEnum enumDatePos;//字典中起始编码日期单位


        /// <summary>
        /// 检索栏位值与日期列的对应字典（格式"yyyy-mm-dd yyyy"）
        /// </summary>
        private Dictionary<int, string> dicDataRecorders;

        /// <summary>
        /// Cleared at the start of the voice GetCacheStrings overload and refilled, so its content
        /// is valid only until the next call.
        /// </summary>
        private List<string> ls = new List<string>();//声音缓存

        #region 整理自动填充使用设置
        /// <summary>
        /// Nine highlight colors, cycled by AddBgColor through ColorUsed.
        /// </summary>
        private Color[] colors = { Color.FromArgb(255, 232, 254), Color.LightGreen, Color.FromArgb(251, 183, 236), Color.FromArgb(180, 189, 254), Color.LightGoldenrodYellow, Color.FromArgb(199, 235, 202), Color.Yellow, Color.FromArgb(188, 251, 183), Color.FromArgb(220, 250, 184) };
        public InputBox box = new InputBox();

        #endregion

        #region 下拉式输入栏位切换
        private bool mAutoScanLastDataCell = true;//启动自动识别到最后填入栏位
        private Thread scanThread;//最近启动的扫描线程；此前启动的扫描线程见到它已更换即结束
        #endregion

        #region 自动移动活动单元格所用的列表
        /// <summary>
        /// Cache filled lazily by the Values property.
        /// </summary>
        private List<int> cValues;//数值列
        private Col colActive;
        #endregion

        #region 语音识别智能单元格
        string[] IntellisenseArray;
        CompareSpellString compareSpellString;

        #endregion 

        #region 格式化
        private RangeDragInfo rangeDrag = new RangeDragInfo();
        #endregion

        #region 上述中使用到的变量
        string textBuffer;
        /// <summary>
        /// Index into colors; RemoveBgColor resets it to 0.
        /// </summary>
        private int ColorUsed = 0; //颜色使用指针
        private BgCol bgcol;
        //恢复菜单栏使用
        private ToolStripMenuItem mitem;//菜单项
        private ToolStripItem[] toolStripItems;
        private ToolStripItemCollection toolStripItems1;
        private ToolStripItem toolStripItem0;
        private ToolStripItem bottomUndo;
        private ToolStripItem bottomRedo;
        /// <summary>
        /// isUndo selects whether toolStrip_Preparing and the three menu handlers work on the undo
        /// or the redo menu. The isPrepare flags are set once the matching drop-down has been
        /// built.
        /// </summary>
        protected internal bool isPrepareUndo = false;
        protected internal bool isPrepareRedo = false;
        protected internal bool isUndo = false;


        //小计合计
        private Cell cell;
        private RowRange SelectedRange;
        /// <summary>
        /// Shared counter: toolStrip_Preparing uses it as the array write index, and
        /// ToolStrip_MouseClick uses it as the number of steps to apply.
        /// </summary>
        private int int0;
        private string quotedText;

        public string stringOldText;

        object formulaResult;

        //树形视图
        private MyTreeView tree;
        private TreeNode foundNode;
        private TreeNode ancestor;
        private string[] ancestorTexts;
        private List<int> nNums;
        private List<byte> nLevels;
        private List<byte> nIds;
        private List<int> tempNums;
        private List<byte> tempIds;
        private List<byte> tempLevels;

        //识别试图中
        Col nextCol;
        Col[] cols0;
        private List<int> ResultNums;
        private int nextColNum;
        private double doubleResult;
        private string stringFormula;
        private float float0;
        List<Cell> cells;

        #endregion

        #region 拖放属性
        protected internal OutSideDragEnum outsidedrag;
        #endregion

        #region 鼠标下拉时计算方法
        string str2 = null;
        #endregion 

        #region 当前光标定位单元格 任何时候都能及时反应当前位置

        private bool isFirstScanned = false;

        #endregion

        #region 鼠标选择区样式
        private SelectionShapeEnum enumSelectionShape;//定义选择区类型
        #endregion

        #region 拖放
        private Position posMousePosition;
        #endregion
        #region 判断最后填写栏位
        private LastDataCell lastDataCell;
        #endregion

        #region 友情提示菜单设置
        bool isHiddenContentMenu = false;
        #endregion

        #region 新增GDI代码
        /// <summary>
        /// Win32 GDI and user32 entry points with device contexts passed as int handles; a DC
        /// obtained from GetDC is to be handed back through ReleaseDC.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "Rectangle")]
        static extern void Rectangle
            (int hdc, int x1, int y1, int x2, int y2);//定义矩形的函数

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        static extern int GetDC(IntPtr hwnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        static extern int ReleaseDC(IntPtr hwnd, int hdc);
        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        protected internal static extern IntPtr SelectObject(int hdc, int hObject);


        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        protected internal static extern int DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "CreateBrush")]
        static extern int CreateBrush();

        [DllImport("gdi32.dll", EntryPoint = "GetStockObject")]
        static extern int GetStockObject(int flag);

        [DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush")]
        private static extern int CreateSolidBrush(int x);
        public Document doc;
        private frmMain form;

        #endregion

        #region 方法集合

        #region 
        private int x1, x2, y1, y2;
        private Graphics g;
        private Pen pen;
        private RectangleF rect1, rect2;
        private PointF p1, p2;

        #endregion

        Operate op;

        #region 格式化弹出事件
        private int m_mrow, m_mcol;

        int i;
        int j;
        private int col_Code;
        private int col_Price;
        private int col_Item;
        private int col_Sum;
        private int col_Type;
        Point mousePoint;

        #endregion

        #region 其他使用到的变量
        private Position posFocusedCell;
        private Position c1;
        private Position c2;
        private int msgCount;
        private MouseHandInfo mouseHandInfo;
        private Region region;
        private bool isContextMenuOpened;
        private byte imageIndex;
        private int intAmountNum;
        public double doubleAmount;
        public double doubleReimbursenment;
        private int colorRow;
        private DEG deg;
        #endregion

        #region 属性
        /// <summary>
        /// 是否交替
        /// </summary>
        public bool IsCross
        {
            get { return isCross; }
            set { isCross = value; }
        }

        /// <summary>
        /// 是否弃但
        /// </summary>
        public bool IsNoCross
        {
            get { return isNoCross; }
            set { isNoCross = value; }
        }

        /// <summary>
        /// 是否进入扫描输入
        /// </summary>
        public bool IsScanInput
        {
            get { return isScanInput; }
            set { isScanInput = value; }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public double TotalSum
        {
            get { return totalSum; }
            set { totalSum = value; }
        }

        /// <summary>
        /// 文档是否已被修改
        /// </summary>
        public bool IsDocumentChanged
        {
            get
            {
                // Any difference counts, whether opCount is above or below the saved count. For
                // example, saved 3 and current 4 after an insert gives true.
                if (opCountSaved == opCount)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 记录起始行
        /// </summary>
        public int RecordingFirstRow
        {
            get { return intRecordingFirstRow; }
            set { intRecordingFirstRow = value; }
        }

        internal DateUnitEnum DatePosOption
        {
            get { return enumDatePos; }
            set { enumDatePos = value; }
        }

        public int OpCount
        {
            get { return opCount; }
            set { opCount = value; }
        }

        public int OpCountSaved
        {
            get { return opCountSaved; }
            set { opCountSaved = value; }
        }

        /// <summary>
        /// 数值列
        /// </summary>
        protected internal List<int> Values
        {
            get
            {
                // Built once on first read and reused afterwards. Entries are 0-based positions in
                // the cols enumeration, not Col.Num. With cols typed text, numeric, numeric, the
                // list is [1, 2].
                if (cValues == null)
                {
                    cValues = new List<int>();
                    int index = 0;
                    foreach (Col col in this.cols)
                    {
                        if (col.DataType == DataTypeEnum.数值)
                        {
                            cValues.Add(index);
                        }
                        index++;
                    }
                }
                return cValues;
            }
        }

        /// <summary>
        /// 数据起始行
        /// </summary>
        protected internal int rStart
        {
            get
            {
                // With defined columns, scans row by row from RecordingFirstRow to LastDataRow
                // over columns cStart to cEnd. It returns the first row holding any text; an
                // all-empty range gives RecordingFirstRow.
                if (cols.Count > 0)
                {
                    int first = cStart;
                    int last = cEnd;
                    for (int r = RecordingFirstRow; r <= LastDataRow; r++)
                    {
                        for (int c = first; c <= last; c++)
                        {
                            if (base.Cell(r, c).Text.Length > 0)
                            {
                                return r;
                            }
                        }
                    }
                    return RecordingFirstRow;
                }

                // Without defined columns, the first cell that parses as a date marks the first
                // data row. Columns 1 to Cols-2 are each scanned from row 1. A column is given up
                // after more than 20 empty cells or more than 5 non-date texts. For example, a
                // title and two header texts above a date in row 4 return 4. If no column yields a
                // date, the result is 1.
                DateTime date;
                string text;
                int textCount, emptyCount;
                for (int c = 1; c < base.Cols - 1; c++)
                {
                    textCount = 0;
                    emptyCount = 0;
                    for (int r = 1; r < base.Rows - 1; r++)
                    {
                        text = base.Cell(r, c).Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            emptyCount++;
                            // Empty cells are skipped but counted; the 21st empty cell in a column
                            // ends that column.
                            if (emptyCount <= 20)
                            {
                                continue;
                            }
                            break;
                        }
                        if (DateTime.TryParse(text, out date))
                        {
                            return r;
                        }
                        textCount++;
                        if (textCount > 5)
                        {
                            break;
                        }
                    }
                }
                return 1;
            }
        }

        /// <summary>
        /// 数据结束行
        /// </summary>
        protected internal int rEnd
        {
            get
            {
                // Mirror of rStart: scans upward from LastDataRow and right to left, returning the
                // last row with text, or RecordingFirstRow when none has any.
                if (cols.Count > 0)
                {
                    int first = cStart;
                    int last = cEnd;
                    for (int r = LastDataRow; r >= RecordingFirstRow; r--)
                    {
                        for (int c = last; c >= first; c--)
                        {
                            if (base.Cell(r, c).Text.Length > 0)
                            {
                                return r;
                            }
                        }
                    }
                    return RecordingFirstRow;
                }
                // Without defined columns, the grid's LastDataRow is used unchanged.
                return LastDataRow;
            }
        }

        /// <summary>
        /// cStart and cEnd are the lowest and highest column numbers reported by cols through
        /// MinNum and MaxNum.
        /// </summary>
        protected internal int cStart
        {
            get { return cols.MinNum; }
        }

        protected internal int cEnd
        {
            get { return cols.MaxNum; }
        }

        /// <summary>
        /// 记录日期列
        /// </summary>
        public int hRecordDate
        {
            // Returns the first column whose header type is RecordingDate, or -1 when there is
            // none. The time, date-time and amount lookups below follow the same pattern, and
            // DateNum and AddBgColor test for -1.
            get
            {
                foreach (Col col in this.cols)
                {
                    if (col.enumHeader == DefinedHeaderEnum.RecordingDate)
                    {
                        return col.Num;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// 记录时间列
        /// </summary>
        public int hRecordTime
        {
            get
            {
                foreach (Col col in this.cols)
                {
                    if (col.enumHeader == DefinedHeaderEnum.RecordingTime)
                    {
                        return col.Num;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// 记录日期时间列
        /// </summary>
        public int hRecordDateTime
        {
            get
            {
                foreach (Col col in this.cols)
                {
                    if (col.enumHeader == DefinedHeaderEnum.RecordingDateTime)
                    {
                        return col.Num;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// 金额列
        /// </summary>
        public int hSum
        {
            get
            {
                foreach (Col col in this.cols)
                {
                    if (col.enumHeader == DefinedHeaderEnum.Amount)
                    {
                        return col.Num;
                    }
                }
                return -1;
            }
        }

        public override string Text
        {
            get
            {
                // The grid shows its parent tab's title. The parent must be a TabPageGrid:
                // otherwise the as cast yields null, and reading Text from it throws
                // NullReferenceException.
                return (base.Parent as TabPageGrid).Text;
            }
        }

        /// <summary>
        /// 日期列
        /// </summary>
        protected internal int DateNum
        {
            get
            {
                // Order of preference: the recording-date column, then the recording-date-time
                // column, then a scan of cell text.
                int num = hRecordDate;
                if (num != -1)
                {
                    return num;
                }
                num = hRecordDateTime;
                if (num != -1)
                {
                    return num;
                }

                // The scan samples every 10th row of each column from 1 to Cols-2. It returns the
                // column at its 6th parseable date, and gives the column up at its 6th empty
                // sample or 6th non-date text. For example, dates in rows 1, 11, 21, 31, 41 and 51
                // return that column at row 51. A result of -1 means no column qualified.
                DateTime date;
                string text;
                int textCount, dateCount, emptyCount;
                for (int c = 1; c < base.Cols - 1; c++)
                {
                    textCount = 0;
                    dateCount = 0;
                    emptyCount = 0;
                    for (int r = 1; r < base.Rows - 1; r += 10)
                    {
                        text = base.Cell(r, c).Text;
                        if (string.IsNullOrEmpty(text))
                        {
                            emptyCount++;
                            if (emptyCount > 5)
                            {
                                break;
                            }
                            // An empty sample adds 10 rows on top of the loop step, so the next
                            // sample is 20 rows down. For example, if row 1 is empty, the next row
                            // read is 21.
                            r += 10;
                        }
                        else if (DateTime.TryParse(text, out date))
                        {
                            dateCount++;
                            if (dateCount > 5)
                            {
                                return c;
                            }
                        }
                        else
                        {
                            textCount++;
                            if (textCount > 5)
                            {
                                break;
                            }
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// 获取列的表头类型
        /// </summary>
        protected internal DefinedHeaderEnum GetHeaderType(int col)
        {
            // Linear search by Col.Num; returns None when the column has no Col entry.
            foreach (Col item in this.cols)
            {
                if (item.Num == col)
                {
                    return item.enumHeader;
                }
            }
            return DefinedHeaderEnum.None;
        }
        #endregion

        /// <summary>
        /// 刷新限定内容(键盘输入智能感知)
        /// </summary>
        /// <param name="ob"> object 参数，为Col,故需要强制转换</param>
        public void RefreshKeywords(object ob)
        {
            int startColMaxValueCount;
            string v;

            // With 0, Thread.Sleep only yields the rest of the time slice between added strings.
            int sleepTime = 0;

            // A fresh comparer is made on each run, but dicKeywords is not cleared. Strings from
            // earlier runs therefore stay, and AddCacheString skips any already present.
            compareSpellString = new CompareSpellString();

            // Reads columns 1 to Cols-2 and rows 1 to Rows-2. After 11 consecutive numeric or date
            // cells, the next row of that column isn't read; each text cell resets the counter.
            for (int c = 1; c < base.Cols - 1; c++)
            {
                startColMaxValueCount = 0;
                for (int r = 1; r < base.Rows - 1; r++)
                {
                    // IsDisposed is checked on every row and after each added string, so the scan
                    // ends if the grid is disposed while it runs.
                    if (this.IsDisposed)
                    {
                        return;
                    }
                    if (startColMaxValueCount > 10)//可以输出数值判定的一行定义在内部10
                    {
                        break;
                    }

                    v = base.Cell(r, c).Text;

                    if (Common.IsNumericOrDate(v))
                    {
                        startColMaxValueCount++;
                        continue;
                    }
                    else
                    {
                        // Text that is neither numeric nor a date goes into this column's keyword
                        // list.
                        AddCacheString(v, c);

                        startColMaxValueCount = 0;

                        System.Threading.Thread.Sleep(sleepTime);

                        if (this.IsDisposed)
                        {
                            return;
                        }
                    }
                }
            }

            // This message appears only when the scan finishes without the grid being disposed.
            Ins.fM.AutoMessage(this.Text + ":智能提示已就绪", 3000);
        }

        /// <summary>
        /// 添加键盘缓存
        /// </summary>
        /// <param name="s">数值</param>
        /// <param name="col">栏位</param>
        private void AddCacheString(string s, int col)
        {
            // The column key is created before the empty check, so even an empty string leaves an
            // empty list for its column.
            if (!dicKeywords.ContainsKey(col))
            {
                dicKeywords.Add(col, new List<string>(100));
            }

            if (s == null || s.Length == 0)
            {
                return;
            }

            // BinarySearch with the spell comparer keeps each list sorted. A negative result is
            // the complement of the insertion point; for example, -3 means insert at 2. A
            // non-negative result means the comparer already holds an equal entry, so nothing is
            // added.
            int n = dicKeywords[col].BinarySearch(s, compareSpellString);
            if (n < 0)
            {
                n = -n - 1;
                dicKeywords[col].Insert(n, s);
            }
        }

        /// <summary>
        /// 从缓存中读取智能提示字符串数组（语音识别配对）
        /// </summary>
        /// <param name="results">执行语音识别返回的识别数组</param>
        /// <param name="col">需要提示的栏位</param>
        /// <param name="array">返回的智能提示字符串数组</param>
        public void GetCacheStrings(List<string> results, int col, out string[] array)
        {
            // Suggestions come from the voice texts of each enabled grammar whose name matches a
            // library in Ins.VoiceAssist.Libraries; grammars without such a library are skipped.
            this.ls.Clear();

            LibraryVoice lv;
            foreach (System.Speech.Recognition.Grammar gram in Ins.VoiceAssist.SpeechRecognitionEngine.Grammars)
            {
                if (!gram.Enabled)
                {
                    continue;
                }
                lv = Ins.VoiceAssist.Libraries.GetElementByName(gram.Name);
                if (lv == null)
                {
                    continue;
                }
                foreach (Voice vv in lv.Voices)
                {
                    ls.Add(vv.Text);
                }
            }

            //删除已经识别出来的结果
            foreach (string sr in results)
            {
                // List.Remove drops only the first occurrence of each result.
                ls.Remove(sr);
            }
            //在结果前面增加
            for (int l = results.Count - 1; l >= 0; l--)
            {
                // Inserting from the last result to the first at index 0 keeps the results in
                // their original order ahead of the rest. For example, results [A, B] and texts
                // [C, A, D] become [C, D] and then [A, B, C, D].
                ls.Insert(0, results[l]);
            }

            // The array is a separate copy, so callers can keep it after ls is cleared on the next
            // call.
            array = new string[ls.Count];
            ls.CopyTo(array);
        }

        /// <summary>
        /// 从缓存中读取智能提示字符串数组
        /// </summary>
        /// <param name="s">需要匹配的字符串</param>
        /// <param name="col">需要提示的栏位</param>
        /// <param name="array">返回的智能提示字符串数组</param>
        public void GetCacheStrings(string s, int col, out string[] array)
        {
            // s must not be null, since Trim is called on it. A blank s, an unknown column or an
            // empty list gives a null array rather than an empty one.
            if (dicKeywords.Count == 0 || s.Trim().Length == 0 || !dicKeywords.ContainsKey(col) || dicKeywords[col].Count == 0)
            {
                array = null;
                return;
            }

            // The search uses the same comparer as AddCacheString, so t lands where s would sort.
            // An insertion point past the end is pulled back to the last index.
            int t = dicKeywords[col].BinarySearch(s, this.compareSpellString);

            int max = dicKeywords[col].Count - 1;
            if (t < 0)
            {
                t = -t - 1;
            }
            if (t > max)
            {
                t = max;
            }

            // From here on matching is by prefix: a candidate's spell code must start with the
            // spell code of s.
            s = Common.GetSpellCode(s);

            // This walks outward from t in both directions and stops at the first entry whose
            // spell code does not start with the spell code of s. Entry t itself is tested, so a
            // non-matching t (nothing matches) gives an empty array.
            int minIndex = t;
            for (; minIndex >= 0; minIndex--)
            {
                if (!Common.GetSpellCode(dicKeywords[col][minIndex]).StartsWith(s))
                {
                    break;
                }
            }

            int maxIndex = t + 1;
            for (; maxIndex <= max; maxIndex++)
            {
                if (!Common.GetSpellCode(dicKeywords[col][maxIndex]).StartsWith(s))
                {
                    break;
                }
            }

            // Both loops stop one step past the matching run, so the bounds are moved back inside
            // it. For example, with entries coded [ab, ac, ad, b], s coded a and t = 0, the loops
            // stop at -1 and 3. That gives minIndex 0, maxIndex 2 and the array [ab, ac, ad].
            minIndex++;
            maxIndex--;

            array = new string[maxIndex - minIndex + 1];

            dicKeywords[col].CopyTo(minIndex, array, 0, maxIndex - minIndex + 1);
        }
        #endregion
        #region 自动判定匹配
        /// <summary>
        /// 刷新列列表
        /// </summary>
        public void RefreshColumnNum()
        {
            // With no column definitions, each grid column from 1 to Cols-1 is a stop, and
            // intNoCrosses is not applied.
            if (cols == null || cols.Count == 0)
            {
                cs.Clear();
                csCopy.Clear();

                for (int c = 1; c < base.Cols; c++)
                {
                    cs.Add(c);
                }

                csCopy.AddRange(cs);


                return;
            }

            cs.Clear();
            foreach (Col col in this.cols)
            {
                cs.Add(col.Num);
            }

            // Sorted so the stops run from left to right, whatever order cols holds them in.
            cs.Sort();

            // Columns listed in intNoCrosses are taken out of the stops; numbers that aren't
            // present leave cs unchanged.
            foreach (int c in intNoCrosses)
            {
                cs.Remove(c);
            }

            // The working copy restarts from the full list, discarding stops already removed on
            // the current row.
            csCopy.Clear();
            csCopy.AddRange(cs);
        }
        #region 判断隐藏检测
        /// <summary>
        /// 获取下一个列的对象位置实体
        /// </summary>
        public Position NextPosition
        {
            get
            {
                // Returns the leftmost remaining stop on the active row. For example, with cs [2,
                // 3, 5], after RemovePostion(2) and RemovePostion(3) the result is column 5 of the
                // same row. When the queue is empty, reading this property has side effects and
                // moves entry to the next row.
                if (csCopy.Count > 0)
                {
                    return new Position(base.ActiveCell.Row, csCopy[0]);
                }
                // When the queue is empty, the row is finished. The queue is refilled, tree nodes
                // are built (posted to the UI thread) when node numbers exist, code and price are
                // added for that row, and the next row starts at the first stop.
                csCopy.Clear();
                csCopy.AddRange(cs);

                if (nNums != null && nNums.Count > 0)
                {
                    // BeginInvoke queues CreateNodes with the row number and returns without
                    // waiting for it to run.
                    BeginInvoke(new WaitCallback(CreateNodes), base.ActiveCell.Row);
                }

                this.AddCodePrice(base.ActiveCell.Row);

                // cs must hold at least one column here, because csCopy[0] is read right after the
                // refill.
                return new Position(base.ActiveCell.Row + 1, csCopy[0]);
            }
        }

        /// <summary>
        /// 移除当前列
        /// </summary>
        /// <param name="col">传入列</param>
        public void RemovePostion(int col)
        {
            //不能隐藏交替列
            if (intCrosses.Contains(col))
            {
                // Columns in intCrosses stay queued, so NextPosition keeps returning such a column
                // while it is the leftmost remaining stop.
                return;
            }

            // Removing a column that isn't queued leaves csCopy unchanged.
            this.csCopy.Remove(col);
        }
        #endregion

        #endregion

        #region 添加颜色和删除颜色
        /// <summary>
        /// 添加高亮背景
        /// </summary>
        protected internal void AddBgColor()
        {
            // Created on demand because RemoveBgColor sets bgCols to null.
            if (this.bgCols == null)
            {
                this.bgCols = new List<BgCol>();
            }

            // Redraw is off during the bulk recolor and is turned back on at every exit, including
            // the early return.
            base.AutoRedraw = false;

            Position p = this.MousePositon;

            // A mouse position below 1 in row or column ends the call with nothing changed.
            if (p.Col < 1 || p.Row < 1)
            {
                base.AutoRedraw = true;
                return;
            }
            this.textBuffer = this.Cell(p.Row, p.Col).Text;
            this.bgcol = new BgCol();

            // ColorUsed advances before use and wraps at the array length. The first call
            // therefore uses colors[1], and colors[0] first appears on the ninth call (8 + 1 = 9 =
            // Length, reset to 0).
            this.ColorUsed += 1;
            if (this.ColorUsed == colors.Length) this.ColorUsed = 0;

            Color color = this.colors[ColorUsed];

            this.bgcol.Col = p.Col;
            this.bgcol.Text = this.Cell(p.Row, p.Col).Text;

            // An earlier group for the same column and text is dropped, so each value is tracked
            // once. The break matters, because continuing a foreach after removing from bgCols
            // would throw InvalidOperationException.
            foreach (BgCol item in this.bgCols)
            {
                if (item.Col == p.Col && item.Text == this.Cell(p.Row, p.Col).Text)
                {
                    this.bgCols.Remove(item);
                    break;
                }
            }

            // Only rows inside the selected row range are checked, comparing whole cell text with
            // the clicked cell's text.
            RowRange rowRange = this.SelectedRowRange;//修改为行区域的返回

            // With an amount column, each matching row's amount that parses as a double is added
            // to the subtotal, and text that doesn't parse is skipped. For example, matches
            // holding 12.5, a blank and 7 show 19.50.
            int hSumCol = this.hSum;
            if (hSumCol != -1)
            {

                double amount = 0; double subtotal = 0f;

                for (int r = rowRange.FirstRow; r <= rowRange.LastRow; r++)
                {
                    if (this.Cell(r, p.Col).Text == this.textBuffer)
                    {
                        this.Cell(r, p.Col).BackColor = color;
                        this.bgcol.Rows.Add(r);
                        if (Double.TryParse(this.Cell(r, hSumCol).Text, out amount))
                        {
                            subtotal = subtotal + amount;
                        }
                    }
                }
                base.AutoRedraw = true;
                base.Refresh();
                // The status bar shows the number of highlighted rows; label_Common is reached
                // through the frmMain type, and label_Sum through the form instance.
                frmMain.label_Common.Text = this.bgcol.Rows.Count.ToString() + " 项";
                form.label_Sum.Text = "金额小计：" + subtotal.ToString("f2");

                this.bgCols.Add(bgcol);
            }
            else
            {
                for (int r = rowRange.FirstRow; r <= rowRange.LastRow; r++)
                {
                    if (this.Cell(r, p.Col).Text == this.textBuffer)
                    {
                        this.Cell(r, p.Col).BackColor = color;
                        this.bgcol.Rows.Add(r);
                    }
                }
                base.AutoRedraw = true;
                base.Refresh();
                frmMain.label_Common.Text = this.bgcol.Rows.Count.ToString() + " 项";

                this.bgCols.Add(bgcol);
            }

        }

        /// <summary>
        /// 全部清除高亮
        /// </summary>
        protected internal void RemoveBgColor()
        {
            // The color cycle is reset even when there is nothing to clear.
            this.ColorUsed = 0;
            if (this.bgCols == null) return;

            base.AutoRedraw = false;
            form.label_Sum.Text = null;

            // When BackColor1 and BackColor2 differ, alternating colors are restored: even rows
            // get BackColor2 and odd rows BackColor1. Otherwise every tracked cell gets
            // BackColor1. Only cells recorded in bgCols are touched.
            if (this.BackColor2 != this.BackColor1)
            {
                foreach (BgCol item in this.bgCols)
                {
                    foreach (int r in item.Rows)
                    {
                        if ((r & 1) == 0)
                        {
                            this.Cell(r, item.Col).BackColor = this.BackColor2;
                        }
                        else
                        {
                            this.Cell(r, item.Col).BackColor = this.BackColor1;
                        }
                    }
                }
            }
            else
            {
                foreach (BgCol item in this.bgCols)
                {
                    foreach (int r in item.Rows)
                    {
                        this.Cell(r, item.Col).BackColor = this.BackColor1;
                    }
                }
            }

            // A null list means nothing is highlighted; AddBgColor creates a new list on its next
            // call.
            this.bgCols = null;
            base.AutoRedraw = true;
            base.Refresh();
            frmMain.label_Common.Text = "就绪";

        }

        #endregion

        #region 原来是自动运行功能----现在是撤销恢复功能

        /// <summary>
        /// 建立撤消记录菜单
        /// </summary>
        /// <param name="op">需要撤消的操作对象</param>
        protected internal void undoMenu(Operate op)
        {
            // Each operation gets a new menu item. Its MouseEnter updates the bottom step counter,
            // and its Click applies every step down to this item.
            mitem = new ToolStripMenuItem();

            mitem.MouseEnter += new EventHandler(toolStrip_MouseEnter);
            mitem.Click += new EventHandler(ToolStrip_MouseClick);

            // Operation names without a case here leave the item text empty.
            switch (op.Name)
            {
                case OpName.Input:
                    // The cell name is Common.NumToLetter of point.Y followed by point.X, so
                    // point.Y holds the column and point.X the row. Only the first recorded cell's
                    // new text is shown.
                    mitem.Text = "在 " + Common.NumToLetter(op.Cells[0].point.Y) + op.Cells[0].point.X + " 中键入 \"" + op.Cells[0].strNew + "\"";

                    break;
                case OpName.Cut:
                    mitem.Text = "剪切";
                    break;
                case OpName.Paster:
                    mitem.Text = "粘贴";
                    break;
                case OpName.Clear:
                    mitem.Text = "清除";
                    break;
                case OpName.DeleteRow:
                    mitem.Text = "删除行";
                    break;
                case OpName.DeleteCol:
                    mitem.Text = "删除列";
                    break;
                case OpName.InsertRow:
                    mitem.Text = "插入行";

                    break;
                case OpName.InsertCol:
                    mitem.Text = "插入列";
                    break;
                case OpName.Replace:
                    mitem.Text = "替换";
                    break;
                case OpName.ReplaceAll:
                    mitem.Text = "全部替换";
                    break;
                case OpName.AutoInput:
                    mitem.Text = "自动键入";
                    break;
                case OpName.RangeDrag:
                    mitem.Text = "拖放";
                    break;
                case OpName.Sort:
                    mitem.Text = "排序";
                    break;
            }

            // Pushed at the same time as its Operate goes onto Undo, so both stacks have the same
            // depth and order.
            this.undoItems.Push(mitem);
        }

        /// <summary>
        /// 设定图标菜单
        /// </summary>
        protected internal void toolStrip_Preparing()
        {
            //首先转移撤消与恢复项目至强制类型的菜单栏
            int0 = 0;

            // Builds the undo drop-down when isUndo is set and the redo drop-down otherwise. The
            // two branches differ only in their stacks, button and labels.
            if (this.isUndo)
            {
                form.toolStripSplitButton_undo.DropDownItems.Clear();
                this.toolStripItems = new ToolStripMenuItem[this.undoItems.Count];

                // A Stack enumerates from the top, so the most recent operation becomes the first
                // item in the drop-down.
                foreach (ToolStripMenuItem e in this.undoItems)
                {
                    // Removing before adding keeps one handler per item across repeated builds,
                    // since delegates for the same method and target compare equal.
                    e.MouseEnter -= new EventHandler(toolStrip_MouseEnter);// attached once only
                    e.MouseEnter += new EventHandler(toolStrip_MouseEnter);
                    toolStripItems[int0++] = e;
                }

                // The separator and the step counter follow all operation items, so an operation's
                // index in the drop-down equals its depth on the stack.
                this.toolStripItems1 = new ToolStripItemCollection(form.toolStrip_standard, this.toolStripItems);

                this.toolStripItems1.Add(new ToolStripSeparator());

                this.toolStripItem0 = new ToolStripMenuItem();
                this.toolStripItem0.Text = "撤消 0 步操作";
                this.toolStripItem0.MouseEnter += new EventHandler(this.Bottom_MouseEnter);
                // Keeping bottomUndo lets the mouse-enter handlers update the counter text later.
                this.bottomUndo = this.toolStripItem0;
                this.toolStripItems1.Add(this.toolStripItem0);

                form.toolStripSplitButton_undo.DropDownItems.AddRange(this.toolStripItems1);
                this.isPrepareUndo = true;
            }
            else
            {
                form.toolStripSplitButton_redo.DropDownItems.Clear();
                this.toolStripItems = new ToolStripMenuItem[this.redoItems.Count];

                foreach (ToolStripMenuItem e in this.redoItems)
                {
                    e.MouseEnter -= new EventHandler(toolStrip_MouseEnter);
                    e.MouseEnter += new EventHandler(toolStrip_MouseEnter);
                    toolStripItems[int0++] = e;
                }

                this.toolStripItems1 = new ToolStripItemCollection(form.toolStrip_standard, this.toolStripItems);

                this.toolStripItems1.Add(new ToolStripSeparator());

                this.toolStripItem0 = new ToolStripMenuItem();
                this.toolStripItem0.Text = "重复 0 步操作";
                this.toolStripItem0.MouseEnter += new EventHandler(this.Bottom_MouseEnter);
                this.bottomRedo = this.toolStripItem0;
                this.toolStripItems1.Add(this.toolStripItem0);

                form.toolStripSplitButton_redo.DropDownItems.AddRange(this.toolStripItems1);
                this.isPrepareRedo = true;
            }
        }

        private void Bottom_MouseEnter(object sender, EventArgs e)
        {
            if (this.isUndo)
            {
                // Hovering the counter item itself shows zero steps.
                this.bottomUndo.Text = "撤消 0 步操作";
            }
            else
            {
                this.bottomRedo.Text = "重复 0 步操作";
            }
        }

        private void toolStrip_MouseEnter(object sender, EventArgs e)
        {
            // The hovered item's position plus one is the number of steps a click would apply; for
            // example, the third item reads 3 steps.
            toolStripItem0 = (ToolStripMenuItem)sender;
            if (this.isUndo)
            {
                this.bottomUndo.Text = "撤消 " + (form.toolStripSplitButton_undo.DropDownItems.IndexOf(this.toolStripItem0) + 1) + " 步操作";
            }
            else
            {
                this.bottomRedo.Text = "重复 " + (form.toolStripSplitButton_redo.DropDownItems.IndexOf(this.toolStripItem0) + 1) + " 步操作";
            }
        }

        private void ToolStrip_MouseClick(object sender, EventArgs e)
        {
            toolStripItem0 = (ToolStripMenuItem)sender;

            base.AutoRedraw = false;

            if (this.isUndo)
            {
                // Clicking the item at index k runs UnDo k + 1 times, undoing everything above it
                // and the item itself. For example, index 2 undoes three operations. Redraw stays
                // off until all steps are done.
                int0 = form.toolStripSplitButton_undo.DropDownItems.IndexOf(toolStripItem0) + 1;

                for (int n = 0; n < int0; n++)
                {
                    this.UnDo();
                }
            }
            else
            {
                this.int0 = form.toolStripSplitButton_redo.DropDownItems.IndexOf(toolStripItem0) + 1;
                for (int n = 0; n < int0; n++)
                {
                    this.ReDo();
                }
            }

            // FeedBack runs once after all steps, not after each one.
            this.FeedBack();

            base.AutoRedraw = true;
            base.Refresh();
        }

        /// <summary>
        /// 撤消最后一次操作
        /// </summary>
        protected internal void undo_Click()
        {
            // Redraw is suspended so the grid paints once after the change.
            base.AutoRedraw = false;
            this.UnDo();
            base.AutoRedraw = true;
            base.Refresh();

            this.FeedBack();
        }

        /// <summary>
        /// 恢复最后一次撤消
        /// </summary>
        protected internal void redo_Click()
        {
            base.AutoRedraw = false;
            this.ReDo();
            base.AutoRedraw = true;
            base.Refresh();

            this.FeedBack();
        }

        /// <summary>
        /// 插入行列
        /// </summary>
        protected internal void Insert()
        {
            // Does nothing on a locked grid, such as one locked at Load after expiry.
            if (base.Locked)
            {
                return;
            }

            base.AutoRedraw = false;

            // The scroll position is saved here and restored after the insert, so the view doesn't
            // jump.
            int topRow = base.TopRow;

            int leftCol = base.LeftCol;

            // grid_CellChanging is detached for the whole insert and reattached near the end, so
            // it doesn't run while cells shift. Every path below reaches the reattach.
            base.CellChanging -= new Grid.CellChangingEventHandler(this.grid_CellChanging);

            // A copy of the selection bounds, recorded in the Operate before the grid changes.
            Range range2 = new Range(base.Selection.FirstRow, base.Selection.FirstCol, base.Selection.LastRow, base.Selection.LastCol);

            // Whole columns are selected when the selected row count plus 2 equals Rows. For
            // example, with Rows at 101 and rows 1 to 100 selected, 100 - 1 + 2 = 101, so columns
            // are inserted. The column test below mirrors this for rows.
            if (range2.LastRow - range2.FirstRow + 2 == base.Rows)//先判断是否要插入列，设置条件为 当选中区域行数+2=文档当前行数 ,+2 考虑表头和滚动条
            {
                this.operate = new Operate();
                this.operate.Name = OpName.InsertCol;
                this.operate.range1 = range2;
                this.operate.OldRange = range2;
                this.operate.NewRange = range2;
                this.undoMenu(operate);
                this.Undo.Push(this.operate);

                // Each insert counts as one operation, so IsDocumentChanged stays true until
                // opCountSaved is matched to opCount.
                this.opCount++;
                this.FeedBackForOperate();

                // The undo record and its menu item are pushed before the grid itself changes.
                base.Selection.InsertCols();

                // Column records are adjusted only for column inserts, not for row inserts.
                RefreshColNum(range2, SearchHeaderEnum.InsertCol);
            }
            else if (range2.LastCol - range2.FirstCol + 2 == base.Cols)//否则插入行
            {

                this.operate = new Operate();
                this.operate.Name = OpName.InsertRow;
                this.undoMenu(operate);

                this.operate.range1 = range2;
                this.operate.OldRange = range2;
                this.operate.NewRange = range2;

                this.Undo.Push(this.operate);

                this.opCount++;
                this.FeedBackForOperate();

                base.Selection.InsertRows();
            }

            // The original range is reselected on every path, including when the selection spans
            // neither all rows nor all columns and nothing is inserted.
            this.SelectCells(range2.FirstRow, range2.FirstCol, range2.LastRow, range2.LastCol);
            base.TopRow = topRow;
            base.LeftCol = leftCol;
            base.AutoRedraw = true;
            base.Refresh();
            base.CellChanging += new Grid.CellChangingEventHandler(this.grid_CellChanging);
            // stringOldText takes the active cell's text, with null turned into an empty string.
            stringOldText = base.ActiveCell.Text == null ? "" : base.ActiveCell.Text;
        }

        #endregion
        #endregion
    }
}

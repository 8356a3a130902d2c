using System;
using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// Backed by byte, so it stores in one byte.
    /// </summary>
    internal enum AssemblyEnum : byte
    {
        None = 0,
        ExcelPlusSimple,
        ExcelPlusFull,
        ExcelBookSimple,
        ExcelBookFull

    }

    internal enum BankupOption
    {
        None,
        Notify,
        Auto
    }

    /// <summary>
    /// 列或字段的对齐方式定义
    /// </summary>
    public enum ColAligmentEnum : byte
    {
        /// <summary>
        /// 常规
        /// </summary>
        GeneralGeneral,
        /// <summary>
        /// 常规+上对齐
        /// </summary>
        GeneralTop,
        /// <summary>
        /// 常规+中对齐
        /// </summary>
        GeneralCenter,
        /// <summary>
        /// 常规+下对齐
        /// </summary>
        GeneralBottom,
        /// <summary>
        /// 左对齐+常规
        /// </summary>
        LeftGeneral,
        /// <summary>
        /// 左对齐+上对齐
        /// </summary>
        LeftTop,
        /// <summary>
        /// 左对齐+中对齐
        /// </summary>
        LeftCenter,
        /// <summary>
        /// 左对齐+下对齐
        /// </summary>
        LeftBottom,
        /// <summary>
        /// 中对齐+常规
        /// </summary>
        CenterGeneral,
        /// <summary>
        /// 中对齐+上对齐
        /// </summary>
        CenterTop,
        /// <summary>
        /// 中对齐+中对齐
        /// </summary>
        CenterCenter,
        /// <summary>
        /// 中对齐+下对齐
        /// </summary>
        CenterBottom,
        /// <summary>
        /// 右对齐+常规
        /// </summary>
        RightGeneral,
        /// <summary>
        /// 右对齐+上对齐
        /// </summary>
        RightTop,
        /// <summary>
        /// 右对齐+中对齐
        /// </summary>
        RightCenter,
        /// <summary>
        /// 右对齐+下对齐
        /// </summary>
        RightBottom,
    }

    internal enum ColorEnum : byte
    {
        DarkGreen,
        DarkKhaki,
        DarkMagenta,
        DarkOliveGreen,
        DarkOrange,
        DarkOrchid,
        DarkRed,
        DarkSalmon,
        DarkSeaGreen,
        DarkSlateBlue,
        DarkSlateGray,
        Red,
        Fuchsia
    }

    /// <summary>
    /// 比较结果枚举类型
    /// </summary>
    internal enum CompareEnum : byte
    {
        /// <summary>
        /// 无比较结果
        /// </summary>
        None = 0,
        /// <summary>
        /// 左边大于（晚于）右边
        /// </summary>
        More,
        /// <summary>
        /// 左边小于（早于）右边
        /// </summary>
        Less
    }

    /// <summary>
    /// The explicit values 3, 11, 12 and 13 are fixed codes. Keep them when adding members.
    /// </summary>
    internal enum DataTypeEnum : byte
    {
        None,
        字符串,
        富文本 = 2,
        数值 = 3,
        日期 = 11,
        时间 = 12,
        日期和时间 = 13,
        Double = 富文本
    }

    /// <summary>
    /// 日期单位
    /// </summary>
    public enum DateUnitEnum : byte
    {
        None,
        Year,
        Quarter,
        Month,
        Week,
        Day,
        ByDay = Day
    }

    internal enum DefinedHeaderEnum:byte
    {
        /// <summary>
        /// 没有后缀
        /// </summary>
        None,
        /// <summary>
        /// 录入日期
        /// </summary>
        RecordingDate,
        /// <summary>
        /// 录入时间
        /// </summary>
        RecordingTime,
        /// <summary>
        /// 录入日期和时间
        /// </summary>
        RecordingDateTime,
        /// <summary>
        /// 总计金额
        /// </summary>
        Amount = 5,
    }

    internal struct DocInfoEx
    {
        /// <summary>
        /// 账号//不包括股票账户，股票账户为主账号下面的子账号
        /// </summary>
        public byte byteAccId;//不包括股票账户，股票账户为主账号下面的子账号
        /// <summary>
        /// 单据类型
        /// </summary>
        public DocTypeEnum enumDocType;
        /// <summary>
        /// 单据类型名称
        /// </summary>
        public string stringDocTypeName;
    }

    /// <summary>
    /// Member values come from their position, including the ENUM placeholders. Inserting or
    /// removing a member shifts every later value. The byte backing caps the count at 256.
    /// </summary>
    internal enum DocTypeEnum : byte
    {
        None,
        /// <summary>
        /// 支出
        /// </summary> 
        Payout,
        /// <summary>
        /// 收入
        /// </summary>
        Income,

        ENUM0,
        ENUM1,
        ENUM2,
        ENUM3,
        ENUM4,

        /// <summary>
        /// 可清算的欠款
        /// </summary>
        Credit,
        /// <summary>
        /// 需要清算的欠款
        /// </summary>
        Debt,
        ENUM5,
        ENUM6,
        ENUM7,
        ENUM8,
        ENUM9,

        /// <summary>
        /// 股票
        /// </summary>
        Stock,
        /// <summary>
        /// 基金
        /// </summary>
        Fund,
        /// <summary>
        /// 债券
        /// </summary>
        Bond,
        /// <summary>
        /// 股票期货
        /// </summary>
        Futures,
        /// <summary>
        /// 投资
        /// </summary>
        Investment,
        //普通账户资产类（可用户自定义）
        Loan,
        ENUM10,
        ENUM11,
        ENUM12,
        ENUM13,
        ENUM14,
        ENUM15,
        ENUM16,
        ENUM17,
        ENUM18,
        ENUM19,

        /// <summary>
        /// 人际关系
        /// </summary>
        Relation,
        /// <summary>
        /// 资产（不动产）
        /// </summary>
        Asset,
        /// <summary>
        /// 汽车资产
        /// </summary>
        Autocar,
        /// <summary>
        /// 物品资产
        /// </summary>
        Goods,
        /// <summary>
        /// 证件资源库
        /// </summary>
        Certificate,
        /// <summary>
        /// 密码资源库
        /// </summary>
        Password,
        /// <summary>
        /// 纪念日
        /// </summary>
        Record,
        /// <summary>
        /// 事件
        /// </summary>
        Affair,
        /// <summary>
        /// 日期
        /// </summary>
        Date,
        /// <summary>
        /// 行程
        /// </summary>
        Scheldule,

        ENUM20,
        ENUM21,
        ENUM22,
        ENUM23,
        ENUM24,
        ENUM25,
        ENUM26,
        ENUM27,
        ENUM28,
        ENUM29,
        ENUM30,
        ENUM31,
        ENUM32,
        ENUM33,
        ENUM34,
        ENUM35,
        ENUM36,
        ENUM37,
        ENUM38,
        ENUM39,

        IncomeAndPayout,
        EntryStockAndSales
    }

    /// <summary>
    /// 拖动类型
    /// </summary>
    internal enum DragMethodEnum : byte
    {
        /// <summary>
        /// 不准拖动
        /// </summary>
        None,
        /// <summary>
        /// 整行拖动
        /// </summary>
        DragByRow,
        /// <summary>
        /// 整列拖动
        /// </summary>
        DragByCol,
        /// <summary>
        /// 单元格拖动
        /// </summary>
        DragByCells,
    }

    /// <summary>
    /// 货币符号
    /// </summary>
    internal enum ExSignEnum : byte
    {
        /// <summary>
        /// 不显示货币符号
        /// </summary> 
        None,
        /// <summary>
        /// 人民币
        /// </summary>
        RMB,
        /// <summary>
        /// 美元
        /// </summary>
        DOLLAR,
        /// <summary>
        /// 欧元
        /// </summary>
        EUR,
        /// <summary>
        /// 英镑
        /// </summary>
        POUND,
    }

    internal enum ExitCodeEnum:byte
    {
        Run,
        Normal,
        Update,
        NoError = Run
    }

    internal enum FileFormatEnum : byte
    {
        None,
        XLS,
        XSS,
        TXT
    }

    internal enum FixedRowShowEnum
    {
        None,
        Number,
        Letter,
    }

    /// <summary>  
    /// 公式种类
    /// </summary>
    internal enum FormulaTypeEnum
    {
        /// <summary>
        /// 录入者
        /// </summary>
        Recorder,
    }

    internal enum GetDateEnum : byte
    {
        FLHZ,
        ALARM
    }

    /// <summary>
    /// 网格的滚动状态
    /// </summary>
    public enum GridScrollStateEnum : byte
    {
        /// <summary>
        /// 无状态
        /// </summary>
        None,
        /// <summary>
        /// 按钮升起
        /// </summary>
        MouseUp,
        /// <summary>
        /// 按钮按下
        /// </summary>
        MouseDown
    }

    internal interface IId
    {
        int Id { get; set; }
    }
   
    /// <summary>
    /// 键盘钩子结构体
    /// </summary>
    public struct KeyBoardHookStruct
    {
        /// <summary>
        /// 定义了辅助键的名称（将数字转换为相应的键）
        /// </summary>
        public int vkCode;
        /// <summary>
        /// 硬件扫描码
        /// </summary>
        public int scanCode;
        /// <summary>
        /// 键标志
        /// </summary>
        public int flags;
        /// <summary>
        /// 指定的时间戳记
        /// </summary>
        public int time;
        /// <summary>
        /// 指定了与消息相关的额外信息
        /// </summary>
        public int dwExtraInfo;
    }

  

    internal struct LastDataCell
    {
        /// <summary>
        /// 操作个数
        /// </summary>
        public int intUndosCount;
        /// <summary>
        /// 行
        /// </summary>
        public int row;
        /// <summary>
        /// 列
        /// </summary>
        public int col;
    }

    internal enum LeaveEnum : byte
    {
        NULL,
        DOWN,
        MOVE,
        UP
    }

    internal enum LightColorEnum : int
    {
        /// <summary>
        /// Green
        /// </summary>
        Green,
        /// <summary>
        /// Yellow
        /// </summary>
        Yellow,
        /// <summary>
        /// Orange
        /// </summary>
        Orange,
        /// <summary>
        /// Red
        /// </summary>
        Red
    }

    internal enum MButtonEnum:int
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// 选整行
        /// </summary>
        SelectWholeRow,
        /// <summary>
        /// 鼠标之手
        /// </summary>
        MouseHand,
    }

    /// <summary>
    /// Mirrors the native message structure; field order matters for marshalling.
    /// </summary>
    internal struct MSG
    {
        public IntPtr HWnd;
        public uint Msg;
        public IntPtr WParam;
        public IntPtr LParam;
        public uint time;
        public System.Drawing.Point pt;
    }

    internal enum MenuStyle
    {
        Office2003,
        VS2008
    }

    internal enum MouseEnum : byte
    {
        None,
        Mouse_On,
        Mouse_Down,
        Mouse_Move,
        Mouse_Up
    }

    internal struct MouseHandInfo
    {
        /// <summary>
        /// 状态类型
        /// </summary>
        internal MouseHandStateEnum handState;
        /// <summary>
        /// 图标类型
        /// </summary>
        internal MouseHandTypeEnum handType;
        /// <summary>
        /// 鼠标坐标
        /// </summary>
        internal System.Drawing.Point point;
        /// <summary>
        /// 角度
        /// </summary>
        internal float angle;
        /// <summary>
        /// 距离
        /// </summary>
        internal int distance;
         /// <summary>
        /// 汉字显示-比例尺
        /// </summary>
        internal float rate;
        /// <summary>
        /// 是否运行
        /// </summary>
        internal bool isRun;
    }

    internal enum MouseHandStateEnum : byte
    {
        None,
        MButton_Down,
        Mouse_Move,
        MButton_Up
    }


    internal enum MouseHandTypeEnum : byte
    {
        Hand_Down,
        Hand_Up
    }

    /// <summary>
    /// 鼠标钩子结构体
    /// </summary>
    public struct MouseHookStruct
    {
        /// <summary>
        /// 光标点位置（屏幕坐标）
        /// </summary>
        public System.Drawing.Point p;    //光标点位置（屏幕坐标）
        /// <summary>
        /// 处理鼠标消息的窗口句柄
        /// </summary>
        public IntPtr HWnd;            //处理鼠标消息的窗口句柄
        /// <summary>
        /// 点击测试值
        /// </summary>
        public uint wHitTestCode;       //点击测试值
        /// <summary>
        /// 指定了与消息相关的额外信息
        /// </summary>
        public int dwExtraInfo;         //指定了与消息相关的额外信息
    }

    public struct MouseInfoStruct
    {
        /// <summary>
        /// 光标点位置（屏幕坐标）
        /// </summary>
        public System.Drawing.Point p;    //光标点位置（屏幕坐标）
    }

    internal enum OpName : byte
    {
        /// <summary>
        /// 输入
        /// </summary>
        Input,
        /// <summary>
        /// 剪切
        /// </summary>
        Cut,
        /// <summary>
        /// 清除
        /// </summary>
        Clear,
        /// <summary>
        /// 粘贴
        /// </summary>
        Paster,
        /// <summary>
        /// 插入行
        /// </summary>
        InsertRow,
        /// <summary>
        /// 插入列
        /// </summary>
        InsertCol,
        /// <summary>
        /// 删除行
        /// </summary>
        DeleteRow,
        /// <summary>
        /// 删除列
        /// </summary>
        DeleteCol,
        /// <summary>
        /// 替换
        /// </summary>
        Replace,
        /// <summary>
        /// 全部替换
        /// </summary>
        ReplaceAll,
        /// <summary>
        /// 自动输入
        /// </summary>
        AutoInput,
        /// <summary>
        /// 拖动区域
        /// </summary>
        RangeDrag,
        /// <summary>
        /// 排序
        /// </summary>
        Sort,
    }

    internal enum OutSideDragEnum : byte
    {
        None,
        Enter
    }

    public enum PeriodEnum : byte
    {
        None,
        LastYear,
        ThisYear,
        LastQuarter,
        ThisQuarter,
        LastMonth,
        ThisMonth,
        LastWeek,
        ThisWeek,
        Yestoday,
        Today
    }

    internal enum PosRangeEnum : byte
    {
        None,
        /// <summary>
        /// 前面
        /// </summary>
        First,
        /// <summary>
        /// 后面
        /// </summary>
        Last,
        /// <summary>
        /// 前后都有
        /// </summary>
        Both,
        In = First
    }

    public enum PosRef : byte
    {
        None,
        Absolute,
        Relative
    }

    public enum PosUnitEnum : byte
    {
        None,
        /// <summary>
        /// 由列数据类型决定
        /// </summary>
        Auto,
        /// <summary>
        /// 已选区域的第0列的变化日期（从小到大，无数据就置0）
        /// </summary>
        Day,
        /// <summary>
        /// 行
        /// </summary>
        Row
    }

    internal enum PosWhenNoneEnum : byte
    {
        None,
        Left,
        Right,
        Max = Right,
        Min = Left,
        PosNear = Right
    }

    public enum SearchHeaderEnum:int  
    {
        InsertCol,
        DeleteCol
    }

    internal enum SearchEnum :int 
    {
        Find,
        Replace,
        FindAll,
        ReplaceAll
    }

    /// <summary>
    /// 选择模式枚举
    /// </summary>
    internal enum SelectionShapeEnum
    {
        None,
        All,
        Cell,
        OneRow,
        OneCol,
        Rows,
        Cols,
        Cells
    }

    internal enum SetGridEnum : byte
    {
        Relative,
        Absolute
    }

    /// <summary>
    /// 取消计算范围的枚举
    /// </summary>
    public enum SubTalRangeEnum
    {
        /// <summary>
        /// 按行计算
        /// </summary>
        Row,
        /// <summary>
        /// 按天计算
        /// </summary>
        Date,
        /// <summary>
        /// 自动
        /// </summary>
        Auto
    }

    public struct TempGridInfo
    {
        public int Rows;
        public int Cols;
        public byte[] colAligments;
        public short[] colWidths;
        public byte imgIndex;
        public string title;
        public List<int> intLibs;
    }

    internal enum UpdateHowOption
    {
        Notify,
        Auto
    }

    internal enum UpdateWhenOption
    {
        Run,
        Never,
        Week,
    }

    internal enum VoiceStateEnum
    {   /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// 噪音
        /// </summary>
        Noise,
        /// <summary>
        /// Light
        /// </summary>
        Light,
        /// <summary>
        /// Weight
        /// </summary>
        Weight,
        /// <summary>
        /// Voice
        /// </summary>
        Voice
    }

    internal delegate void DEG();

    internal delegate object _DEG();

    /// <summary>
    /// isAscending lets one comparer serve both sort directions.
    /// </summary>
    public delegate int CompareDelegate<T>(T left, T right, bool isAscending);

    /// <summary>
    /// DefineConstants
    /// </summary>
    internal static class DefineConstants
    {
        public const int IDM_ABOUTBOX = 0x0010;
        public const int IDD_ABOUTBOX = 100;
        public const int IDS_ABOUTBOX = 101;
        public const int IDD_MFCC_DIALOG = 102;
        public const int IDR_MAINFRAME = 128;
        public const int IDC_TREE = 1000;
        public const int IDC_LIST = 1001;
        public const int IDC_EDIT1 = 1002;
        public const int IDC_BUTTON1 = 1003;
        public const int IDC_PATH = 1006;
        public const int _APS_NEXT_RESOURCE_VALUE = 129;
        public const int _APS_NEXT_COMMAND_VALUE = 32771;
        public const int _APS_NEXT_CONTROL_VALUE = 1004;
        public const int _APS_NEXT_SYMED_VALUE = 101;
    }
}

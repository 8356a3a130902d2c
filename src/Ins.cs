/*
 * Keeps the program's shared state in static fields: the main window, the active and open
 * documents, the voice assistant and pending grid info, then appearance defaults, options and
 * runtime flags. The field initializers run once, before any static field is first read, and that
 * is when CjkFont picks the fonts. SelectedGrid reads through the active document and NewNum hands
 * out increasing numbers. The two helper methods turn a path into a temporary file name and play a
 * sound.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// The program's shared instances and settings, with the values it starts with.
    /// </summary>
    internal static class Ins
    {
        #region 实例
        /// <summary>
        /// 主窗口
        /// </summary>
        internal static frmMain fM;
        /// <summary>
        /// 活动文档
        /// </summary>
        internal static Document doc;
        /// <summary>
        /// 打开的文档
        /// </summary>
        internal static Documents docs = new Documents();
        /// <summary>
        /// 语音助手，未启用语音输入时为 null
        /// </summary>
        internal static VoiceAssist VoiceAssist;
        /// <summary>
        /// 待建表格的行列、列宽、对齐、标题和词库（由读取文件处填写，new MyGrid 读取）
        /// </summary>
        internal static TempGridInfo tempGridInfo;

        /// <summary>
        /// 活动文档的当前表格
        /// </summary>
        internal static MyGrid SelectedGrid
        {
            // Gives null instead of throwing while no document is active.
            get { return doc == null ? null : doc.SelectedGrid; }
        }
        #endregion

        #region 外观
        /// <summary>
        /// Each field calls CjkFont separately, so the two fonts are distinct objects.
        /// </summary>
        internal static Font fontHeader = CjkFont(9F);
        internal static Font fontContent = CjkFont(9F);
        internal static Color colorGridLine = Color.FromArgb(192, 192, 192);
        internal static Color colorBackColor1 = Color.White;
        internal static Color colorBackColor2 = Color.FromArgb(240, 245, 252);
        internal static Color colorRowLighten = Color.FromArgb(255, 255, 192);
        internal static FixedRowShowEnum enumFixedRowShow = FixedRowShowEnum.Letter;
        internal static MenuStyle enumMenuStyle = MenuStyle.Office2003;
        internal static ToolStripRenderer niceRenderer = new ToolStripProfessionalRenderer();
        #endregion

        #region 选项
        /// <summary>
        /// 日期导航的起始单位
        /// </summary>
        internal static DateUnitEnum enumViewUnit = DateUnitEnum.Month;
        internal static MButtonEnum enumMButton = MButtonEnum.SelectWholeRow;
        /// <summary>
        /// 语音识别结果自动键入前的等待时间（毫秒，20 的倍数）
        /// </summary>
        internal static int intWaitTime = 2000;
        internal static string stringLanguage = "zh-CN";
        /// <summary>
        /// 备份数据库 ExcelPlus_Backup.mdb 所在的文件夹
        /// </summary>
        internal static string stringBackupFolder = Application.StartupPath;
        internal static bool isTrimSpace = true;
        internal static bool isOneInsideSpace = true;
        internal static bool isAutoRecording = true;
        internal static bool isAutoCursor = false;
        internal static bool isSwitchInput = false;
        internal static bool isRowLighten = false;
        internal static bool isEarlyAlarm = true;
        internal static bool isAutoEnd = true;
        internal static bool isAlarmSound = false;
        internal static bool isShowNewItem = true;
        #endregion

        #region 状态
        /// <summary>
        /// 未激活时锁定表格（MyGrid_Load）
        /// </summary>
        internal static bool isExpired;
        internal static bool isSpeechReg;
        internal static bool isRecognizing;
        internal static bool IsHookControl;
        /// <summary>
        /// 程序运行时为 NoError，退出时改变以结束各表格的扫描线程
        /// </summary>
        internal static ExitCodeEnum enumExitCode = ExitCodeEnum.NoError;
        internal static int fileVersion;

        private static int newNum;
        /// <summary>
        /// 未命名文档的编号，每次读取加一
        /// </summary>
        internal static int NewNum
        {
            // The counter rises before it is returned: the first read gives 1 and the next gives
            // 2, so every read uses up a number.
            get { return ++newNum; }
        }
        #endregion

        /// <summary>
        /// 宋体；没有宋体时（如 Linux）用字宽与之相同的文泉驿等宽正黑（表格按宋体的字宽定列宽）
        /// </summary>
        private static Font CjkFont(float size)
        {
            // A Font asked for a missing family is built with a substitute, so Name shows the
            // family actually found; that family may report either its Chinese or its English
            // name.
            Font font = new Font("宋体", size);
            if (font.Name != "宋体" && font.Name != "SimSun")
            {
                Font mono = new Font("WenQuanYi Zen Hei Mono", size);
                if (mono.Name == "WenQuanYi Zen Hei Mono")
                {
                    // The font that is not returned is disposed to release its handle.
                    font.Dispose();
                    return mono;
                }
                mono.Dispose();
            }
            return font;
        }

        /// <summary>
        /// 将文件的完整路径转为临时文件夹中的一个文件名：":" 变为 "$"，"\" 与 "/" 变为 "#"
        /// </summary>
        internal static string FileToTemporary(string fullFileName)
        {
            // For example, C:\Data\a.xls becomes C$#Data#a.xls, one flat name with no folder
            // separators; a null path throws.
            return fullFileName.Replace(':', '$').Replace('\\', '#').Replace('/', '#');
        }

        /// <summary>
        /// 播放声音文件（winmm PlaySound 的参数形式；fdwSound 含 1 时异步，否则播放完毕才返回）
        /// </summary>
        internal static bool PlaySound(string pszSound, IntPtr hmod, int fdwSound)
        {
            try
            {
                SoundPlayer player = new SoundPlayer(pszSound);
                // Bit 1 decides the mode: fdwSound 3 plays asynchronously and 2 plays
                // synchronously. Play returns at once while the sound goes on.
                if ((fdwSound & 1) != 0)
                {
                    player.Play();
                }
                else
                {
                    // PlaySync blocks until the sound ends, and the player is disposed afterwards.
                    player.PlaySync();
                    player.Dispose();
                }
                return true;
            }
            catch
            {
                // Any failure, such as a missing or unreadable file, gives false instead of an
                // exception.
                return false;
            }
        }
    }
}

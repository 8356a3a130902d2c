/*
 * Starts the application: it turns on visual styles, then runs frmMain with the command-line
 * arguments until that window closes.
 */
using System;
using System.Windows.Forms;

namespace ExcelPlus
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。命令行中的每个参数是一个要打开的文件。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain(args));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// Tests that create WinForms objects run one at a time in this collection.
    /// </summary>
    [CollectionDefinition("UI", DisableParallelization = true)]
    public class UICollection
    {
    }

    /// <summary>
    /// The one way tests make windows: each test on an STA thread of its own, as the program's main thread.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Runs action on its own STA thread, which pumps its messages while the action waits (Application.DoEvents),
        /// then closes there every window it left open, waits for the pool work its sheets queued, and rethrows what it
        /// threw; fails after two minutes (a message box left open would otherwise hang the run).
        /// </summary>
        internal static void RunSta(Action action)
        {
            int idle = PoolBusy();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { CloseWindows(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the UI thread did not finish");
            // A sheet's pool work that outlived its test would reach the next test's main window while that window
            // is still making its handle, when it looks as if it belonged to the pool thread.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (PoolBusy() > idle && DateTime.Now < end)
                Thread.Sleep(20);
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        static int PoolBusy()
        {
            int max, available, io;
            ThreadPool.GetMaxThreads(out max, out io);
            ThreadPool.GetAvailableThreads(out available, out io);
            return max - available;
        }

        /// <summary>
        /// Ends the sheets' scans and disposes the windows of this thread without the save prompts; the next test
        /// starts its own main window.
        /// </summary>
        static void CloseWindows()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                if (!f.InvokeRequired)
                    forms.Add(f);
            }
            foreach (Form f in forms)
            {
                if (f is frmGrid)
                    ((frmGrid)f).StopScans();
                // The barcode library's watcher lives as long as the program; here it ends with its window.
                if (f is frmMain)
                    ((IDisposable)typeof(PayItemService).GetField("fileWatcher", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(((frmMain)f).payItemService)).Dispose();
            }
            foreach (Form f in forms)
            {
                if (!f.IsDisposed)
                    f.Dispose();
            }
            Ins.docs.Clear();
            Ins.doc = null;
            // Give the scans time to see that they were stopped.
            DateTime end = DateTime.Now.AddMilliseconds(300);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Ins.enumExitCode = ExitCodeEnum.NoError;
        }
    }
}

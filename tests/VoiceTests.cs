/*
 * Drives voice input in the main window through System.Speech. A voice library file is written
 * first, the main window is shown and pumped, and VoiceAssist is set up the way the start command
 * sets it up; after that, EmulateRecognize feeds words to the recognizer. The tests check which
 * grammars are enabled for the active column, that a recognized word is typed and committed when
 * its countdown ends, and the spoken commands. They also check that the voice and barcode library
 * files read back what was written. VoiceMenuTests goes through the menu items instead, and the
 * finally blocks put back the Ins flags and delete the files the tests wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Speech.Recognition;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// Voice input, driven as the main window joins it: the main window with its
    /// document, VoiceAssist started on the active sheet, speech given through the recognizer
    /// stand-in's EmulateRecognize.
    /// </summary>
    [Collection("UI")]
    public class VoiceTests
    {
        /// <summary>
        /// A relative name, so it resolves against the current directory; the tests delete it
        /// before and after use so each one reads only the libraries it wrote.
        /// </summary>
        internal const string VoiceFile = "语音库.wav";

        /// <summary>
        /// Runs pending messages every 10 ms until the condition holds or ms have passed. It
        /// asserts nothing, so callers check the result themselves; with () =&gt; false it just
        /// waits the full time.
        /// </summary>
        static void Pump(Func<bool> until, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The 300 ms of pumping lets the window's start-up messages run before a test reaches
        /// Ins.SelectedGrid.
        /// </summary>
        internal static frmMain StartMain(params string[] files)
        {
            frmMain main = new frmMain(files);
            main.Show();
            Pump(() => false, 300);
            return main;
        }

        static LibraryVoice Library(int id, string name, params string[] words)
        {
            LibraryVoice lib = new LibraryVoice();
            lib.Id = id;
            lib.Text = name;
            foreach (string w in words)
            {
                Voice v = new Voice();
                v.Text = w;
                lib.Voices.Add(v);
            }
            return lib;
        }

        /// <summary>The voice library file the start reads: 支出 (1) and 收入 (2).</summary>
        internal static void WriteLibraries()
        {
            // The old file is deleted so the file written next holds only these two libraries.
            File.Delete(VoiceFile);
            VoiceAssist va = new VoiceAssist();
            va.Libraries.Add(Library(1, "支出", "早餐", "午餐"));
            va.Libraries.Add(Library(2, "收入", "工资"));
            va.WriteWav();
        }

        /// <summary>The main window's "start voice input".</summary>
        static VoiceAssist StartVoice()
        {
            VoiceAssist va = new VoiceAssist();
            // The libraries are read before Initializer: the grammars checked later carry the
            // names 支出 and 收入 from this file.
            va.ReadWav();
            // On a machine with no speech recognizer the test fails here, before any grammar is
            // built.
            Assert.True(va.CheckSpeechRecognizer());
            Ins.VoiceAssist = va;
            va.Initializer();
            Ins.isSpeechReg = true;
            Ins.isRecognizing = true;
            Ins.fM.lbl_Voice.Text = "正在聆听";
            return va;
        }

        /// <summary>The main window's "stop voice input", then voice off for the other tests.</summary>
        static void StopVoice(VoiceAssist va)
        {
            // The engine may already be disposed, for example after 保存并退出 has closed the main
            // window.
            try { va.CancelRecognize(); } catch (ObjectDisposedException) { }
            Ins.isRecognizing = false;
            Ins.isSpeechReg = false;
            // The dictionary window may already be closed when the window that owns it went first.
            if (!va.fDict.IsDisposed)
                va.fDict.Close();
            Ins.VoiceAssist = null;
            File.Delete(VoiceFile);
        }

        /// <summary>
        /// Joins the names of the enabled grammars in the engine's order with commas, for example
        /// "语音命令,支出,收入".
        /// </summary>
        static string EnabledGrammars(VoiceAssist va)
        {
            List<string> names = new List<string>();
            foreach (Grammar g in va.SpeechRecognitionEngine.Grammars)
            {
                if (g.Enabled)
                    names.Add(g.Name);
            }
            return string.Join(",", names.ToArray());
        }

        /// <summary>
        /// VoiceId is stored as an sbyte, so the library ids -1, 0, 1 and 2 used here fit it.
        /// </summary>
        static Col Column(int num, int voiceId)
        {
            Col col = new Col();
            col.Id = num;
            col.Num = num;
            col.VoiceId = (sbyte)voiceId;
            return col;
        }

        [Fact]
        public void StartPauseResumeStop_ListensWithTheLibraryFileAndShowsTheDictionary()
        {
            Ui.RunSta(() =>
            {
                WriteLibraries();
                frmMain main = StartMain();
                VoiceAssist va = StartVoice();
                try
                {
                    Assert.True(va.fDict.Visible);
                    Assert.Equal("语音命令", va.SpeechRecognitionEngine.Grammars[0].Name);
                    Assert.Equal("语音命令,支出,收入", EnabledGrammars(va));
                    // Pausing and resuming show up only in the label text, which switches between
                    // 暂停聆听 and 正在聆听.
                    va.StopRecognizeAsync();
                    Assert.Equal("暂停聆听", main.lbl_Voice.Text);
                    va.StartRecognizeAsync();
                    Assert.Equal("正在聆听", main.lbl_Voice.Text);
                }
                finally
                {
                    StopVoice(va);
                    main.Hide();
                }
            });
        }

        [Fact]
        public void RecognizedWord_IsTypedAndCommittedAfterTheCountdown_RejectedNothingIsIgnored()
        {
            Ui.RunSta(() =>
            {
                WriteLibraries();
                frmMain main = StartMain();
                // The wait time and the auto-recording flag are shared through Ins, so both are
                // saved here and put back in finally.
                int wait = Ins.intWaitTime;
                bool auto = Ins.isAutoRecording;
                // The default: Enter moves on to the next cell, and leaving the cell records the input.
                Ins.isAutoRecording = true;
                // Not a multiple of 20: the countdown's steps pass the bar's maximum.
                Ins.intWaitTime = 190;
                VoiceAssist va = StartVoice();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    grid.Cell(1, 1).SetFocus();
                    // With no grammar matching, EmulateRecognize returns null and the cell stays
                    // empty.
                    Assert.Null(va.SpeechRecognitionEngine.EmulateRecognize("不存在"));
                    Assert.Equal("", grid.Cell(1, 1).Text);
                    // A word that is heard returns a result and starts the countdown, while
                    // IsCancelAutoInput is still false.
                    Assert.NotNull(va.SpeechRecognitionEngine.EmulateRecognize("早餐"));
                    Assert.False(va.IsCancelAutoInput);
                    // The countdown ends with Enter, which ends the auto input.
                    Pump(() => va.IsCancelAutoInput, 5000);
                    Assert.True(va.IsCancelAutoInput);
                    Assert.Equal("早餐", grid.Cell(1, 1).Text);
                    // ProgressBar throws when Value is set past Maximum, so the last step has to
                    // be held at the maximum.
                    Assert.Equal(va.fDict.progressBar1.Maximum, va.fDict.progressBar1.Value);
                    // Recorded as typed input: undoable, and saved with the document.
                    Assert.Contains(grid.Undo, op => op.Name == OpName.Input && op.Cells[0].point == new System.Drawing.Point(1, 1)
                        && op.Cells[0].strOld == "" && op.Cells[0].strNew == "早餐");
                    // 确定 after the countdown does not type the committed candidate into the next cell.
                    int row = grid.ActiveCell.Row, col = grid.ActiveCell.Col;
                    string text = grid.ActiveCell.Text;
                    va.SpeechRecognitionEngine.EmulateRecognize("确定");
                    // With no candidate waiting, 确定 moves neither the active cell nor its text.
                    Assert.Equal(new[] { row, col }, new[] { grid.ActiveCell.Row, grid.ActiveCell.Col });
                    Assert.Equal(text, grid.ActiveCell.Text);
                }
                finally
                {
                    Ins.intWaitTime = wait;
                    Ins.isAutoRecording = auto;
                    StopVoice(va);
                    main.Hide();
                }
            });
        }

        [Fact]
        public void Commands_CancelConfirmSaveAndSaveAndExit()
        {
            Ui.RunSta(() =>
            {
                string path = Path.GetFullPath("voice-commands.txt");
                // The file is opened as the document, so the save commands below have a file to
                // write to.
                File.WriteAllText(path, "项目\t金额\r\n", Encoding.Default);
                string barcodes = Path.Combine(Application.StartupPath, "条码库.txt");
                // Whether a barcode file was there beforehand is recorded, so finally deletes only
                // a file created during this test.
                bool hadBarcodes = File.Exists(barcodes);
                WriteLibraries();
                frmMain main = StartMain(path);
                int wait = Ins.intWaitTime;
                // A 60-second wait keeps the countdown from committing on its own, so only the
                // spoken commands commit here.
                Ins.intWaitTime = 60000;
                ExitCodeEnum exit = Ins.enumExitCode;
                VoiceAssist va = StartVoice();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    grid.Cell(2, 1).SetFocus();
                    SpeechRecognitionEngine engine = va.SpeechRecognitionEngine;
                    engine.EmulateRecognize("早餐");
                    Assert.False(va.IsCancelAutoInput);
                    // 早餐 is waiting and 取消 drops it; then 午餐 waits and 确定 commits it, so (2,1)
                    // holds 午餐.
                    engine.EmulateRecognize("取消");
                    Assert.True(va.IsCancelAutoInput);
                    engine.EmulateRecognize("午餐");
                    Assert.False(va.IsCancelAutoInput);
                    engine.EmulateRecognize("确定");
                    Assert.True(va.IsCancelAutoInput);
                    Assert.Equal("午餐", grid.Cell(2, 1).Text);
                    // The file is deleted before each save command, so its reappearance proves
                    // that the command itself wrote it.
                    File.Delete(path);
                    engine.EmulateRecognize("保存");
                    Assert.True(File.Exists(path));
                    File.Delete(path);
                    engine.EmulateRecognize("保存并退出");
                    // Pumps for up to two seconds while the window closes; a window that is hidden
                    // but not yet disposed is accepted too.
                    Pump(() => main.IsDisposed, 2000);
                    Assert.True(File.Exists(path));
                    Assert.True(main.IsDisposed || !main.Visible);
                }
                finally
                {
                    Ins.intWaitTime = wait;
                    Ins.enumExitCode = exit;
                    StopVoice(va);
                    if (!main.IsDisposed)
                        main.Hide();
                    File.Delete(path);
                    if (!hadBarcodes)
                        File.Delete(barcodes);
                }
            });
        }

        [Fact]
        public void Grammar_FollowsTheActiveColumnsVoiceDictionary()
        {
            Ui.RunSta(() =>
            {
                WriteLibraries();
                frmMain main = StartMain();
                MyGrid grid = Ins.SelectedGrid;
                // Column 1 uses library 1, column 2 has VoiceId -1 and gets only the commands, and
                // column 3, with VoiceId 0, gets the libraries in grid.intLibs, here 2 (收入), as
                // the three checks below show.
                grid.cols.Add(Column(1, 1));
                grid.cols.Add(Column(2, -1));
                grid.cols.Add(Column(3, 0));
                grid.intLibs.Add(2);
                grid.Cell(1, 1).SetFocus();
                VoiceAssist va = StartVoice();
                try
                {
                    Assert.Equal("语音命令,支出", EnabledGrammars(va));
                    grid.Cell(1, 2).SetFocus();
                    Assert.Equal("语音命令", EnabledGrammars(va));
                    grid.Cell(1, 3).SetFocus();
                    Assert.Equal("语音命令,收入", EnabledGrammars(va));
                }
                finally
                {
                    StopVoice(va);
                    main.Hide();
                }
            });
        }

        [Fact]
        public void LibraryFile_RoundTripsTheWordsAddedFromAGridRange()
        {
            Ui.RunSta(() =>
            {
                File.Delete(VoiceFile);
                frmMain main = StartMain();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    // Rows 2 to 4 of column 2 hold a duplicate and a word padded with spaces, and
                    // column 3 holds 工资 outside the range.
                    grid.Cell(2, 2).Text = "早餐";
                    grid.Cell(3, 2).Text = " 午餐 ";
                    grid.Cell(4, 2).Text = "早餐";
                    grid.Cell(2, 3).Text = "工资";
                    VoiceAssist va = new VoiceAssist();
                    LibraryVoice lib = Library(1, "支出");
                    va.Libraries.Add(lib);
                    va.Libraries.Add(Library(2, "空库"));
                    // The read-back shows 早餐 once, 午餐 without its spaces and no 工资, so only column
                    // 2, rows 2 to 4, was taken in.
                    va.UpdateVoiceLibrary(grid, 2, 4, 2, 2, lib);
                    va.WriteWav();

                    // A fresh VoiceAssist reads the file, and the empty library 空库 comes back as
                    // an entry with no words.
                    VoiceAssist back = new VoiceAssist();
                    back.ReadWav();
                    List<string> read = new List<string>();
                    foreach (LibraryVoice lv in back.Libraries)
                    {
                        List<string> words = new List<string>();
                        foreach (Voice v in lv.Voices)
                            words.Add(v.Text);
                        read.Add(lv.Id + ":" + lv.Text + ":" + string.Join(",", words.ToArray()));
                    }
                    Assert.Equal(new[] { "1:支出:早餐,午餐", "2:空库:" }, read.ToArray());
                }
                finally
                {
                    File.Delete(VoiceFile);
                    main.Hide();
                }
            });
        }

        [Fact]
        public void BarcodeLibrary_FillsItemAndPriceOnEnter_AndKeepsLongBarcodesOnWrite()
        {
            Ui.RunSta(() =>
            {
                string file = Path.Combine(Application.StartupPath, "条码库.txt");
                // A header row, a blank line, then item, price and a 13-digit barcode, separated
                // by tabs.
                File.WriteAllText(file, "支出项目\t单价\t条码\r\n\r\n早餐\t5.5\t6901234567892\r\n", Encoding.Default);
                bool auto = Ins.isAutoRecording;
                frmMain main = StartMain();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    // VoiceId -1 on each column, and the four Col_ fields decide which column the
                    // code is read from and which ones are filled in.
                    for (int c = 1; c <= 4; c++)
                        grid.cols.Add(Column(c, -1));
                    grid.Col_Code = 1;
                    grid.Col_Item = 2;
                    grid.Col_Price = 3;
                    grid.Col_Sum = 4;
                    Ins.isAutoRecording = true;
                    grid.Cell(1, 1).SetFocus();
                    grid.ActiveCell.Text = "6901234567892";
                    // Enter on the code cell looks the code up in the barcode library and fills in
                    // the item and the price beside it.
                    grid.grid_KeyDown(grid, new KeyEventArgs(Keys.Return));
                    Assert.Equal("早餐", grid.Cell(1, 2).Text);
                    Assert.Equal("5.5", grid.Cell(1, 3).Text);

                    // A barcode with no priced item is written on its own row, whole.
                    main.payItemService.codeItems.Add(6901234567893, "午餐");
                    // 13-digit codes do not fit in an int, so the keys are longs; the added code
                    // and the one from the file both come back from a new PayItemService.
                    main.payItemService.WriteData();
                    PayItemService again = new PayItemService();
                    again.ReadData();
                    Assert.Equal("午餐", again.codeItems[6901234567893]);
                    Assert.Equal("早餐", again.codeItems[6901234567892]);
                }
                finally
                {
                    Ins.isAutoRecording = auto;
                    main.Hide();
                    File.Delete(file);
                }
            });
        }
    }

    /// <summary>
    /// Voice input through the main window's 工具 → 语音输入 items: the first Enter after 开始, 添加到语音库 with no
    /// document, 继续 after moving to another column while paused.
    /// </summary>
    [Collection("UI")]
    public class VoiceMenuTests
    {
        /// <summary>The libraries 支出 (1) and 收入 (2) in the voice library file, the main window, then 开始.</summary>
        static frmMain StartListening()
        {
            // 开始 is clicked only after the library file is written and the main window is up, so
            // the grammars come from these libraries.
            VoiceTests.WriteLibraries();
            frmMain main = VoiceTests.StartMain();
            main.开始聆听ToolStripMenuItem.PerformClick();
            return main;
        }

        /// <summary>停止, then voice off for the other tests.</summary>
        static void StopListening(frmMain main)
        {
            // Stops only if still listening; closing the last document below has already stopped
            // it.
            if (Ins.isSpeechReg)
                main.停止聆听ToolStripMenuItem.PerformClick();
            Ins.VoiceAssist = null;
            File.Delete(VoiceTests.VoiceFile);
        }

        [Fact]
        public void FirstEnterAfterStart_KeepsTheKeyboardInTheSheet()
        {
            Ui.RunSta(() =>
            {
                frmMain main = StartListening();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    grid.Focus();
                    Sheet.Type(grid, 2, 1, "晚餐");
                    // Enter after typing must leave the keyboard in the sheet and not move it to
                    // the dictionary window's cancel button.
                    grid.grid_KeyDown(grid, new KeyEventArgs(Keys.Return));
                    Sheet.Pump(200);
                    Assert.False(Ins.VoiceAssist.fDict.btn_cancel.Focused);
                }
                finally { StopListening(main); }
            });
        }

        [Fact]
        public void ClosingTheLastDocument_StopsListeningAndWritesTheLibrary()
        {
            Ui.RunSta(() =>
            {
                frmMain main = StartListening();
                try
                {
                    Assert.True(main.添加到语音库ToolStripMenuItem.Enabled);
                    // Library 3 exists only in memory; finding it in the file after the close
                    // shows that closing the last document wrote the library file.
                    Ins.VoiceAssist.Libraries.Add(new LibraryVoice { Id = 3, Text = "交通" });
                    main.关闭ToolStripMenuItem.PerformClick();
                    Sheet.Pump(200);
                    // With no document left there is no selected grid, listening stops, the
                    // dictionary window is disposed and the 继续, 停止 and 添加到语音库 items are disabled.
                    Assert.Null(Ins.SelectedGrid);
                    Assert.False(Ins.isSpeechReg);
                    Assert.Equal("停止聆听", main.lbl_Voice.Text);
                    Assert.True(Ins.VoiceAssist.fDict.IsDisposed);
                    Assert.False(main.继续聆听ToolStripMenuItem.Enabled || main.停止聆听ToolStripMenuItem.Enabled);
                    Assert.False(main.添加到语音库ToolStripMenuItem.Enabled);
                    VoiceAssist written = new VoiceAssist();
                    written.ReadWav();
                    Assert.NotNull(written.Libraries.GetElementById(3));
                }
                finally { StopListening(main); }
            });
        }

        [Fact]
        public void AddToLibrary_MakesTheWordHeard_InALibraryEmptyAtStart()
        {
            Ui.RunSta(() =>
            {
                File.Delete(VoiceTests.VoiceFile);
                // The file holds one library with no words, so 晚餐 can be heard only after 添加到语音库
                // puts it there.
                VoiceAssist file = new VoiceAssist();
                file.Libraries.Add(new LibraryVoice { Id = 1, Text = "空库" });
                file.WriteWav();
                frmMain main = VoiceTests.StartMain();
                main.开始聆听ToolStripMenuItem.PerformClick();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    Sheet.AddCol(grid, 1, 1, "晚饭", DataTypeEnum.字符串).VoiceId = 1;
                    grid.Cell(1, 1).Text = "晚餐";
                    grid.Cell(1, 1).SetFocus();
                    main.添加到语音库ToolStripMenuItem.PerformClick();
                    // A result that is not null shows 晚餐 is now in a grammar, and 取消 then drops
                    // the candidate it started.
                    Assert.NotNull(Ins.VoiceAssist.SpeechRecognitionEngine.EmulateRecognize("晚餐"));
                    Ins.VoiceAssist.SpeechRecognitionEngine.EmulateRecognize("取消");
                }
                finally { StopListening(main); }
            });
        }

        [Fact]
        public void Resume_ChoosesTheGrammarOfTheColumnMovedToWhilePaused()
        {
            Ui.RunSta(() =>
            {
                frmMain main = StartListening();
                try
                {
                    MyGrid grid = Ins.SelectedGrid;
                    Sheet.AddCol(grid, 1, 1, "支出", DataTypeEnum.字符串).VoiceId = 1;
                    Sheet.AddCol(grid, 2, 2, "收入", DataTypeEnum.字符串).VoiceId = 2;
                    grid.Cell(1, 1).SetFocus();
                    // Paused on column 1 (支出), the selection moves to column 2 (收入), and 继续 must
                    // build the grammars for column 2.
                    main.暂停聆听ToolStripMenuItem.PerformClick();
                    grid.Cell(1, 2).SetFocus();
                    main.继续聆听ToolStripMenuItem.PerformClick();
                    List<string> on = new List<string>();
                    foreach (Grammar g in Ins.VoiceAssist.SpeechRecognitionEngine.Grammars)
                    {
                        if (g.Enabled)
                            on.Add(g.Name);
                    }
                    // Only the command grammar and 收入 are enabled, in that order.
                    Assert.Equal(new[] { "语音命令", "收入" }, on.ToArray());
                }
                finally { StopListening(main); }
            });
        }
    }
}

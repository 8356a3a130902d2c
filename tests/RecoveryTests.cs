using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// 数据恢复窗口的各项工作：文档每次保存为 .xss 时备份到 Ins.stringBackupFolder 下的数据库，
    /// frmDataRecovery 列出、查询、预览并另存这些备份。
    /// </summary>
    [Collection("UI")]
    public class RecoveryTests : IDisposable
    {
        private readonly string folder;
        private readonly string savedBackupFolder;
        private frmDataRecovery rec;
        private int dialogs;

        public RecoveryTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "ExcelPlusRecovery" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            savedBackupFolder = Ins.stringBackupFolder;
            Ins.stringBackupFolder = Path.Combine(folder, "backup");
        }

        public void Dispose()
        {
            Ins.stringBackupFolder = savedBackupFolder;
            try { Directory.Delete(folder, true); } catch { }
        }

        /// <summary>The test on its own UI thread with the main window started; its windows close with it.</summary>
        private void Run(Action test)
        {
            Ui.RunSta(() =>
            {
                new frmMain(new string[0]).Show();
                test();
            });
        }

        #region helpers

        private Document NewDocument(string name)
        {
            Document doc = new Document(DocTypeEnum.None);
            doc.FullFileName = Path.Combine(folder, name);
            return doc;
        }

        /// <summary>
        /// Ten rows typed into the first sheet (ten recorded inputs, enough for CheckBackup), then
        /// the .xss save that backs the file up. Done twice: the backups hold text + "1" and
        /// text + "2".
        /// </summary>
        private Document SaveTwice(string name, string text)
        {
            Document doc = NewDocument(name);
            MyGrid grid = doc.TabControl.TabPages[0].Grid;
            for (int save = 1; save <= 2; save++)
            {
                for (int i = 1; i <= 10; i++)
                {
                    grid.Cell(i, 1).Text = text + save;
                    grid.Cell(i, 2).Text = i.ToString();
                    grid.Undo.Push(new Operate { Name = OpName.Input });
                    grid.OpCount++;
                }
                WaitFor(() => grid.LastDataRow == 10 && grid.LastDataCol >= 2);
                Assert.True(doc.WriteXss());
            }
            return doc;
        }

        private static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Until disposed, presses the default button of each modal dialog that comes up (the save
        /// dialog, a message box), closing it instead once ten were pressed.
        /// </summary>
        private IDisposable AnswerDialogs()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal && f.AcceptButton != null)
                    {
                        if (++dialogs > 10) f.Close(); else f.AcceptButton.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// The window as the main window opens it, listing every backup (全部).
        /// </summary>
        private frmDataRecovery OpenRecovery()
        {
            rec = new frmDataRecovery();
            rec.Show();
            Click("btn_all");
            return rec;
        }

        private void Click(string button)
        {
            ((Button)rec.Controls.Find(button, true)[0]).PerformClick();
        }

        private GridBase List
        {
            get { return (GridBase)rec.Controls.Find("grid1", true)[0]; }
        }

        /// <summary>
        /// A click on the row of backup id: the row is selected, then the grid's MouseClick is raised.
        /// </summary>
        private frmPreview ClickRow(int id)
        {
            rec.SelectRow(id);
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(List, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0) });
            Application.DoEvents();
            return (frmPreview)rec.ActiveMdiChild;
        }

        #endregion

        [Fact]
        public void All_ListsEveryBackupWithNameTimeAndSize()
        {
            Run(() =>
            {
                SaveTwice("家庭账本.xss", "午餐");
                Document company = SaveTwice("公司.xss", "差旅");
                OpenRecovery();

                Assert.Equal(6, List.Rows); // header, four backups, one blank row
                Assert.Equal(company.FullFileName, List.Cell(1, 2).Text); // newest first
                Assert.Equal(company.FullFileName, List.Cell(2, 2).Text);
                Assert.Equal(Path.Combine(folder, "家庭账本.xss"), List.Cell(3, 2).Text);
                Assert.Equal(Path.Combine(folder, "家庭账本.xss"), List.Cell(4, 2).Text);
                Assert.True(Math.Abs((DateTime.Parse(List.Cell(1, 3).Text) - DateTime.Now).TotalMinutes) < 5);
                Assert.Equal(frmDataRecovery.FileSize((int)new FileInfo(company.FullFileName).Length), List.Cell(1, 4).Text);
            });
        }

        [Fact]
        public void Query_ListsOnlyBackupsWhoseNameContainsTheText()
        {
            Run(() =>
            {
                SaveTwice("家庭账本.xss", "午餐");
                SaveTwice("公司.xss", "差旅");
                OpenRecovery();

                ((TextBox)rec.Controls.Find("textBox1", true)[0]).Text = "家庭";
                Click("btn_query");

                Assert.Equal(4, List.Rows);
                Assert.Equal(Path.Combine(folder, "家庭账本.xss"), List.Cell(1, 2).Text);
                Assert.Equal(Path.Combine(folder, "家庭账本.xss"), List.Cell(2, 2).Text);
            });
        }

        [Fact]
        public void ClickRow_OpensReadOnlyPreviewOfThatBackup()
        {
            Run(() =>
            {
                SaveTwice("家庭账本.xss", "午餐");
                OpenRecovery();
                int older = int.Parse(List.Cell(2, 1).Text);

                frmPreview fp = ClickRow(older);

                Assert.Equal(older, fp.Id);
                Assert.StartsWith("[只读]-" + older + " ", fp.Text);
                Assert.Equal(3, fp.flatTabControl1.TabPages.Count);
                MyGrid sheet = fp.flatTabControl1.TabPages[0].Grid;
                Assert.True(sheet.Locked);
                Assert.Equal("午餐1", sheet.Cell(1, 1).Text);
                Assert.Equal("10", sheet.Cell(10, 2).Text);
            });
        }

        [Fact]
        public void Close_ClosesTheActivePreview()
        {
            Run(() =>
            {
                SaveTwice("家庭账本.xss", "午餐");
                OpenRecovery();
                ClickRow(int.Parse(List.Cell(1, 1).Text));
                Assert.Single(rec.MdiChildren);

                Click("btn_close");

                Assert.Empty(rec.MdiChildren);
                Assert.False(rec.IsDisposed);
            });
        }

        [Fact]
        public void SaveAs_WritesTheBackupToTheChosenFileWhichOpens()
        {
            Run(() =>
            {
                SaveTwice("家庭账本.xss", "午餐");
                OpenRecovery();
                rec.SelectRow(int.Parse(List.Cell(2, 1).Text)); // the first save
                // Mono keeps the dialog's last folder for the next run's dialogs, so it must stay.
                string outDir = Path.Combine(Path.GetTempPath(), "ExcelPlusRecoveryOut");
                Directory.CreateDirectory(outDir);
                string saved = Path.Combine(outDir, "家庭账本.xss");
                File.Delete(saved);
                rec.saveFileDialog1.InitialDirectory = outDir;

                // The save dialog comes up with the backup's name; its Save button is pressed.
                using (AnswerDialogs())
                {
                    Click("btn_save");
                }

                Assert.Equal(1, dialogs);
                Assert.True(File.Exists(saved));
                Document opened = new Document(saved);
                Assert.True(opened.OpenOneFile());
                Assert.Equal("午餐1", opened.TabControl.TabPages[0].Grid.Cell(1, 1).Text);
            });
        }

        [Fact]
        public void MissingDatabase_ShowTellsWhyAndClosesWithoutCreatingOne()
        {
            Run(() =>
            {
                using (AnswerDialogs())
                {
                    rec = new frmDataRecovery();
                    rec.Show();
                }

                Assert.Equal(1, dialogs);
                Assert.True(rec.IsDisposed);
                Assert.Empty(Directory.GetFileSystemEntries(folder)); // no empty database made
            });
        }

        /// <summary>
        /// The sheet header holds the formula count and then a reserved 0, and the column
        /// definitions follow the column widths. A sheet with a formula must come back with its
        /// formula and column definitions, and the sheets after it in step.
        /// </summary>
        [Fact]
        public void ReadXss2_SheetWithFormula_KeepsFormulasColumnsAndLaterSheets()
        {
            Run(() =>
            {
                Document doc = NewDocument("公式.xss");
                MyGrid first = doc.TabControl.TabPages[0].Grid;
                first.cols.Add(new Col { Id = 1, Num = 1, DataType = DataTypeEnum.字符串, FormulaId = 1 });
                first.formulas.Add(new Formula(FormulaTypeEnum.Recorder, 1, "张三"));
                first.Cell(1, 1).Text = "午餐";
                doc.TabControl.TabPages[1].Grid.Cell(1, 1).Text = "工资";
                Assert.True(doc.WriteXss(doc.FullFileName, new Position(1, 1)));

                using (AnswerDialogs())
                {
                    rec = new frmDataRecovery(); // not shown: no backup database is needed
                }
                frmPreview fp = new frmPreview();
                Assert.True(rec.ReadXss2(new MemoryStream(File.ReadAllBytes(doc.FullFileName)), fp));

                MyGrid a = fp.flatTabControl1.TabPages[0].Grid;
                Assert.Equal("张三", Assert.Single(a.formulas).Text);
                Assert.Equal(1, Assert.Single(a.cols).FormulaId);
                Assert.Equal("午餐", a.Cell(1, 1).Text);
                Assert.Equal("工资", fp.flatTabControl1.TabPages[1].Grid.Cell(1, 1).Text);
                Assert.Equal(3, fp.flatTabControl1.TabPages.Count);
                fp.Dispose();
            });
        }
    }
}

/*
 * Tests of opening, saving, sheet editing, backups and the overview labels of Document, run on a
 * UI thread with the main window up. Each test writes its input files into its own temporary
 * folder, then opens them the way the main window does and checks the grid, the files written or
 * the labels. Between steps, Settle and Until pump messages until every document's first scan and
 * overview have finished. Modal dialogs are answered from a WinForms timer started before the
 * blocking call and disposed with using, so a call that opens a dialog still returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// What Document does, driven as frmMain joins them: new Document(...) / OpenOneFile() and the
    /// document's own Save/SaveAs/InsertSheet/DeleteSheet. Dialogs the code opens (password InputBox, save dialog,
    /// message boxes) are answered from a WinForms timer, since they run their own modal loop.
    /// </summary>
    [Collection("UI")]
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder under the temp path, so files and the backup
        /// database never carry over from one test to the next.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "doctests_" + Guid.NewGuid().ToString("N"));

        public DocumentTests()
        {
            Directory.CreateDirectory(dir);
            // Pointing the backup folder inside dir puts the backup database the saves write into
            // the folder Dispose deletes; Scalar reads it from the same place.
            Ins.stringBackupFolder = Path.Combine(dir, "backup");
        }

        public void Dispose()
        {
            // Errors are swallowed, for example a file still locked by a form being torn down, so
            // cleanup never fails a test that passed.
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>The test on its own UI thread with the main window started; its windows close with it.</summary>
        void Run(Action test)
        {
            // Settle runs before the body so the new window's own scans are done, and again after
            // it so any overview posted by the body runs before the thread ends.
            Ui.RunSta(() =>
            {
                new frmMain(new string[0]).Show();
                Settle();
                test();
                Settle();
            });
        }

        Document NewDoc()
        {
            // DocTypeEnum.None gives the blank, unnamed document; adding it to Ins.docs and making
            // it Ins.doc follows what the main window does, and Settle waits for its three sheets
            // to be scanned.
            var d = new Document(DocTypeEnum.None);
            Ins.docs.Add(d); Ins.doc = d;
            Settle();
            return d;
        }

        /// <summary>frmMain's open: null when OpenOneFile refuses the file. answers take the dialogs it opens.</summary>
        Document Open(string path, params Func<Form, Action>[] answers)
        {
            // Settling first keeps an earlier document's pending overview from running while this
            // file's dialogs are being answered.
            Settle();
            var d = new Document(path);
            bool ok;
            // The answering timer only lives for the OpenOneFile call; leaving using disposes it,
            // so it cannot answer a later dialog.
            using (Answer(answers)) ok = d.OpenOneFile();
            // A refused file never joins Ins.docs, so its form is disposed here; otherwise it
            // would stay behind and Settle would never see it.
            if (!ok) { d.fGrid.Dispose(); return null; }
            // The id comes from Ins.docs before the document is added, the same order the main
            // window uses.
            d.Id = Ins.docs.GetCreateId; Ins.docs.Add(d); Ins.doc = d;
            Settle();
            return d;
        }

        /// <summary>
        /// Sheet indexes are zero-based tab positions.
        /// </summary>
        static MyGrid Grid(Document d, int sheet) { return d.TabControl.TabPages[sheet].Grid; }

        /// <summary>
        /// Each grid's first scan counts toward its document's SheetsCount, and the overview it starts is posted to the
        /// UI thread (form.BeginInvoke). Pumping until every sheet is scanned and the overview has run keeps the tests
        /// in step, as the program's own message loop does.
        /// </summary>
        static void Settle()
        {
            // Until's result is ignored: after 5 s the pump gives up and the test goes on, so a
            // stuck scan shows up as a failed assertion rather than a hang.
            Until(() => Ins.docs.Cast<Document>().All(x => x.SheetsCount == 0 && x.openedTabPage >= x.TabControl.TabPages.Count), 5000);
            // One more pump lets a BeginInvoke posted during the last check run.
            Application.DoEvents();
        }

        static bool Until(Func<bool> done, int ms = 10000)
        {
            // Wall-clock time bounds the wait; the 20 ms sleep between polls keeps the loop from
            // spinning while DoEvents still delivers timer ticks and posted calls.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // Until(() => false, n) is used elsewhere as a plain n-millisecond message pump.
            while (!done()) { if (DateTime.Now > end) return false; Application.DoEvents(); Thread.Sleep(20); }
            return true;
        }

        static IEnumerable<Control> All(Control c)
        {
            // Depth-first: a control is yielded before its children, so FirstOrDefault finds the
            // first matching control in that order.
            foreach (Control k in c.Controls) { yield return k; foreach (Control x in All(k)) yield return x; }
        }

        /// <summary>
        /// Answers the modal dialogs in turn: each step returns the action for the topmost modal form, or null while
        /// that form is not the one it expects. Actions are posted, so a dialog they open is answered as well. A
        /// dialog no step takes within 3 s is closed, so a test never hangs.
        /// </summary>
        static Timer Answer(params Func<Form, Action>[] steps)
        {
            // i is the next step, pause skips ticks after an action so the dialog can close, and
            // miss counts ticks in which the current step did not recognise the topmost modal
            // form.
            int i = 0, pause = 0, miss = 0;
            var t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                // After an action, three 100 ms ticks pass before the next look, giving the posted
                // click time to close its form or open the next one.
                if (pause-- > 0) return;
                // The last visible modal form in OpenForms is taken as the topmost, i.e. the
                // dialog that is blocking now.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                if (f == null) return;
                Action a = i < steps.Length ? steps[i](f) : null;
                // A step that returns null is retried on later ticks: with miss starting at 0, the
                // 30th unmatched tick (about 3 s) falls through and the form is closed without
                // using up the step.
                if (a == null && ++miss < 30 && i < steps.Length) return;
                // Once all steps are used, any further modal form is closed on the first tick it
                // is seen.
                if (a == null) a = f.Close; else i++;
                miss = 0; pause = 3;
                // BeginInvoke lets the tick return before the click runs; a dialog the click opens
                // gets its own modal loop, in which this timer keeps ticking.
                f.BeginInvoke(a);
            };
            t.Start();
            return t;
        }

        static Func<Form, Action> Press(string button)
        {
            return f =>
            {
                // Matching is on the exact button text, so Press("Yes") only fits a dialog whose
                // button reads Yes.
                Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text == button);
                return b == null ? null : (Action)b.PerformClick;
            };
        }

        /// <summary>Types into the InputBox, or into the file-name box of the save dialog, and accepts.</summary>
        static Func<Form, Action> Type(string text)
        {
            return f =>
            {
                // A TextBox serves the InputBox; an editable ComboBox is taken too, for a save
                // dialog whose file name field is a combo box.
                Control box = All(f).FirstOrDefault(c => c is TextBox || c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
                // Without a text box or an accept button the step does not fit this form and
                // returns null, so Answer waits.
                if (box == null || f.AcceptButton == null) return null;
                // The text is set inside the posted action so it lands just before the accept
                // click.
                return () => { box.Text = text; f.AcceptButton.PerformClick(); };
            };
        }

        /// <summary>
        /// One sheet block of an .xss file, laid out as Document's readers read it. cells[r, c] fill grid row r, column c+1 (null,
        /// string, double or DateTime); types[c]/headers[c] make column c+1's definition (type 0: none). alarm adds
        /// the v315 alarm record.
        /// </summary>
        static byte[] Sheet(int version, string title, object[,] cells, byte[] types, byte[] headers, bool alarm = false)
        {
            // The block starts with a fixed header: row count, column count n + 1, and the number
            // of defined columns (types other than 0).
            var ms = new MemoryStream(); var w = new BinaryWriter(ms);
            int rows = cells.GetLength(0), n = cells.GetLength(1);
            w.Write(new byte[49]); w.Write(rows); w.Write(n + 1); w.Write(1); w.Write(types.Count(x => x != 0));
            // The alarm flag byte here must agree with the alarm record written after the cells.
            w.Write((byte)0); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)(alarm ? 1 : 0)); w.Write((byte)0);
            w.Write(new byte[56]);
            // Title length is written as a char count and the chars in BinaryWriter's default
            // encoding, the same way cell strings below are written.
            w.Write((byte)title.Length); w.Write(title.ToCharArray());
            // Only version 327 and later carry this extra int after the title; 320 and 315 blocks
            // go straight to the column count.
            if (version >= 327) w.Write(0);
            w.Write(n);
            // Every column gets the same entry, so all n columns share width 80.
            for (int c = 0; c < n; c++) { w.Write((byte)0); w.Write((short)80); }
            for (int c = 0; c < n; c++)
                if (types[c] != 0) { w.Write(c + 1); w.Write(c + 1); w.Write(types[c]); w.Write(headers[c]); w.Write(new byte[22]); }
            // Cells go column by column, each column top to bottom; a mismatch with the reader's
            // order would place values in transposed cells.
            for (int c = 0; c < n; c++)
                for (int r = 0; r < rows; r++)
                {
                    object v = cells[r, c];
                    // Each cell begins with a type byte: 1 for a string with a ushort length, 3
                    // for a double, 11 for a DateTime stored as an OLE date, 0 for empty.
                    if (v is string) { w.Write((byte)1); w.Write((ushort)((string)v).Length); w.Write(((string)v).ToCharArray()); }
                    else if (v is double) { w.Write((byte)3); w.Write((double)v); }
                    else if (v is DateTime) { w.Write((byte)11); w.Write(((DateTime)v).ToOADate()); }
                    else w.Write((byte)0);
                }
            if (alarm)
            {
                // One alarm record; the second part carries the item text "午餐" and a float amount.
                w.Write((byte)1); w.Write((ushort)2); w.Write((ushort)3); w.Write(100); w.Write(true); w.Write(0);
                w.Write((byte)0); w.Write((byte)0); w.Write(0); w.Write(new byte[12]);
                w.Write(1); w.Write((ushort)2); w.Write("午餐".ToCharArray()); w.Write(50f);
            }
            // Fixed trailer that closes the sheet block.
            w.Write(new byte[8]); w.Write(false); w.Write(false); w.Write(0); w.Write(0); w.Write(new byte[14]);
            return ms.ToArray();
        }

        /// <summary>
        /// The file header holds the version, the sheet count as one byte and the password int; 0
        /// is used for files without a password, and the sheet blocks follow back to back.
        /// </summary>
        static byte[] Xss(int version, int pwd, params byte[][] sheets)
        {
            var ms = new MemoryStream(); var w = new BinaryWriter(ms);
            w.Write(version); w.Write(new byte[49]); w.Write((byte)sheets.Length); w.Write(pwd); w.Write(new byte[70]);
            foreach (byte[] s in sheets) w.Write(s);
            return ms.ToArray();
        }

        /// <summary>
        /// Column definitions shared by every generated sheet: three defined columns with these
        /// types and header bytes.
        /// </summary>
        static readonly byte[] Types = { 11, 1, 3 }, Headers = { 1, 0, 5 };

        static byte[] Payout(int version, DateTime day, bool alarm = false)
        {
            // Row 0 is the header row; rows 1 and 2 hold two expenses on the same day, 12.5 and
            // 3.0, which sum to 15.5 in the overview test.
            var cells = new object[,] { { "日期", "项目", "金额" }, { day, "午餐", 12.5 }, { day, "交通", 3.0 } };
            return Sheet(version, "支出", cells, Types, Headers, alarm);
        }

        string Put(string name, byte[] bytes)
        {
            // Files go into this test's own folder, so names like src.xss can repeat across tests.
            string p = Path.Combine(dir, name);
            File.WriteAllBytes(p, bytes);
            return p;
        }

        static void AssertPayout(Document d)
        {
            // Each check assumes the Payout layout: cells[1,1] ("午餐") is grid cell (1,2),
            // cells[1,2] is (1,3), and cells[2,0] is the date in (2,1).
            MyGrid g = Grid(d, 0);
            Assert.Equal("支出", d.TabControl.TabPages[0].Text);
            Assert.Equal("午餐", g.Cell(1, 2).Text);
            Assert.Equal(12.5.ToString(), g.Cell(1, 3).Text);
            Assert.Equal(new DateTime(2024, 1, 5).ToShortDateString(), g.Cell(2, 1).Text);
            // Three column definitions come back, one per nonzero type.
            Assert.Equal(3, g.cols.Count);
        }

        [Fact]
        public void NewDocumentHasThreeNamedSheetsOf36By18()
        {
            Run(() =>
            {
                Document d = NewDoc();
                // A new document is named from a numbered pattern, and its window title is that
                // name.
                Assert.Matches(@"^未命名\d+\.xss$", d.FullFileName);
                Assert.Equal(d.FullFileName, d.fGrid.Text);
                List<TabPageGrid> tabs = d.TabControl.TabPages.Cast<TabPageGrid>().ToList();
                Assert.Equal(3, tabs.Count);
                // Three sheets with three distinct, nonempty tab names.
                Assert.Equal(3, tabs.Select(t => t.Text).Where(s => s.Length > 0).Distinct().Count());
                // Each sheet is 36 rows by 18 columns, with recording starting at row 1.
                Assert.All(tabs, t => { Assert.Equal(36, t.Grid.Rows); Assert.Equal(18, t.Grid.Cols); Assert.Equal(1, t.Grid.RecordingFirstRow); });
            });
        }

        [Fact]
        public void OpensXssOfEachReaderVersionAndTemplates_AndRefusesAWrongPassword()
        {
            Run(() =>
            {
                DateTime day = new DateTime(2024, 1, 5);
                // The same sheet written for each reader version must read back to the same grid.
                AssertPayout(Open(Put("v327.xss", Xss(327, 0, Payout(327, day)))));
                AssertPayout(Open(Put("v320.xss", Xss(320, 0, Payout(320, day)))));
                Document old = Open(Put("v315.xss", Xss(315, 0, Payout(315, day, true))));
                AssertPayout(old);
                // Only the 315 file was written with the alarm record, and it yields one alarm.
                Assert.Equal(1, old.alarms.Count);

                // A .tpl in xss layout opens as a template: the cells load but the document takes
                // a new unnamed .xss name, so a save cannot overwrite the template.
                Document tpl = Open(Put("form.tpl", Xss(327, 0, Payout(327, day))));
                AssertPayout(tpl);
                Assert.Matches(@"^未命名\d+\.xss$", tpl.FullFileName);

                // The header's password field holds "123".GetHashCode(), computed in this process;
                // typing "999" must make OpenOneFile refuse, and typing "123" must open it.
                string locked = Put("locked.xss", Xss(327, "123".GetHashCode(), Payout(327, day)));
                Assert.Null(Open(locked, Type("999")));
                AssertPayout(Open(locked, Type("123")));
            });
        }

        [Fact]
        public void OpensXlsAndTextFiles_RefusesImagesAndPrograms()
        {
            Run(() =>
            {
                var wb = new HSSFWorkbook();
                ISheet sh = wb.CreateSheet("账目");
                IRow r0 = sh.CreateRow(0), r1 = sh.CreateRow(1);
                r0.CreateCell(0).SetCellValue("项目"); r0.CreateCell(1).SetCellValue("金额");
                r1.CreateCell(0).SetCellValue("午餐");
                ICell money = r1.CreateCell(1);
                money.SetCellValue(12.5);
                // The cell gets a "0.00" format, yet the grid is expected to show 12.5 as the
                // value's own text.
                money.CellStyle = wb.CreateCellStyle();
                money.CellStyle.DataFormat = wb.CreateDataFormat().GetFormat("0.00");
                string xls = Path.Combine(dir, "book.xls");
                using (FileStream fs = File.Create(xls)) wb.Write(fs);
                Document d = Open(xls);
                Assert.Equal("账目", d.TabControl.TabPages[0].Text);
                // Sheet row 0 lands in grid row 1 and sheet column 0 in grid column 1, so "项目" is
                // at (1,1) and "午餐" at (2,1).
                Assert.Equal("项目", Grid(d, 0).Cell(1, 1).Text);
                Assert.Equal("午餐", Grid(d, 0).Cell(2, 1).Text);
                Assert.Equal(12.5.ToString(), Grid(d, 0).Cell(2, 2).Text);

                // Text files are read in the system default encoding, tab-separated; line k lands
                // in grid row k + 1, and the sheet tab is named after the file without its
                // extension.
                MyGrid txt = Grid(Open(Put("notes.txt", Encoding.Default.GetBytes("项目\t金额\r\n午餐\t12.5\r\n"))), 0);
                Assert.Equal("notes", txt.Parent.Text);
                Assert.Equal("午餐", txt.Cell(2, 1).Text);
                Assert.Equal("12.5", txt.Cell(2, 2).Text);
                // Lines ending in a bare LF are split too, and a line may have more fields than
                // the first: "e" becomes column 3 of row 2.
                MyGrid lf = Grid(Open(Put("list.dat", Encoding.Default.GetBytes("a\tb\nc\td\te\n"))), 0);
                Assert.Equal("d", lf.Cell(2, 2).Text);
                Assert.Equal("e", lf.Cell(2, 3).Text);
                // An empty file still opens, as one sheet with empty cells.
                Assert.Equal("", Grid(Open(Put("empty.txt", new byte[0])), 0).Cell(1, 1).Text);
                string[,] pasted = null;
                // ReadTxt also fills a zero-based string array from text, so the third field of
                // the second line is pasted[1, 2].
                d.ReadTxt("a\tb\nc\td\te\n", ref pasted);
                Assert.Equal("e", pasted[1, 2]);

                // Three bytes under image, program and PDF extensions are each refused; Open
                // returns null and disposes the form.
                foreach (string name in new[] { "p.png", "p.jpg", "p.exe", "p.pdf" })
                    Assert.Null(Open(Put(name, new byte[] { 1, 2, 3 })));
            });
        }

        [Fact]
        public void SaveAndReopenKeepsCellsColumnsTreesFormulasMonitorsAndSubTotals()
        {
            Run(() =>
            {
                Document d = NewDoc();
                MyGrid g = Grid(d, 0);
                var when = new DateTime(2024, 1, 5, 8, 30, 0);
                string[] row0 = { "文本", "金额", "日期", "时间", "日期时间", "备注", "无定义" };
                // One value per data type, written with the current culture's formatting, so the
                // reloaded text can be compared as strings.
                string[] row1 = { "午餐", 12.5.ToString(), when.ToShortDateString(), when.ToLongTimeString(),
                    when.ToShortDateString() + " " + when.ToLongTimeString(), "富文本", "x" };
                DataTypeEnum[] types = { DataTypeEnum.字符串, DataTypeEnum.数值, DataTypeEnum.日期, DataTypeEnum.时间,
                    DataTypeEnum.日期和时间, DataTypeEnum.富文本 };
                // Header row 0 and data row 1 across seven columns; column 7 has no definition, so
                // its cells must be kept as plain text.
                for (int c = 1; c <= 7; c++) { g.Cell(0, c).Text = row0[c - 1]; g.Cell(1, c).Text = row1[c - 1]; }
                g.Cell(2, 7).Text = "末";
                for (int c = 1; c <= 6; c++)
                    g.cols.Add(new Col { Id = c, Num = c, DataType = types[c - 1], DecimalDigits = 2, TreeId = (byte)(c == 1 ? 1 : 0), FormulaId = (ushort)(c == 2 ? 1 : 0), VoiceId = 3 });
                var tree = new MyTreeView { TextAttribute = "类别" };
                tree.id = 1;
                // Three levels under one root plus a second root, so the save must keep depth and
                // siblings.
                tree.Nodes.Add("餐饮").Nodes.Add("晚餐").Nodes.Add("外卖");
                tree.Nodes.Add("交通");
                g.treeViews.Add(tree);
                g.formulas.Add(new Formula(FormulaTypeEnum.Recorder, 1, "[2]*2"));
                // Monitor, its item, the subtotal condition, intLibs and intCrosses are each set
                // to a value that is read back below.
                var m = new Monitor(g) { Id = 1, NameId = 1, ValueId = 2, controlTotal = 500, enumDateUnit = DateUnitEnum.Month, Text = "本月" };
                m.KeyValueA.Add("午餐", new MonitorItem(m) { text = "午餐", HappenPeriod = new ValueRange(1, 3), SettingsValueRange = new ValueRange(100, 200), Phase = 0.5 });
                g.monitors.Add(m);
                g.subTals = new SubTals();
                g.subTals.Add(new SubTalCondition { C1 = 1, C4 = 4, IsAscending = true, EnumSubTalRange = SubTalRangeEnum.Row, Text = "按行" });
                g.intLibs.Add(7);
                g.IsCross = true; g.intCrosses.Add(2);
                string path = Path.Combine(dir, "all.xss");
                // (2, 7) is the bottom-right filled cell, holding "末"; it is expected back after
                // reopening.
                Assert.True(d.WriteXss(path, new Position(2, 7)));

                Document back = Open(path);
                MyGrid b = Grid(back, 0);
                // The blank document's three sheets are all written, not only the one that was
                // filled.
                Assert.Equal(3, back.TabControl.TabPages.Count);
                for (int c = 1; c <= 7; c++) { Assert.Equal(row0[c - 1], b.Cell(0, c).Text); Assert.Equal(row1[c - 1], b.Cell(1, c).Text); }
                Assert.Equal("末", b.Cell(2, 7).Text);
                Assert.Equal(6, b.cols.Count);
                Col money = b.cols.GetColByNum(2);
                Assert.Equal(DataTypeEnum.数值, money.DataType);
                Assert.Equal(1, money.FormulaId);
                Assert.Equal(3, money.VoiceId);
                Assert.Equal(DataTypeEnum.富文本, b.cols.GetColByNum(6).DataType);
                Assert.Equal("类别", b.treeViews[0].TextAttribute);
                Assert.Equal("外卖", b.treeViews[0].Nodes[0].Nodes[0].Nodes[0].Text);
                Assert.Equal(2, b.treeViews[0].Nodes.Count);
                Assert.Equal("[2]*2", b.formulas[0].Text);
                Monitor m2 = b.monitors.Cast<Monitor>().Single();
                Assert.Equal("本月", m2.Text);
                Assert.Equal(500, m2.controlTotal);
                Assert.Equal(200, m2.KeyValueA["午餐"].SettingsValueRange.max);
                Assert.Equal(0.5, m2.KeyValueA["午餐"].Phase);
                SubTalCondition s2 = b.subTals.Cast<SubTalCondition>().Single();
                Assert.Equal("按行", s2.Text);
                Assert.Equal(4, s2.C4);
                Assert.Equal(new[] { 7 }, b.intLibs);
                Assert.Equal(new[] { 2 }, b.intCrosses);

                // Save (named .xss, no dialog) writes the grid's data rows as the scan found them.
                Assert.True(Until(() => b.LastDataRow == 2 && b.LastDataCol == 7));
                b.Cell(2, 1).Text = "改";
                // Save(false) on a document named .xss writes straight to its path; the reopen
                // must show the edit and the trees again.
                Assert.True(back.Save(false));
                MyGrid again = Grid(Open(path), 0);
                Assert.Equal("改", again.Cell(2, 1).Text);
                Assert.Equal("外卖", again.treeViews[0].Nodes[0].Nodes[0].Nodes[0].Text);
            });
        }

        [Fact]
        public void SaveAsXlsTxtHtmlAndPdfHoldTheCells()
        {
            Run(() =>
            {
                Document d = Open(Put("src.xss", Xss(327, 0, Payout(327, new DateTime(2024, 1, 5)))));
                Assert.True(Until(() => Grid(d, 0).LastDataRow == 2));
                string name = Path.Combine(dir, "out");
                // Each pass picks a different save type by filter index and types the same base
                // name, so the dialog adds the extension; the four files are checked below.
                int[] index = { 2, 5, 4, 3 };
                foreach (int i in index)
                {
                    Ins.fM.saveFileDialog1.FilterIndex = i;
                    using (Answer(Type(name))) d.SaveAs();
                }
                using (FileStream fs = File.OpenRead(name + ".xls"))
                {
                    ISheet sh = new HSSFWorkbook(fs).GetSheetAt(0);
                    // The xls output drops the header row: grid row 1 becomes sheet row 0 and grid
                    // column 2 becomes column 1.
                    Assert.Equal("午餐", sh.GetRow(0).GetCell(1).StringCellValue);
                    Assert.Equal(12.5, sh.GetRow(0).GetCell(2).NumericCellValue);
                }
                string txt = File.ReadAllText(name + ".txt", Encoding.Default);
                // In the text output each field is followed by a tab, so a line ends with a tab
                // before CRLF.
                Assert.Contains("\t午餐\t" + 12.5 + "\t\r\n", txt);
                Assert.Contains("午餐", System.Net.WebUtility.HtmlDecode(File.ReadAllText(name + ".html")));
                // Only the PDF signature is checked, since the content is compressed.
                Assert.StartsWith("%PDF", File.ReadAllText(name + ".pdf"));
            });
        }

        [Fact]
        public void SaveAsXlsOverALargerFile_LeavesNoOldBytes()
        {
            Run(() =>
            {
                Document d = Open(Put("src.xss", Xss(327, 0, Payout(327, new DateTime(2024, 1, 5)))));
                // A 300000-byte file stands where the save will go, so a write that does not
                // truncate would leave the old bytes and keep that length.
                string xls = Put("big.xls", new byte[300000]);
                // Mono keeps the dialog's last folder for the next run: this one is deleted after the test.
                Ins.fM.saveFileDialog1.RestoreDirectory = true;
                Ins.fM.saveFileDialog1.FilterIndex = 2;
                // Save(true) goes through the save dialog here: the name is typed, then "Yes"
                // answers the prompt to replace the existing file.
                using (Answer(Type(xls), Press("Yes"))) Assert.True(d.Save(true));
                Assert.True(new FileInfo(xls).Length < 300000);
            });
        }

        [Fact]
        public void SaveAs_RefusingToReplaceAFileThenCancelling_KeepsTheDocumentsOwnName()
        {
            Run(() =>
            {
                Document d = Open(Put("mine.xss", Xss(327, 0, Payout(327, new DateTime(2024, 1, 5)))));
                string other = Put("other.xss", new byte[] { 1 });
                Ins.fM.saveFileDialog1.RestoreDirectory = true;
                // Typing the other file's name, answering "No" to replacing it and then closing
                // the reopened dialog makes Save return false.
                using (Answer(Type(other), Press("No"), f => f.Close)) Assert.False(d.Save(true));
                // After that cancel, Save(false) must still write to mine.xss without a dialog,
                // leaving the other file's single byte in place.
                Assert.True(d.Save(false));
                Assert.Equal(1, new FileInfo(other).Length);
            });
        }

        static object Scalar(string sql, string file)
        {
            // Reads the backup database in the folder set in the constructor; @f is bound to the
            // file name given.
            var sb = new SQLiteConnectionStringBuilder { DataSource = Ins.stringBackupFolder + "\\ExcelPlus_Backup.mdb" };
            using (var conn = new SQLiteConnection(sb.ToString()))
            {
                conn.Open();
                var cmd = new SQLiteCommand(sql, conn);
                cmd.Parameters.AddWithValue("@f", file);
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void EachXssSaveStoresABackup_AtMostTenPerFile()
        {
            Run(() =>
            {
                Document d = Open(Put("kept.xss", Xss(327, 0, Payout(327, new DateTime(2024, 1, 5)))));
                MyGrid g = Grid(d, 0);
                Assert.True(Until(() => g.LastDataRow == 2));
                for (int i = 0; i < 12; i++)
                {
                    // Each round records a paste in the undo stack and ten more operations since
                    // the last save, enough for the save to store a backup.
                    g.Undo.Push(new Operate { Name = OpName.Paster });
                    g.OpCount += 10;
                    Assert.True(d.Save(false));
                    // The status label text shows the save also made a backup.
                    Assert.Equal("已保存的项，已备份", frmMain.label_Common.Text);
                }
                // Twelve saves leave only ten backups for this file name.
                Assert.Equal(10L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM backup WHERE wjm = @f", d.FullFileName)));
                // The newest backup by xgsj holds exactly the bytes now on disk.
                Assert.Equal(File.ReadAllBytes(d.FullFileName),
                    (byte[])Scalar("SELECT wjl FROM backup WHERE wjm = @f ORDER BY xgsj DESC LIMIT 1", d.FullFileName));
            });
        }

        [Fact]
        public void InsertsASheetBeforeTheCurrentAndDeletesTheCurrent_ButNotTheLast()
        {
            Run(() =>
            {
                Document d = NewDoc();
                // With sheet 1 selected, the inserted sheet takes index 1 and the selected one
                // moves to index 2.
                d.TabControl.SelectedIndex = 1;
                TabPageGrid current = d.SelectedTab;
                d.InsertSheet();
                Assert.Equal(4, d.TabControl.TabPages.Count);
                Assert.Same(current, d.TabControl.TabPages[2]);
                // Inserting a sheet marks the document changed.
                Assert.True(d.IsDocumentChanged);
                for (int i = 0; i < 3; i++)
                {
                    // Deleting sheet 0 three times takes the document from four sheets to one.
                    d.TabControl.SelectedIndex = 0;
                    TabPageGrid gone = d.SelectedTab;
                    d.DeleteSheet();
                    Assert.DoesNotContain(gone, d.TabControl.TabPages.Cast<TabPageGrid>());
                }
                bool told = false;
                int ops = d.OpCount;
                // Deleting the last sheet is refused with a message box; the flag shows it came
                // up, and pressing OK closes it.
                using (Answer(f => { told = true; return Press("OK")(f); })) d.DeleteSheet();
                Assert.True(told);
                Assert.Equal(ops, d.OpCount); // a refused deletion changes nothing
                Assert.Equal(1, d.TabControl.TabPages.Count);
                // A selected grid remains after the refusal.
                Assert.NotNull(d.SelectedGrid);
            });
        }

        [Fact]
        public void OverviewLabelsAreFilledFromIncomeAndPayoutSheetsAfterOpening()
        {
            Run(() =>
            {
                DateTime today = DateTime.Today;
                // Dates are today, so the entries count in this year's and this month's totals.
                var income = new object[,] { { "日期", "项目", "金额" }, { today, "工资", 1000.0 } };
                // A v320 file: the older readers start the overview as the newest one does.
                Open(Put("year.xss", Xss(320, 0, Sheet(320, "收入", income, Types, Headers), Payout(320, today))));
                frmMain f = Ins.fM;
                // The overview runs after opening, so Until waits for the income label; the rest
                // are set by then. Expected values: income 1000, payout 12.5 + 3.0 = 15.5, balance
                // 984.5 in green.
                Assert.True(Until(() => f.lbl_yearIncome.Text == string.Format("{0:N2}", 1000.0)));
                Assert.Equal(string.Format("{0:N2}", 15.5), f.lbl_yearPayout.Text);
                Assert.Equal(string.Format("{0:N2}", 984.5), f.lbl_yearBalance.Text);
                Assert.Equal(System.Drawing.Color.Green, f.lbl_yearBalance.ForeColor);
                Assert.Equal(string.Format("{0:N2}", 15.5), f.lbl_monthPayout.Text);
                // The averages divide the year's payout by months and days passed: in March, 15.5
                // / 3 gives 5.17 per month; on day 62, 15.5 / 62 gives 0.25 per day.
                Assert.Equal(string.Format("{0:N2}", 15.5 / today.Month), f.lbl_avgMonth.Text);
                Assert.Equal(string.Format("{0:N2}", 15.5 / today.DayOfYear), f.lbl_avgDay.Text);
                // No alarm records in this file, so the alarm count is 0.
                Assert.Equal("0", f.lbl_alarm.Text);
            });
        }

        [Fact]
        public void ClosingAsksToSave_SavingWithoutANameAsksForOne_DollarAndHashRefused()
        {
            Run(() =>
            {
                Document d = NewDoc();
                // A new document starts unchanged; inserting a sheet changes it.
                Assert.False(d.IsDocumentChanged);
                d.InsertSheet();
                Assert.True(d.IsDocumentChanged);
                Ins.fM.saveFileDialog1.FilterIndex = 2;
                string bad = Path.Combine(dir, "a$b"), good = Path.Combine(dir, "book");
                bool saved;
                // Saving an unnamed document asks for a name: "a$b" is refused with a message
                // answered OK, then "book" is typed into the reopened dialog.
                using (Answer(Type(bad), Press("OK"), Type(good))) saved = d.Save(false);
                Assert.True(saved);
                Assert.Equal(good + ".xls", d.FullFileName);
                Assert.False(File.Exists(bad + ".xls"));
                // Filter index 2 writes .xls; all four sheets are in the file and the document is
                // unchanged afterwards.
                using (FileStream fs = File.OpenRead(good + ".xls")) Assert.Equal(4, new HSSFWorkbook(fs).NumberOfSheets);
                Assert.False(d.IsDocumentChanged);

                d.InsertSheet();
                bool asked = false;
                // Closing a changed document must raise a dialog; "No" is pressed when the dialog
                // has that button, otherwise it is closed.
                using (Answer(f => { asked = true; Func<Form, Action> no = Press("No"); return no(f) ?? f.Close; }))
                    d.fGrid.Close();
                Assert.True(asked);
            });
        }

        [Fact]
        public void Save_OtherTextFileAsksForAName_AndAnUpperCaseExtensionIsWritten()
        {
            Run(() =>
            {
                // The program cannot write a .dat back, so Save asks for a name; ".TXT" saves as text.
                Document d = Open(Put("list.dat", Encoding.Default.GetBytes("a\tb\r\nc\td\r\n")));
                // The upper-case ".TXT" extension must still select text output.
                string up = Path.Combine(dir, "UP.TXT");
                bool asked = false, saved;
                using (Answer(f => { asked = true; return Type(up)(f); })) saved = d.Save(false);
                Assert.True(asked);
                Assert.True(saved);
                // Both lines come back with the trailing tab the text writer adds.
                Assert.Equal("a\tb\t\r\nc\td\t\r\n", File.ReadAllText(up, Encoding.Default));
            });
        }

        [Fact]
        public void Backup_CountsOnlyTheOperationsSinceTheSave_EvenWhenTheCountPassesTheUndoStack()
        {
            Run(() =>
            {
                Document d = Open(Put("ops.xss", Xss(327, 0, Payout(327, new DateTime(2024, 1, 5)))));
                MyGrid g = Grid(d, 0);
                Assert.True(Until(() => g.LastDataRow == 2));
                g.Undo.Push(new Operate { Name = OpName.Paster });
                // OpCountSaved set to 1 with OpCount 11 means ten operations since the last save,
                // all InsertRow after the one paste.
                g.OpCount = g.OpCountSaved = 1;
                for (int i = 0; i < 10; i++) g.Undo.Push(new Operate { Name = OpName.InsertRow });
                g.OpCount = 11;
                Assert.True(d.Save(false));
                // The label shows this save made no backup.
                Assert.Equal("已保存的项", frmMain.label_Common.Text);

                // Fifteen more operations plus a paste make the next save store a backup, though
                // the count now runs past the undo stack's size.
                g.OpCount += 15;
                g.Undo.Push(new Operate { Name = OpName.Paster });
                Assert.True(d.Save(false));
                Assert.Equal("已保存的项，已备份", frmMain.label_Common.Text);
                // Opening the file with FileShare.None throws if the save or backup left a stream
                // open on it.
                using (File.Open(d.FullFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            });
        }

        [Fact]
        public void Trees_ComeBackWithTheirChildrenAndTheStreamStaysInStep_OtherTypesAreRefused()
        {
            Run(() =>
            {
                var trees = new MyTreeViews();
                for (byte id = 1; id <= 2; id++)
                {
                    var t = new MyTreeView { TextAttribute = "树" + id };
                    t.id = id;
                    t.Nodes.Add("a").Nodes.Add("b").Nodes.Add("c").Checked = true;
                    trees.Add(t);
                }
                var ms = new MemoryStream();
                var w = new BinaryWriter(ms);
                // The marker 12345 written after the trees is read right after ReadTrees, so the
                // reader must consume exactly the bytes WriteTrees wrote.
                Assert.Equal(0, WriteReadTrees.WriteTrees(trees, w));
                w.Write(12345);
                ms.Position = 0;
                var back = new MyTreeViews();
                var r = new BinaryReader(ms);
                Assert.Equal(0, WriteReadTrees.ReadTrees(back, r, 2));
                Assert.Equal(12345, r.ReadInt32());
                Assert.Equal("树2", back[1].TextAttribute);
                TreeNode c = back[1].Nodes[0].Nodes[0].Nodes[0];
                Assert.Equal("c", c.Text);
                // The checked state of a node three levels deep comes back.
                Assert.True(c.Checked);

                // A tree list holding another type is refused as a damaged tree is, not made.
                ms = new MemoryStream();
                // Thirty-three bytes come before the serialized list, then a BinaryFormatter list
                // holding a Hashtable instead of trees.
                ms.Write(new byte[33], 0, 33);
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, new System.Collections.ArrayList { new System.Collections.Hashtable() });
                ms.Position = 0;
                // ReadTrees returns -1 and shows a message, answered OK, rather than building a
                // tree from the wrong type.
                using (Answer(Press("OK"))) Assert.Equal(-1, WriteReadTrees.ReadTrees(back, new BinaryReader(ms), 1));
            });
        }

        // From the main window as a user starts it: switching documents through the 窗口 list, 数据恢复
        // before any backup, and the barcode library beside the program.

        /// <summary>
        /// Runs action while a timer answers the modal dialogs it opens: a file dialog takes name and is accepted, any
        /// other dialog is closed. Returns how many came up.
        /// </summary>
        static int Answering(Action action, string name = null)
        {
            // seen ensures each dialog is answered once, so a form still closing is not answered
            // again on the next tick.
            var seen = new HashSet<Form>();
            using (var t = new Timer { Interval = 100 })
            {
                t.Tick += delegate
                {
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                    if (f == null || !seen.Add(f)) return;
                    Control box = All(f).FirstOrDefault(c => c is TextBox || c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
                    // A form with a text box and an accept button gets name typed and accepted;
                    // any other dialog is closed.
                    f.BeginInvoke(box == null || f.AcceptButton == null ? (Action)f.Close : () => { box.Text = name; f.AcceptButton.PerformClick(); });
                };
                t.Start();
                action();
            }
            // The count includes dialogs that were only closed, so a test can expect an exact
            // number.
            return seen.Count;
        }

        [Fact]
        public void WindowListSwitch_ThenSaveAsWritesTheDocumentInFront()
        {
            Ui.RunSta(() =>
            {
                string one = Put("one.txt", Encoding.Default.GetBytes("one\t1\r\n")), copy = Path.Combine(dir, "copy.txt");
                var main = new frmMain(new[] { one, Put("two.txt", Encoding.Default.GetBytes("two\t2\r\n")) });
                main.Show();
                // Both files from the command line must be open with every sheet loaded; the
                // second one ends up in front.
                Until(() => Ins.docs.Count == 2 && Ins.docs.All(d => d.openedTabPage >= d.TabControl.TabPages.Count));
                Document first = Ins.docs.Single(d => d.FullFileName == one);
                Assert.NotSame(first, Ins.doc);
                // Behind the other document its sheet keeps its size (a sheet squeezed to nothing is not shown again).
                Assert.NotEqual(0, first.SelectedGrid.Height);

                // The drop-down is shown so its items are built; the item whose text ends with the
                // first file's path is then clicked.
                main.窗口ToolStripMenuItem.ShowDropDown();
                ToolStripItem item = main.窗口ToolStripMenuItem.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.EndsWith(one));
                main.窗口ToolStripMenuItem.HideDropDown();
                item.PerformClick();
                // Pumps for 300 ms so the switch finishes before the checks.
                Until(() => false, 300);
                Assert.Same(first.fGrid, main.ActiveMdiChild);
                Assert.Same(first, Ins.doc);

                // Save As raises one dialog, which gets the copy's name; the written text must be
                // the first document, which is now in front.
                Assert.Equal(1, Answering(main.另存为ToolStripMenuItem.PerformClick, copy));
                Assert.Equal("one\t1\t\r\n", File.ReadAllText(copy, Encoding.Default));
            });
        }

        [Fact]
        public void StartWithSeveralFiles_TheOverviewShowsTheDocumentInFront()
        {
            Ui.RunSta(() =>
            {
                var income = new object[,] { { "日期", "项目", "金额" }, { DateTime.Today, "工资", 1000.0 } };
                string behind = Put("ov.xss", Xss(327, 0, Sheet(327, "收入", income, Types, Headers), Payout(327, DateTime.Today)));
                var main = new frmMain(new[] { behind, Put("one.txt", Encoding.Default.GetBytes("one\t1\r\n")) });
                main.Show();
                Until(() => Ins.docs.Count == 2);
                Settle();
                // The .xss with income and payout is the document behind; the text file is in
                // front.
                Document back = Ins.docs.Cast<Document>().Single(x => Path.GetFileName(x.FullFileName) == "ov.xss"), front = Ins.doc;
                Assert.NotSame(back, front);

                // As at a start: the back document's scan ends while it is Ins.doc and frmMain_Load, not pumping,
                // goes on to open the front one, which comes forward with its own overview.
                Ins.doc = back;
                // Ending the back document's scan on another thread while it is Ins.doc, then
                // activating the front one, must leave the front's own overview in place.
                var scan = new Thread(back.OpenedDocumentEvent);
                scan.Start();
                scan.Join(5000);
                front.fGrid.ActivateDocument();
                Until(() => false, 300);
                // The front text file has no income or payout, so both year labels read 0.00.
                Assert.Equal(string.Format("{0:N2}", 0.0), main.lbl_yearIncome.Text);
                Assert.Equal(string.Format("{0:N2}", 0.0), main.lbl_yearPayout.Text);
            });
        }

        [Fact]
        public void DataRecovery_WithoutADatabase_TellsSoAndCloses()
        {
            Ui.RunSta(() =>
            {
                string folder = Ins.stringBackupFolder;
                // The backup folder is pointed at dir, where no backup database exists; finally
                // restores it.
                Ins.stringBackupFolder = dir;
                try
                {
                    var main = new frmMain(new string[0]);
                    main.Show();
                    // One dialog comes up, is closed, and the recovery form does not stay open.
                    Assert.Equal(1, Answering(main.数据恢复ToolStripMenuItem.PerformClick));
                    Until(() => false, 200);
                    // Closed in its Load (Mono leaves the disposed form listed in OpenForms).
                    Assert.DoesNotContain(Application.OpenForms.OfType<frmDataRecovery>(), f => !f.IsDisposed);
                    // Opening the recovery form must not create an empty database.
                    Assert.False(File.Exists(Path.Combine(dir, "ExcelPlus_Backup.mdb")));
                }
                finally { Ins.stringBackupFolder = folder; }
            });
        }

        [Fact]
        public void BarcodeLibrary_OpensWithItsLayout_AndAStartAndExitLeaveItUnchanged()
        {
            Ui.RunSta(() =>
            {
                // The library file beside the program is used, so its bytes are kept and restored
                // in finally, or the file is deleted if it was not there.
                string lib = Path.Combine(Application.StartupPath, "条码库.txt");
                byte[] before = File.Exists(lib) ? File.ReadAllBytes(lib) : null;
                string text = "支出项目\t单价\t条码\r\n\t\t\r\n午餐\t12.5\t6901234567892\r\n";
                File.WriteAllBytes(lib, new byte[0]);
                try
                {
                    // Reading an empty library first matches a start where the file has no
                    // entries.
                    new PayItemService().ReadData(); // an empty library, as at a start
                    File.WriteAllText(lib, text, Encoding.Default);
                    var main = new frmMain(new[] { lib });
                    main.Show();
                    Until(() => Ins.doc != null && Ins.doc.openedTabPage >= 1);
                    // The opened library shows "声音" in column 4 of row 1, a column beyond the
                    // three in the file.
                    Assert.Equal("声音", Ins.SelectedGrid.Cell(1, 4).Text);
                    // Answering closes any dialog the exit raises, so the window closes without
                    // saving.
                    Answering(main.Close);
                    Assert.True(main.IsDisposed);
                    // The file text must be unchanged after the start and exit.
                    Assert.Equal(text, File.ReadAllText(lib, Encoding.Default));
                }
                finally
                {
                    if (before == null) File.Delete(lib); else File.WriteAllBytes(lib, before);
                }
            });
        }
    }
}

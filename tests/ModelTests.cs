/*
 * Unit tests pin down the column model, the shared helpers in Common, formula evaluation, id
 * allocation in several collections, and the layout of the native MSG structure. Each test builds
 * its own objects, so no state passes between tests. The one exception is the tree test, which is
 * placed in the "UI" collection. Expected values are worked out by hand, so a change to any
 * helper's arithmetic shows up here as a failed equality.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace ExcelPlus.Tests
{
    public class ColsTests
    {
        /// <summary>
        /// Builds three columns whose Num values are out of insertion order and whose Ids skip 3,
        /// so lookups by Num and by Id give different answers and a missing Id can be probed; the
        /// two text columns share TreeId 5 at levels 0 and 1.
        /// </summary>
        private static Cols MakeCols()
        {
            Cols cols = new Cols();
            cols.Add(new Col { Id = 1, Num = 3, Text = "金额", DataType = DataTypeEnum.数值 });
            cols.Add(new Col { Id = 2, Num = 1, Text = "类别", DataType = DataTypeEnum.字符串, TreeId = 5, TreeLevel = 0 });
            cols.Add(new Col { Id = 4, Num = 2, Text = "子类", DataType = DataTypeEnum.字符串, TreeId = 5, TreeLevel = 1 });
            return cols;
        }

        [Fact]
        public void Lookups_FindColumnsByNumIdAndTree()
        {
            Cols cols = MakeCols();

            // Num 2 belongs to the column with Id 4, the third one added, which shows the lookup
            // searches by Num rather than by list position.
            Assert.Equal(4, cols.GetColByNum(2).Id);
            Assert.Null(cols.GetColByNum(9));
            Assert.Equal(3, cols.GetColNumById(1));
            // Absent ids give -1 from GetColNumById but null from GetElementById and GetColByNum,
            // so callers must check for both sentinels.
            Assert.Equal(-1, cols.GetColNumById(99));
            Assert.Equal("类别", cols.GetElementById(2).Text);
            Assert.Null(cols.GetElementById(3));
            Assert.Equal(4, cols.GetColByTree(5, 1).Id);
            Assert.Null(cols.GetColByTree(5, 2));
            Assert.Equal(1, cols.MinNum);
            Assert.Equal(3, cols.MaxNum);
            Assert.True(cols.ContainsNumeric);
            // The next id is one past the largest Id present (4 + 1), not Count + 1, so gaps such
            // as the missing 3 are not reused.
            Assert.Equal(5, cols.GetCreateId());

            // Remove takes an Id here: removing 2 drops the column with Id 2 and leaves two.
            cols.Remove(2);
            Assert.Null(cols.GetElementById(2));
            Assert.Equal(2, cols.Count);
            // A column with no DataType set does not count as numeric.
            Assert.False(new Cols { new Col { Id = 1, Num = 1 } }.ContainsNumeric);
        }

        [Fact]
        public void EmptyCols_GiveFirstIdOneAndMaxNumZero()
        {
            Cols cols = new Cols();
            // With no columns the first id is 1, and MinNum and MaxNum fall back to 0 instead of
            // throwing.
            Assert.Equal(1, cols.GetCreateId());
            Assert.Equal(0, cols.MaxNum);
            Assert.Equal(0, cols.MinNum);
        }

        [Fact]
        public void SortWithItself_OrdersByNum()
        {
            Cols cols = MakeCols();
            // The list is passed as its own comparer, so Cols also serves as an IComparer<Col>
            // ordering by Num: Nums 1, 2 and 3 belong to Ids 2, 4 and 1.
            cols.Sort(cols);
            Assert.Equal(new[] { 2, 4, 1 }, cols.ConvertAll(c => c.Id).ToArray());
        }

        [Fact]
        public void Clone_IsDeep_SoTheDesignerCanRevert()
        {
            Cols cols = MakeCols();
            // The snapshot must hold new Col objects rather than shared references, or the edits
            // below would show through it.
            Cols snapshot = cols.Clone();

            cols.GetElementById(1).Text = "改名";
            cols.GetElementById(1).Num = 7;
            Assert.Equal("金额", snapshot.GetElementById(1).Text);
            Assert.Equal(3, snapshot.GetElementById(1).Num);

            cols.Clear();
            // Restoring adds a fresh clone rather than the snapshot itself, so the snapshot stays
            // usable for a later revert; the NotSame check guards that.
            cols.AddRange(snapshot.Clone());
            Assert.Equal("金额", cols.GetElementById(1).Text);
            Assert.NotSame(snapshot.GetElementById(1), cols.GetElementById(1));
        }

        [Fact]
        public void SetNum_TakesNumberOrLetters_AndKeepsNumOnBadText()
        {
            Col col = new Col { Num = 4 };
            // SetNum accepts a decimal number or column letters, and spaces around the text are
            // trimmed.
            col.SetNum("12");
            Assert.Equal(12, col.Num);
            col.SetNum(" ab ");
            // " ab " is read as letters: a = 1 and b = 2, so 1 * 26 + 2 = 28.
            Assert.Equal(28, col.Num);
            col.SetNum("0");
            // Zero and mixed text such as "A1" are rejected, and Num keeps its previous value
            // instead of being reset.
            Assert.Equal(28, col.Num);
            col.SetNum("A1");
            Assert.Equal(28, col.Num);
        }
    }

    public class CommonTests
    {
        [Fact]
        public void NumToLetter_AndTestColNum_AreInverse()
        {
            Assert.Equal("A", Common.NumToLetter(1));
            Assert.Equal("Z", Common.NumToLetter(26));
            // Letters form a base-26 numbering with no zero digit: 27 = 1 * 26 + 1 gives AA, and
            // 702 = 26 * 26 + 26 gives ZZ, the last two-letter value.
            Assert.Equal("AA", Common.NumToLetter(27));
            Assert.Equal("ZZ", Common.NumToLetter(702));
            Assert.Equal("AAA", Common.NumToLetter(703));

            int num;
            // The loop runs past 702, so the round trip is checked across the change from two
            // letters to three.
            for (int n = 1; n < 800; n++)
            {
                Assert.True(Common.TestColNum(Common.NumToLetter(n), out num));
                Assert.Equal(n, num);
            }
            Assert.True(Common.TestColNum("15", out num));
            Assert.Equal(15, num);
            Assert.True(Common.TestColNum("ab", out num));
            Assert.Equal(28, num);
            // TestColNum returns false for zero, negatives, mixed text and empty input, the same
            // cases SetNum ignores.
            Assert.False(Common.TestColNum("0", out num));
            Assert.False(Common.TestColNum("-3", out num));
            Assert.False(Common.TestColNum("A1", out num));
            Assert.False(Common.TestColNum("", out num));
        }

        [Fact]
        public void GetSpellCode_GivesPinyinInitials()
        {
            // Chinese characters become lower-case initials, Latin letters are lowered, and digits
            // and the point pass through unchanged.
            Assert.Equal("gz", Common.GetSpellCode("工资"));
            Assert.Equal("abczg", Common.GetSpellCode("ABC中国"));
            // first and last characters of GB2312 level 1, and the first of some letters
            Assert.Equal("ahjkz", Common.GetSpellCode("啊哈击喀座"));
            Assert.Equal("12.5", Common.GetSpellCode("12.5"));
        }

        [Fact]
        public void CompareSpellString_KeepsWordsWithTheSameSpellCode()
        {
            // the way MyGrid.AddCacheString fills a column's keyword list
            CompareSpellString comparer = new CompareSpellString();
            List<string> list = new List<string>();
            foreach (string s in new[] { "工资", "报销", "公司", "工资", "gz" })
            {
                // When no match is found, BinarySearch returns the bitwise complement of the
                // insertion point, so -n - 1 recovers that point; a word is inserted only when the
                // comparer finds no equal item.
                int n = list.BinarySearch(s, comparer);
                if (n < 0)
                {
                    list.Insert(-n - 1, s);
                }
            }
            // Of five inputs only the repeated word is dropped, so "gz" stays as its own entry
            // beside the word whose spell code is also gz.
            Assert.Equal(4, list.Count);
            Assert.Equal("报销", list[0]);
            Assert.Contains("工资", list);
            Assert.Contains("公司", list);
            Assert.Contains("gz", list);
        }

        [Fact]
        public void QuarterAndWeek_ArePackedWithTheYear_AndRiseWithTheDate()
        {
            uint q = Common.GetQuarterOfYear(new DateTime(2024, 5, 10));
            // The year sits in the high 16 bits and the quarter or week in the low 16, so
            // comparing two plain values orders them by date, as the year-end checks below rely
            // on.
            Assert.Equal((2024u << 16) | 2u, q);
            // the navigation label of MyGrid.EditingAndNavigation.cs
            Assert.Equal("2024-2", (q >> 16) + "-" + (ushort)q);

            // In this year the first seven days of January fall in week 1 and the eighth starts
            // week 2.
            Assert.Equal((2024u << 16) | 1u, Common.GetWeekOfYear(new DateTime(2024, 1, 1)));
            Assert.Equal((2024u << 16) | 1u, Common.GetWeekOfYear(new DateTime(2024, 1, 7)));
            Assert.Equal((2024u << 16) | 2u, Common.GetWeekOfYear(new DateTime(2024, 1, 8)));
            Assert.True(Common.GetWeekOfYear(new DateTime(2024, 12, 31)) < Common.GetWeekOfYear(new DateTime(2025, 1, 1)));
            Assert.True(Common.GetQuarterOfYear(new DateTime(2024, 12, 31)) < Common.GetQuarterOfYear(new DateTime(2025, 1, 1)));
        }

        [Fact]
        public void IsNumericOrDate()
        {
            Assert.True(Common.IsNumericOrDate("12.5"));
            Assert.True(Common.IsNumericOrDate("2024-01-02"));
            Assert.False(Common.IsNumericOrDate("工资"));
            // An empty string counts as neither a number nor a date.
            Assert.False(Common.IsNumericOrDate(""));
        }

        [Fact]
        public void GetPeriodStart_AndGetPeriod_GiveThePeriodBounds()
        {
            DateTime d = new DateTime(2024, 5, 15, 13, 0, 0); // a Wednesday
            // The "Last" periods step back one unit from the start of the current one: last
            // quarter starts three months before this quarter's first day, and the week periods
            // begin on a Monday.
            Assert.Equal(new DateTime(2023, 1, 1), Common.GetPeriodStart(d, PeriodEnum.LastYear));
            Assert.Equal(new DateTime(2024, 1, 1), Common.GetPeriodStart(d, PeriodEnum.LastQuarter));
            Assert.Equal(new DateTime(2024, 4, 1), Common.GetPeriodStart(d, PeriodEnum.ThisQuarter));
            Assert.Equal(new DateTime(2024, 4, 1), Common.GetPeriodStart(d, PeriodEnum.LastMonth));
            Assert.Equal(new DateTime(2024, 5, 13), Common.GetPeriodStart(d, PeriodEnum.ThisWeek));
            Assert.Equal(new DateTime(2024, 5, 6), Common.GetPeriodStart(d, PeriodEnum.LastWeek));
            // Day periods return midnight and drop the afternoon time of the input.
            Assert.Equal(new DateTime(2024, 5, 14), Common.GetPeriodStart(d, PeriodEnum.Yestoday));
            Assert.Equal(new DateTime(2024, 5, 15), Common.GetPeriodStart(d, PeriodEnum.Today));

            DateTime start, end;
            // GetPeriod takes no date and uses the current clock, so these checks are relative:
            // the month runs from its first day to the day before the next month's first.
            Common.GetPeriod(PeriodEnum.ThisMonth, out start, out end);
            Assert.Equal(1, start.Day);
            Assert.Equal(start.AddMonths(1).AddDays(-1), end);
            Assert.InRange(DateTime.Now.Date, start, end);
            // PeriodEnum.None gives a one-day range at today's date.
            Common.GetPeriod(PeriodEnum.None, out start, out end);
            Assert.Equal(DateTime.Now.Date, start);
            Assert.Equal(start, end);
        }
    }

    public class ExpressionsTests
    {
        [Fact]
        public void Calculate_GoodFormula_GivesDouble_BadFormula_GivesNull()
        {
            // A successful calculation returns a boxed double, so callers can cast the result
            // straight to double.
            object result = Expressions.Calculate("100.0*2.0");
            Assert.IsType<double>(result);
            Assert.Equal(200.0, (double)result);
            Assert.Equal(0.75, (double)Expressions.Calculate("(1.0+2.0)/4.0"));

            // Malformed text, division by zero and null input all give null instead of throwing,
            // so null is the only error signal.
            Assert.Null(Expressions.Calculate("1.0+*"));
            Assert.Null(Expressions.Calculate("*2.0")); // an empty cell in TranseformVariable
            Assert.Null(Expressions.Calculate("1.0/0.0"));
            Assert.Null(Expressions.Calculate(null));
        }
    }

    public class RowRangeTests
    {
        [Fact]
        public void RowRange_CountsBothEnds_AndDefaultIsNotFound()
        {
            // Rows counts both ends, so rows 3 to 5 give 5 - 3 + 1 = 3.
            Assert.Equal(3, new RowRange(3, 5).Rows);
            // default(RowRange) leaves FirstRow at 0, and LastRow can still be set afterwards.
            RowRange rr = default(RowRange);
            Assert.Equal(0, rr.FirstRow);
            rr.LastRow = 9;
            Assert.Equal(9, rr.LastRow);
        }
    }

    public class IdHelperTests
    {
        [Fact]
        public void Formulas_GetCreateId_AndRemoveElementKeepsOnlyTheGivenIds()
        {
            Formulas formulas = new Formulas();
            Assert.Equal(1, formulas.GetCreateId());
            // The second constructor argument is the id; ids added out of order (2, 4, 3) still
            // give GetCreateId 5, one past the largest.
            formulas.Add(new Formula(FormulaTypeEnum.Recorder, 2, "\"1\"*2.0"));
            formulas.Add(new Formula(FormulaTypeEnum.Recorder, 4, "\"1\"*3.0"));
            formulas.Add(new Formula(FormulaTypeEnum.Recorder, 3, "\"1\"*4.0"));
            Assert.Equal(5, formulas.GetCreateId());

            // RemoveElement deletes the listed ids 4 and 2, leaving two formulas.
            formulas.RemoveElement(new ushort[] { 4, 2 });
            Assert.Equal(2, formulas.Count);
            Assert.Equal(0, formulas.GetElementById(3).Id);
            Assert.Equal(4, formulas.GetElementById(4).Id);
        }

        [Fact]
        public void Monitors_CreateId_AndRemoveById()
        {
            Monitors monitors = new Monitors();
            // CreateId is a property here rather than a method, and it also gives one past the
            // largest Id.
            Assert.Equal(1, monitors.CreateId);
            monitors.Add(new Monitor(null) { Id = 1 });
            monitors.Add(new Monitor(null) { Id = 6 });
            Assert.Equal(7, monitors.CreateId);
            // RemoveById reports whether anything was removed, so the second call for the same id
            // returns false.
            Assert.True(monitors.RemoveById(6));
            Assert.False(monitors.RemoveById(6));
            Assert.Equal(1, monitors.Count);
            Assert.Null(monitors.GetById(6));
        }
    }

    /// <summary>
    /// xUnit does not run test classes that share a collection in parallel with one another.
    /// </summary>
    [Collection("UI")]
    public class TreeIdTests
    {
        [Fact]
        public void MyTreeViews_GetCreateId_StartsAtOne()
        {
            MyTreeViews trees = new MyTreeViews();
            Assert.Equal(1, trees.GetCreateId());
            MyTreeView tree = new MyTreeView();
            // The tree's id is a public field, and GetCreateId returns one past it, 3 + 1.
            tree.id = 3;
            trees.Add(tree);
            Assert.Equal(4, trees.GetCreateId());
        }
    }

    public class NativeMessageTests
    {
        [Fact]
        public void MSG_ReadsTimeAndPointFromANativeMessage()
        {
            // MSG as user32 lays it out: the time is a 4-byte DWORD, the point follows it at once.
            int at = IntPtr.Size * 4;
            // The 16 bytes after the four pointer-sized fields hold the 4-byte time, the 4-byte x
            // and y, and room for padding.
            byte[] native = new byte[at + 16];
            BitConverter.GetBytes(1234).CopyTo(native, at);
            BitConverter.GetBytes(5).CopyTo(native, at + 4);
            BitConverter.GetBytes(6).CopyTo(native, at + 8);
            // The array is pinned so its address stays fixed while PtrToStructure reads it, and
            // the handle is freed right after the copy.
            GCHandle h = GCHandle.Alloc(native, GCHandleType.Pinned);
            MSG msg = (MSG)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(MSG));
            h.Free();
            // Because the offsets scale with IntPtr.Size, reading back 1234 and (5, 6) shows MSG's
            // field layout matches on both 32-bit and 64-bit processes.
            Assert.Equal(1234UL, (ulong)msg.time);
            Assert.Equal(new System.Drawing.Point(5, 6), msg.pt);
        }
    }
}

/*
 * Gathers shared helpers: pinyin initials for Chinese text through the GB2312 encoding, conversion
 * between column numbers and column letters, delimited-text parsing through the active document,
 * and date arithmetic. GetPeriod builds on GetPeriodStart to give the first and last day of a
 * period relative to today. The year-packed quarter and week numbers let values from different
 * years compare correctly as plain unsigned integers.
 */
using System;
using System.Globalization;
using System.Text;

namespace ExcelPlus
{
    /// <summary>
    /// 通用的转换与日期函数
    /// </summary>
    internal static class Common
    {
        /// <summary>
        /// 是否为数值或日期
        /// </summary>
        public static bool IsNumericOrDate(string text)
        {
            // Both parses use the current culture; null or empty text makes each TryParse fail,
            // which gives false.
            double d;
            DateTime dt;
            return double.TryParse(text, out d) || DateTime.TryParse(text, out dt);
        }

        #region 拼音首字母
        /// <summary>
        /// GetSpellCode creates this on first use and then reuses it; GetSpellLetter relies on
        /// GetSpellCode having set it.
        /// </summary>
        private static Encoding gb2312;

        /// <summary>
        /// GB2312一级汉字（按拼音排序）中每个首字母的起始区位码，最后一个是一级汉字的结束码
        /// </summary>
        private static readonly int[] spellAreas = new int[]
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7,
            0xBFA6, 0xC0AC, 0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6,
            0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA
        };
        /// <summary>
        /// Its 23 letters pair with the first 23 entries of spellAreas; the 24th entry only closes
        /// the range.
        /// </summary>
        private const string spellLetters = "abcdefghjklmnopqrstwxyz";

        /// <summary>
        /// 拼音首字母：汉字换成小写的拼音首字母，其他字符转为小写后保留。
        /// 例如"工资A"得到"gza"。GB2312一级字库之外的汉字保持原样。
        /// </summary>
        public static string GetSpellCode(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }
            if (gb2312 == null)
            {
                gb2312 = Encoding.GetEncoding("gb2312");
            }
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char ch in text)
            {
                if (ch < 0x80)
                {
                    sb.Append(char.ToLowerInvariant(ch));
                    continue;
                }
                sb.Append(GetSpellLetter(ch));
            }
            return sb.ToString();
        }

        private static char GetSpellLetter(char ch)
        {
            // A character GB2312 cannot encode as two bytes falls through to the lowercase
            // fallback below.
            byte[] bytes = gb2312.GetBytes(new char[] { ch });
            if (bytes.Length == 2)
            {
                int code = (bytes[0] << 8) + bytes[1];
                if (code >= spellAreas[0] && code < spellAreas[spellAreas.Length - 1])
                {
                    // Scanning from the last area down, the first start not above code picks the
                    // letter; a code between the third and fourth entries gives spellLetters[2],
                    // 'c'.
                    for (int i = spellLetters.Length - 1; i >= 0; i--)
                    {
                        if (code >= spellAreas[i])
                        {
                            return spellLetters[i];
                        }
                    }
                }
            }
            return char.ToLowerInvariant(ch);
        }
        #endregion

        #region 列号
        /// <summary>
        /// 列号转为列字母：1→A，26→Z，27→AA
        /// </summary>
        public static string NumToLetter(int num)
        {
            string letters = string.Empty;
            while (num > 0)
            {
                // Decrementing first makes the digits run from 1 to 26 with no zero. For 28: 27
                // gives 'B' and leaves 1, then 0 gives 'A', so the result is "AB". Any number of 0
                // or less gives an empty string.
                num--;
                letters = (char)('A' + num % 26) + letters;
                num /= 26;
            }
            return letters;
        }

        /// <summary>
        /// 把数字或列字母（不分大小写）解析为列号；无法解析或小于1时返回false
        /// </summary>
        public static bool TestColNum(string text, out int colNum)
        {
            colNum = 0;
            if (text == null)
            {
                return false;
            }
            text = text.Trim();
            // Digit text returns here: "3" gives 3 and true, while "0" or "-3" give false and
            // leave that number in colNum.
            if (int.TryParse(text, out colNum))
            {
                return colNum >= 1;
            }
            int num = 0;
            foreach (char ch in text.ToUpperInvariant())
            {
                if (ch < 'A' || ch > 'Z')
                {
                    colNum = 0;
                    return false;
                }
                // Letters count in base 26 with A as 1: "ab" is 1*26 + 2 = 28. Text that trims to
                // empty gives 0 and false.
                num = num * 26 + (ch - 'A' + 1);
            }
            colNum = num;
            return num >= 1;
        }
        #endregion

        /// <summary>
        /// 读取分隔符文本（行以\r分隔，单元以\t分隔），与Document.ReadTxt相同
        /// </summary>
        public static void ReadTxt(string input, ref string[,] array)
        {
            // Needs an active document in Ins.doc.
            Ins.doc.ReadTxt(input, ref array);
        }

        #region 日期
        /// <summary>
        /// 季度：(年 &lt;&lt; 16) | 季度(1-4)
        /// </summary>
        public static uint GetQuarterOfYear(DateTime date)
        {
            // Month 5 gives (5-1)/3+1 = 2; putting the year in the high 16 bits keeps later
            // quarters numerically larger.
            return ((uint)date.Year << 16) | (uint)((date.Month - 1) / 3 + 1);
        }

        /// <summary>
        /// 周：(年 &lt;&lt; 16) | 周次。周一开始一周，1月1日所在的周为第1周，
        /// 所以同一年内周次随日期递增。
        /// </summary>
        public static uint GetWeekOfYear(DateTime date)
        {
            // With FirstDay, week 1 is the week holding New Year's Day however short it is. Late
            // December therefore stays in week 53 or 54 of its own year rather than week 1 of the
            // next.
            int week = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
            return ((uint)date.Year << 16) | (uint)week;
        }

        /// <summary>
        /// 相对于date的时段的开始日期，如本月为date所在月的1日，上周为上一周的周一
        /// </summary>
        public static DateTime GetPeriodStart(DateTime date, PeriodEnum period)
        {
            date = date.Date;
            // Days back to Monday: Sunday (0) gives 6, Monday gives 0, and Wednesday (3) gives 2.
            DateTime monday = date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
            // First month of the quarter: month 5 gives 4/3*3+1 = 4.
            DateTime quarter = new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
            switch (period)
            {
                case PeriodEnum.LastYear:
                    return new DateTime(date.Year - 1, 1, 1);
                case PeriodEnum.ThisYear:
                    return new DateTime(date.Year, 1, 1);
                case PeriodEnum.LastQuarter:
                    // AddMonths crosses the year boundary, so in the first quarter this gives the
                    // start of October of the previous year.
                    return quarter.AddMonths(-3);
                case PeriodEnum.ThisQuarter:
                    return quarter;
                case PeriodEnum.LastMonth:
                    return new DateTime(date.Year, date.Month, 1).AddMonths(-1);
                case PeriodEnum.ThisMonth:
                    return new DateTime(date.Year, date.Month, 1);
                case PeriodEnum.LastWeek:
                    return monday.AddDays(-7);
                case PeriodEnum.ThisWeek:
                    return monday;
                case PeriodEnum.Yestoday:
                    return date.AddDays(-1);
                default:
                    return date;
            }
        }

        /// <summary>
        /// 相对于今天的时段的第一天和最后一天；None与今天相同
        /// </summary>
        public static void GetPeriod(PeriodEnum period, out DateTime start, out DateTime end)
        {
            start = GetPeriodStart(DateTime.Now.Date, period);
            switch (period)
            {
                case PeriodEnum.LastYear:
                case PeriodEnum.ThisYear:
                    // end is inclusive, the day before the next period starts; a quarter starting
                    // in April ends on the last day of June.
                    end = start.AddYears(1).AddDays(-1);
                    break;
                case PeriodEnum.LastQuarter:
                case PeriodEnum.ThisQuarter:
                    end = start.AddMonths(3).AddDays(-1);
                    break;
                case PeriodEnum.LastMonth:
                case PeriodEnum.ThisMonth:
                    end = start.AddMonths(1).AddDays(-1);
                    break;
                case PeriodEnum.LastWeek:
                case PeriodEnum.ThisWeek:
                    end = start.AddDays(6);
                    break;
                default:
                    // Yestoday reaches this case too, giving yesterday as both start and end.
                    end = start;
                    break;
            }
        }
        #endregion
    }
}

namespace Util
{
}

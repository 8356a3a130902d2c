/*
 * Compares the pinyin-initial codes from Common.GetSpellCode ordinally and, only on a tie, the
 * strings themselves. A null string gets an empty code and sorts before any other string.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// 按拼音首字母排序的字符串比较器；首字母相同的再按字符串本身排序，
    /// 所以不同的词不会被当作相同
    /// </summary>
    internal class CompareSpellString : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int result = string.CompareOrdinal(Common.GetSpellCode(x), Common.GetSpellCode(y));
            if (result != 0)
            {
                return result;
            }
            return string.CompareOrdinal(x, y);
        }
    }
}

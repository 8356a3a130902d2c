/*
 * Evaluates a formula with DataTable.Compute on a fresh table and returns a boxed double. It gives
 * null for an empty, boolean or text result, or when any exception is thrown.
 */
using System;
using System.Data;

namespace ExcelPlus
{
    /// <summary>
    /// 计算公式（数字、+ - * /、括号）
    /// </summary>
    internal static class Expressions
    {
        /// <summary>
        /// 计算公式的值（double）；公式无效时返回null
        /// </summary>
        /// <param name="formula">如 100.0*2.0</param>
        public static object Calculate(string formula)
        {
            try
            {
                object value = new DataTable().Compute(formula, null);
                // Compute also handles comparisons and string literals: "1>2" yields a bool, which
                // is refused here.
                if (value == null || value is DBNull || value is bool || value is string)
                {
                    return null;
                }
                return Convert.ToDouble(value);
            }
            catch
            {
                return null;
            }
        }
    }
}

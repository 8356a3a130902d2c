/*
 * Collects the errors found while saving a header design. Each error holds its message and the
 * header-grid cell, a Position built from a row and a column.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// 表头设计器的一个错误：错误说明和出错的单元格
    /// </summary>
    internal class Error
    {
        public string error;
        public Position cell;

        public Error(string error, Position cell)
        {
            this.error = error;
            this.cell = cell;
        }
    }

    /// <summary>
    /// 表头保存时收集的错误列表
    /// </summary>
    internal class Errors : List<Error>
    {
        /// <summary>
        /// The capacity only reserves room; adding more errors still grows the list.
        /// </summary>
        public Errors(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// 添加一个错误
        /// </summary>
        /// <param name="error">错误说明</param>
        /// <param name="row">表头网格的行号</param>
        /// <param name="col">表头网格的列号</param>
        public void AddElement(string error, int row, int col)
        {
            Add(new Error(error, new Position(row, col)));
        }
    }
}

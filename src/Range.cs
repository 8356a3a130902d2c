/*
 * A rectangular block of grid cells given by first and last row and column, with the bounds
 * inclusive. Rows and Cols derive the size from them, and nothing checks that the last bounds are
 * not below the first.
 */
using System;

namespace ExcelPlus
{
    public struct Range
    {
        private int firstRow;
        private int firstCol;
        private int lastRow;
        private int lastCol;

        #region 属性集
        public int FirstRow
        {
            get { return this.firstRow; }
            set { this.firstRow = value; }
        }
        public int FirstCol
        {
            get { return this.firstCol; }
            set { this.firstCol = value; }
        }
        public int LastRow
        {
            get { return this.lastRow; }
            set { this.lastRow = value; }
        }
        public int LastCol
        {
            get { return this.lastCol; }
            set { this.lastCol = value; }
        }
        #endregion

        /// <summary>
        /// Arguments are taken as given, with no reordering of crossed bounds.
        /// </summary>
        public Range(int FirstRow, int FirstCol, int LastRow, int LastCol)
        {
            firstRow = FirstRow;
            firstCol = FirstCol;
            lastRow = LastRow;
            lastCol = LastCol;
        }

        public int Rows
        {
            get
            {
                // Inclusive count: rows 3 to 5 give 3. A LastRow below FirstRow gives zero or a
                // negative count.
                return lastRow - firstRow + 1;
            }
        }
        public int Cols
        {
            get
            {
                return lastCol - firstCol + 1;
            }
        }
    }
}

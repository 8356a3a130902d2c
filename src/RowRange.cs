namespace ExcelPlus
{
    /// <summary>
    /// Inclusive block of grid rows, the row-only counterpart of Range. FirstRow 0 means no row
    /// was found.
    /// </summary>
    public struct RowRange
    {
        private int firstRow;
        private int lastRow;

        #region 属性集
        public int FirstRow
        {
            get { return this.firstRow; }
            set { this.firstRow = value; }
        }
        public int LastRow
        {
            get { return this.lastRow; }
            set { this.lastRow = value; }
        }
        #endregion

        public RowRange(int firstRow, int lastRow)
        {
            this.firstRow = firstRow;
            this.lastRow = lastRow;
        }

        /// <summary>
        /// Both ends count, so rows 3 to 5 give 3.
        /// </summary>
        public int Rows
        {
            get
            {
                return lastRow - firstRow + 1;
            }
        }
    }
}

/*
 * Groups the rows of a grid range by the exact text of a primary column. Inside each group it sums
 * and counts a value column for each distinct text of a second column. BeginSubTotal has the grid
 * build a row order on the primary column and walks it in the direction given by StringSort. It
 * stores one StaA per primary text in StaString, while TotalAll takes the grand sum. Columns and
 * row range must be set before BeginSubTotal, and each call clears the earlier result.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ExcelPlus
{
    public class StringSubTal
    {
        private MyGrid grid;
        private int intPrimaryCol; //column number of primary column
        private int intSecondaryCol;
        private int intValueCol; //column number of the value column
        private RowRange rowRange; //row range that need be ranked
        private float floatTotalAll; //the total value of all items
        private string stringSort = "ascending"; //the order of diamond array, dependins on comboSort2

        /// <summary>
        /// Row numbers filled by InitStringIndexer; entries of 0 hold no row and are skipped.
        /// </summary>
        private int[] indexer; //the diamond array for this column
        private Dictionary<string, StaA> dicStaString; //save the sta. result. Key: the joined stringA; Value: Sta

        //string subtotal
        public Dictionary<string, StaA> StaString
        {
            get { return dicStaString; }
            set { dicStaString = value; }
        }
        //string subtotal's main column
        public int PrimaryCol
        {
            get { return intPrimaryCol; }
            set { intPrimaryCol = value; }
        }
        
        public int SecondaryCol
        {
            get { return intSecondaryCol; }
            set { intSecondaryCol = value; }
        }
        public int ValueCol
        {
            get { return intValueCol; }
            set { intValueCol = value; }
        }
        public RowRange RowRange
        {
            get { return rowRange; }
            set { rowRange = value; }
        }
        internal MyGrid Grid
        {
            get { return grid; }
            set { grid = value; }
        }
        public string StringSort
        {
            get { return stringSort; }
            set { stringSort = value; }
        }
        public float TotalAll
        {
            get { return floatTotalAll; }
            set { floatTotalAll = value; }
        }

        /// <summary>
        /// Sets only the grid; the columns and RowRange must be assigned before BeginSubTotal reads
        /// rowRange.Rows.
        /// </summary>
        internal StringSubTal(MyGrid grid)
        {
            this.dicStaString = new Dictionary<string, StaA>();
            this.grid = grid;
        }
        /// <summary>
        /// Allocates indexer here too, but BeginSubTotal replaces it on every call.
        /// </summary>
        internal StringSubTal(MyGrid grid, int colPrimary, int colSecondary, int colValue, RowRange rowRange)
        {
            this.dicStaString = new Dictionary<string, StaA>();
            this.grid = grid;
            this.intPrimaryCol = colPrimary;
            this.intSecondaryCol = colSecondary;
            this.intValueCol = colValue;
            this.rowRange = rowRange;
            this.indexer = new int[rowRange.Rows];
        }
        /// <summary>
        /// Returns true when at least one group remains. count starts at 1 and rises only when a
        /// secondary text first joins a group after that group's first row.
        /// </summary>
        protected internal bool BeginSubTotal(out int count)
        {
            //index the data
            this.indexer = new int[rowRange.Rows];
            int validLength;
            // The first row adds an empty group under the placeholder key "." because groupText starts
            // as "."; that group is removed once the loop ends.
            grid.InitStringIndexer(out validLength, ref indexer, this.intPrimaryCol, this.rowRange, false, true);
            count = 1;

            this.floatTotalAll = 0;
            this.dicStaString.Clear();
            int i, r;
            string secondaryText;
            float v;
            string groupText, primaryText;
            StaA staString = new StaA();
            groupText = ".";
            secondaryText = null;
            for (i = 0; i < this.indexer.Length; i++)
            {
                // Only the exact string "ascending" reads the indexer back to front; any other
                // value reads it front to back.
                if (this.stringSort == "ascending")
                {
                    r = this.indexer[this.indexer.Length - 1 - i];
                }
                else
                {
                    r = this.indexer[i];
                }
                if (r != 0)
                {
                    secondaryText = grid.Cell(r, this.intSecondaryCol).Text;
                    // Rows with empty secondary text or an unparsable value are skipped and add
                    // nothing to TotalAll.
                    if (secondaryText.Length != 0 && float.TryParse(grid.Cell(r, this.intValueCol).Text, out v))
                    {
                        this.floatTotalAll += v;
                        primaryText = grid.Cell(r, this.intPrimaryCol).Text;
                        // String == compares ordinally and case-sensitively, so "A" and "a" form
                        // separate groups.
                        if (groupText == primaryText)
                        {
                            if (staString.dicSum.ContainsKey(secondaryText))
                            {
                                staString.dicSum[secondaryText] = staString.dicSum[secondaryText] + v;
                                staString.dicCount[secondaryText] = staString.dicCount[secondaryText] + 1;
                                staString.Sum += v;
                            }
                            else
                            {
                                staString.dicSum.Add(secondaryText, v);
                                staString.dicCount.Add(secondaryText, 1);
                                count = count + 1;
                                staString.Sum += v;
                            }
                        }
                        else
                        {
                            // Dictionary.Add throws if this text was closed before, so equal
                            // primary texts must sit next to each other in reading order.
                            this.dicStaString.Add(groupText, staString);
                            staString = new StaA();
                            groupText = primaryText;
                            staString.dicSum.Add(secondaryText, v);
                            staString.dicCount.Add(secondaryText, 1);
                            staString.Sum = v;
                        }
                    }
                }
            }
            // An exception from this final Add, such as a duplicate key, is swallowed, so the last
            // group is then dropped instead of ending the run.
            try
            {
                this.dicStaString.Add(groupText, staString);
            }
            catch
            {
            }
            // Drops the placeholder group, which stays empty whether or not any row qualified.
            this.dicStaString.Remove(".");

            if (this.dicStaString.Count > 0)
                return true;
            else
                return false;


        }

    }
}

/*
 * Groups the rows of a grid range into date buckets. Inside each bucket it sums and counts a value
 * column for each distinct text of a second column. BeginSubTotal asks the grid for a row order on
 * the primary date column and walks it in the direction set by StringSort. It turns each date into
 * an integer key for the chosen DateUnit and collects one StaA per key into StaDate, while
 * TotalAll takes the grand sum. Columns, row range and unit must be set, through the full
 * constructor or the properties, before BeginSubTotal is called; results stay in StaDate until the
 * next call clears them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ExcelPlus
{
    public class DateSubTal
    {
        MyGrid grid;
        int intPrimaryCol; //column number of primary column
        /// <summary>
        /// Column whose text splits each date group into sub-items; rows where it is empty are
        /// skipped.
        /// </summary>
        int intSecondaryCol;
        int intValueCol; //column number of the value column
        RowRange rowRange; //row range that need be ranked
        private string text;
        DateUnitEnum enumDateUnit;
        /// <summary>
        /// Sum of every counted row, including rows that fall in the default unit case and so
        /// belong to no group.
        /// </summary>
        private float floatTotalAll; //the total value of all items
        private string stringSort = "ascending"; //the order of diamond array, dependins on comboSort2

        /// <summary>
        /// Row numbers in reading order, filled by InitDateIndexer; an entry of 0 holds no row and
        /// is skipped.
        /// </summary>
        private int[] indexer; //the diamond array for this column
        private Dictionary<int, StaA> dicStaDate; //save the sta. result. Key: the date unit's number; Value: Sta

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        /// <summary>
        /// Returns the type name from object.ToString, not Text.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        public DateUnitEnum DateUnit
        {
            get { return enumDateUnit; }
            set { enumDateUnit = value; }
        }
        
        public Dictionary<int, StaA> StaDate
        {
            get { return dicStaDate; }
            set { dicStaDate = value; }
        }
        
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
        /// Sets only the grid; PrimaryCol, SecondaryCol, ValueCol, RowRange and DateUnit must be
        /// assigned before BeginSubTotal, which reads rowRange.Rows at once.
        /// </summary>
        internal DateSubTal(MyGrid grid)
        {
            this.dicStaDate = new Dictionary<int, StaA>();
            this.grid = grid;
        }
        internal DateSubTal(MyGrid grid, int colPrimary, int colSecondary, int colValue, RowRange rowRange, DateUnitEnum enumDateUnit)
        {
            this.dicStaDate = new Dictionary<int, StaA>();
            this.grid = grid;
            this.intPrimaryCol = colPrimary;
            this.intSecondaryCol = colSecondary;
            this.intValueCol = colValue;
            this.rowRange = rowRange;
            this.enumDateUnit = enumDateUnit;
        }

        /// <summary>
        /// Rebuilds TotalAll and StaDate from the grid and returns true when at least one group was
        /// found. count starts at 1 and grows only when a secondary text first appears in a group
        /// after that group's opening row, so a group's first item never adds to it.
        /// </summary>
        protected internal bool BeginSubTotal(out int count)
        {
            //index the data
            this.indexer = new int[rowRange.Rows];
            int validLength;
            grid.InitDateIndexer(out validLength, ref indexer, this.intPrimaryCol, this.rowRange, false);
            count = 1;

            // Reset so that a repeated call does not add onto an earlier run.
            this.floatTotalAll = 0;
            this.dicStaDate.Clear();
            int i, r;
            string secondaryText;
            DateTime value;
            float v;
            int groupKey; int rowKey;
            StaA staDate = new StaA();
            groupKey = 0;
            secondaryText = null;
            for (i = 0; i < this.indexer.Length; i++)
            {
                
                // Only the exact string "ascending" walks the indexer back to front; any other
                // value walks it front to back.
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
                    // A row counts only if its secondary text is non-empty and its value cell
                    // parses as a float; other rows affect nothing.
                    if (secondaryText.Length != 0 && float.TryParse(grid.Cell(r, this.intValueCol).Text, out v))
                    {
                        this.floatTotalAll += v;
                        
                        // Each case parses the primary cell with DateTime.Parse, which throws
                        // FormatException on unreadable text and ends the whole run.
                        switch (this.enumDateUnit)
                        {
                            case DateUnitEnum.Day:
                                // ToOADate counts whole days with the time as a fraction, so the
                                // cast drops the time and all rows of one calendar day share a
                                // key.
                                rowKey = (int)DateTime.Parse(grid.Cell(r, this.intPrimaryCol).Text).ToOADate();
                                break;

                            case DateUnitEnum.Week:
                                value = DateTime.Parse(grid.Cell(r, this.intPrimaryCol).Text);
                                rowKey = (int)Common.GetWeekOfYear(value);
                                break;

                            case DateUnitEnum.Month:
                                value = DateTime.Parse(grid.Cell(r, this.intPrimaryCol).Text);
                                // Moves back to the first of the month: for the 15th, AddDays(1 -
                                // 15) = AddDays(-14), so every date in a month keys on that
                                // month's first day.
                                rowKey = (int)value.AddDays(1 - value.Day).ToOADate();
                                break;

                            case DateUnitEnum.Quarter:
                                value = DateTime.Parse(grid.Cell(r, this.intPrimaryCol).Text);
                                rowKey = (int)Common.GetQuarterOfYear(value);
                                break;

                            case DateUnitEnum.Year:
                                value = DateTime.Parse(grid.Cell(r, this.intPrimaryCol).Text);
                                // Same idea per year: day-of-year 40 gives AddDays(-39), the
                                // year's first day.
                                rowKey = (int)(value.AddDays(1 - value.DayOfYear).ToOADate());
                                break;
                            default:
                                // Key 0 is the value groupKey starts with and is removed after the
                                // loop, so an unknown unit adds to TotalAll but leaves no group.
                                rowKey = 0;
                                break;
                        }
                        // Only a change of key starts a new group; equal keys extend the current
                        // StaA, so rows are expected to arrive grouped by key.
                        if (groupKey == rowKey)
                        {
                            if (staDate.dicSum.ContainsKey(secondaryText))
                            {
                                staDate.dicSum[secondaryText] = staDate.dicSum[secondaryText] + v;
                                staDate.dicCount[secondaryText] = staDate.dicCount[secondaryText] + 1;
                                staDate.Sum += v;
                            }
                            else
                            {
                                staDate.dicSum.Add(secondaryText, v);
                                staDate.dicCount.Add(secondaryText, 1);
                                staDate.Sum += v;
                                count = count + 1;
                            }
                        }
                        else
                        {
                            // Closes the current group. Dictionary.Add throws if this key was
                            // closed before, so each key must form one unbroken run in reading
                            // order; the first valid row closes the empty starting group under key
                            // 0.
                            this.dicStaDate.Add(groupKey, staDate);
                            staDate = new StaA();
                            groupKey = rowKey;
                            // The new group's first item is added directly and does not raise
                            // count.
                            staDate.dicSum.Add(secondaryText, v);
                            staDate.dicCount.Add(secondaryText, 1);
                            staDate.Sum = v;
                        }
                    }
                }
            }
            // Stores the last open group, or the empty starting one if no row qualified; the
            // Remove(0) that follows drops key 0 in both cases.
            this.dicStaDate.Add(groupKey, staDate);
            this.dicStaDate.Remove(0);


            if (this.dicStaDate.Count > 0)
                return true;
            else
                return false;
        }

    }
}

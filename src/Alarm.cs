/*
 * Evaluates a threshold alarm over a block of grid rows that always ends at the grid's last data
 * row. GetRowRange turns alarmRank into a first row. Calculate passes that block and the name and
 * value columns to grid.SubTotal, which returns per-key values in dicKeyValueB. It then compares
 * each key with its threshold in dicKeyValueA, and the sum with intTotal, in the direction set by
 * isMore. StartAlarm runs Calculate and stores the last data row in intAlarmRow when any
 * comparison fires, or resets it to 0. With ignore set, an alarm already recorded holds off
 * re-evaluation while IsInSameWindow says the window has not moved on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ExcelPlus
{
    /// <summary>
    /// Marked [Serializable], so binary serialization also walks everything reachable from the
    /// non-static fields: the grid, alarmRank and the three dictionaries.
    /// </summary>
    [Serializable]
    internal class Alarm: MyClassBase
    {
        #region 属性集

        /// <summary>
        /// Shared reference to the grid being watched; rows, dates, column numbers and LastDataRow
        /// are all read from it at evaluation time.
        /// </summary>
        public MyGrid grid;
        /// <summary>
        /// Decides the row window: enumPosRef and enumAlarmUnit pick the case, and intValue or Date
        /// supply its number or date.
        /// </summary>
        public AlarmRank alarmRank;
        private DateUnitEnum enumDateUnit;
        /// <summary>
        /// Threshold for the sum of all subtotals. It is compared with floatCurrentTotal in the
        /// same direction as the per-key thresholds.
        /// </summary>
        public int intTotal;
        /// <summary>
        /// 0 means not alarmed. Any other value is the grid's LastDataRow at the moment the alarm
        /// last fired.
        /// </summary>
        private int intAlarmRow;
        private bool isMore;
        /// <summary>
        /// Column ids, not column numbers; Calculate resolves them through grid.cols.GetColNumById
        /// on every run, so moved columns are still found.
        /// </summary>
        private ushort intNameId;
        private ushort intValueId;
        public float floatCurrentTotal;
        public bool isTotalAlarmed;

        internal DateUnitEnum DateUnit
        {
            get { return enumDateUnit; }
            set { enumDateUnit = value; }
        }

        public int AlarmedRow
        {
            get { return this.intAlarmRow; }
            set { this.intAlarmRow = value; }
        }

        /// <summary>
        /// Per-key thresholds, keyed like the subtotals. Keys missing here are summed into the
        /// total but never flagged individually.
        /// </summary>
        private Dictionary<string, float> dicKeyValueA = new Dictionary<string, float>(100);
        /// <summary>
        /// Latest per-key subtotals, passed by ref to grid.SubTotal on each Calculate.
        /// </summary>
        private Dictionary<string, float> dicKeyValueB = new Dictionary<string, float>(100);
        /// <summary>
        /// Per-key alarm flags. They are rebuilt on each Calculate, and only keys present in both
        /// dicKeyValueA and dicKeyValueB get an entry.
        /// </summary>
        private Dictionary<string, bool> dicKeyValueC = new Dictionary<string, bool>(100);
        #endregion
        public Alarm(MyGrid grid)
        {
            this.grid = grid;
        }
        /// <summary>
        /// Any value other than CompareEnum.More stores isMore as false, so it reads back as Less.
        /// </summary>
        public CompareEnum Compare
        {
            get
            {
                if (this.isMore)
                {
                    return CompareEnum.More;
                }
                return CompareEnum.Less;
            }
            set
            {
                if (value == CompareEnum.More)
                {
                    this.isMore = true;
                    return;
                }
                this.isMore = false;
                return;
            }
        }
        /// <summary>
        /// Text form of the direction: "&gt;=" when isMore, otherwise "&lt;=". GetIsMore maps the
        /// text back.
        /// </summary>
        public string StringCompare
        {
            get
            {
                if (!this.isMore)
                {
                    return "<=";
                }
                else if (this.isMore)
                {
                    return ">=";
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Only "&gt;=" yields true. A null, "&lt;=" or any other text yields false.
        /// </summary>
        public bool GetIsMore(string text)
        {
            if (text != null)
            {
                switch (text)
                {
                    case ">=":
                        return true;
                    case "<=":
                        return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Fills rowRange for Calculate. Any PosRef/unit combination not listed leaves FirstRow as
        /// the caller passed it, and LastRow is set afterwards in every case.
        /// </summary>
        public void GetRowRange(ref RowRange rowRange)
        {
            switch (alarmRank.enumPosRef)
            {
                case PosRef.Absolute:
                    switch (alarmRank.enumAlarmUnit)
                    {
                        case PosUnitEnum.Day:
                            grid.PosRange(DateUnitEnum.ByDay, alarmRank.Date, ref rowRange, PosWhenNoneEnum.PosNear, PosRangeEnum.In);
                            break;
                        case PosUnitEnum.Row:
                            rowRange.FirstRow = alarmRank.intValue;
                            break;
                    }
                    break;
                case PosRef.Relative:
                    switch (alarmRank.enumAlarmUnit)
                    {
                        case PosUnitEnum.Auto:
                            // Auto treats intValue as a PeriodEnum and starts the window at the
                            // start of that period containing today.
                            grid.PosRange(DateUnitEnum.ByDay, Common.GetPeriodStart(DateTime.Now.Date, (PeriodEnum)alarmRank.intValue), ref rowRange, PosWhenNoneEnum.PosNear, PosRangeEnum.In);
                            break;
                        case PosUnitEnum.Day:
                            // Example: intValue 7 positions from the row for the date seven days
                            // before today. PosNear lets PosRange settle on a nearby row when that
                            // exact date has no row.
                            grid.PosRange(DateUnitEnum.ByDay, DateTime.Now.Date.AddDays(-(double)alarmRank.intValue), ref rowRange, PosWhenNoneEnum.PosNear, PosRangeEnum.In);
                            break;
                        case PosUnitEnum.Row:
                            // Example: LastDataRow 50 and intValue 3 give FirstRow 47, so the
                            // window covers rows 47 to 50.
                            rowRange.FirstRow = grid.LastDataRow - alarmRank.intValue;
                            break;
                    }
                    break;
            }
            rowRange.LastRow = this.grid.LastDataRow;
        }
        /// <summary>
        /// Tells whether the row of an earlier alarm still falls in the current window, measured
        /// against the last data row. Absolute windows never move, so they always count as the same
        /// window.
        /// </summary>
        public bool IsInSameWindow(int row)
        {
            try
            {
                if (alarmRank.enumPosRef == PosRef.Absolute)
                {
                    return true;
                }
                else if (alarmRank.enumPosRef == PosRef.Relative)
                {
                    switch (alarmRank.enumAlarmUnit)
                    {
                        case PosUnitEnum.Auto:
                            {
                                DateTime date = DateTime.Parse(grid.Cell(row, grid.DateNum).Text);
                                // Both dates are reduced to the start of the period chosen by
                                // intValue. Example: for a monthly period, the 3rd and the 28th of
                                // one month share a window.
                                if (Common.GetPeriodStart(date.Date, (PeriodEnum)this.alarmRank.intValue) != Common.GetPeriodStart(DateTime.Parse(grid.Cell(grid.LastDataRow, grid.DateNum).Text).Date, (PeriodEnum)this.alarmRank.intValue))
                                {
                                    return false;
                                }
                                return true;
                            }
                        case PosUnitEnum.Day:
                            {
                                DateTime date = DateTime.Parse(grid.Cell(row, grid.DateNum).Text);
                                // Day windows match only when both rows carry the same calendar
                                // date.
                                if (date.Date != DateTime.Parse(grid.Cell(grid.LastDataRow, grid.DateNum).Text).Date)
                                {
                                    return false;
                                }
                                return true;
                            }
                        case PosUnitEnum.Row:
                            if (row == grid.LastDataRow)
                            {
                                return true;
                            }
                            return false;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                // A date cell that fails to parse, or any other error, counts as the same window.
                // This makes StartAlarm(true) keep its earlier result instead of firing again.
                return true;
            }
        }

        public bool IsMore
        {
            get { return this.isMore; }
            set { this.isMore = value; }
        }
        public ushort NameId
        {
            get { return this.intNameId; }
            set { this.intNameId = value; }
        }
        public ushort ValueId
        {
            get { return this.intValueId; }
            set { this.intValueId = value; }
        }

        public Dictionary<string, float> KeyValueA
        {
            get { return dicKeyValueA; }
            set { dicKeyValueA = value; }
        }

        public Dictionary<string, float> KeyValueB
        {
            get { return dicKeyValueB; }
            set { dicKeyValueB = value; }
        }

        public Dictionary<string, bool> KeyValueC
        {
            get { return dicKeyValueC; }
            set { dicKeyValueC = value; }
        }

        /// <summary>
        /// Recomputes dicKeyValueB, dicKeyValueC, floatCurrentTotal and isTotalAlarmed for the
        /// current window.
        /// </summary>
        private void Calculate()
        {
            RowRange rowRange = new RowRange();
            GetRowRange(ref rowRange);

            // FirstRow 0 means no window was found. The early return leaves every result from the
            // previous run in place.
            if (rowRange.FirstRow == 0)
            {
                return;
            }

            grid.SubTotal(rowRange.FirstRow, rowRange.LastRow, grid.cols.GetColNumById(this.NameId), grid.cols.GetColNumById(this.ValueId), ref dicKeyValueB);
            this.dicKeyValueC.Clear();
            this.floatCurrentTotal = 0;
            foreach (string key in dicKeyValueB.Keys)
            {
                floatCurrentTotal = floatCurrentTotal + dicKeyValueB[key];
                if (dicKeyValueA.ContainsKey(key))
                {
                    // Relational operators bind tighter than ^, so this is (A >= B) ^ isMore. With
                    // isMore set, a flag fires when the subtotal is strictly above the threshold:
                    // A 100, B 120 gives false ^ true = true. Without it, a flag fires when the
                    // subtotal is at or below the threshold.
                    dicKeyValueC.Add(key, dicKeyValueA[key] >= dicKeyValueB[key] ^ this.isMore);
                }
            }
            // Same rule for the sum: with isMore set it fires only when floatCurrentTotal exceeds
            // intTotal.
            this.isTotalAlarmed = intTotal >= floatCurrentTotal ^ isMore;
        }
        /// <summary>
        /// Returns true when this call records a new alarm. ignore false always recomputes. ignore
        /// true recomputes only when nothing is recorded or the recorded row has left the window.
        /// </summary>
        public bool StartAlarm(bool ignore)
        {
            if (ignore)
            {
                if (intAlarmRow == 0)
                {
                    Calculate();
                    if (dicKeyValueC.ContainsValue(true) || isTotalAlarmed)
                    {
                        intAlarmRow = grid.LastDataRow;
                        return true;
                    }
                    else
                    {
                        // Nothing is recorded yet, so intAlarmRow is already 0 and needs no reset.
                        return false;
                    }
                }
                else
                {
                    // While the recorded row is still in the window, the alarm is neither
                    // recomputed nor raised again, and intAlarmRow keeps its value.
                    if (!IsInSameWindow(intAlarmRow))
                    {
                        Calculate();
                        if (dicKeyValueC.ContainsValue(true) || isTotalAlarmed)
                        {
                            intAlarmRow = grid.LastDataRow;
                            return true;
                        }
                        else
                        {
                            // The window moved on and no comparison fires, so the recorded alarm
                            // is cleared.
                            intAlarmRow = 0;
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                Calculate();
                if (dicKeyValueC.ContainsValue(true) || isTotalAlarmed)
                {
                    intAlarmRow = grid.LastDataRow;
                    return true;
                }
                else
                {
                    intAlarmRow = 0;
                    return false;
                }
            }
        }

        /// <summary>
        /// True exactly when intAlarmRow holds a row, i.e. the latest evaluation fired or a
        /// suppressed alarm is still recorded.
        /// </summary>
        public bool Alerted
        {
            get
            {
                if (intAlarmRow == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}

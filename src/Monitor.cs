/*
 * Measures progress against per-key budgets for the current week, month or year chosen by
 * enumDateUnit. StartAlarm finds the rows from the period start and gets per-key subtotals from
 * grid.SubTotal over the name and value columns. It writes progress, remaining and pro-rated
 * ranges, a look-ahead suggestion and a colour state into each configured MonitorItem in dicItems.
 * isAlarmed and isTotalAlarmed summarise the run, and keys found in the grid but not configured go
 * to dicNewItems. DayInPeriod and Period give the elapsed fraction, which MonitorItem also reads
 * through its monitor reference.
 */
using System;
using System.Collections.Generic;

namespace ExcelPlus
{
    internal class Monitor: MyClassBase
    {
        #region 属性集
        private MyGrid grid;
        private string text;
        /// <summary>
        /// Keys seen in the grid without a configured item; emptied at the start of every
        /// StartAlarm.
        /// </summary>
        private Dictionary<string, float> dicNewItems = new Dictionary<string, float>();
        /// <summary>
        /// Configured items keyed by the name-column text, exposed as KeyValueA.
        /// </summary>
        private Dictionary<string, MonitorItem> dicItems = new Dictionary<string, MonitorItem>();
        private bool isAlarmed;
        private int intNameId;
        private int intValueId;
        public DateUnitEnum enumDateUnit;
        /// <summary>
        /// Budget for the sum of all subtotals; isTotalAlarmed is set only when nowTotal is
        /// strictly greater.
        /// </summary>
        public double controlTotal;
        public double nowTotal;
        public bool isTotalAlarmed;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        public override string ToString()
        {
            return text;
        }
        public Monitor(MyGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// 1-based day number inside the current period. Any unit other than year, month or week
        /// counts as day 1 of a one-day period, matching Period.
        /// </summary>
        public int DayInPeriod
        {
            get
            {
                int dayInPeriod;
                if (enumDateUnit == DateUnitEnum.Year)
                {
                    dayInPeriod = DateTime.Now.DayOfYear;
                }
                else if (enumDateUnit == DateUnitEnum.Month)
                {
                    dayInPeriod = DateTime.Now.Day;
                }
                else if (enumDateUnit == DateUnitEnum.Week)
                {
                    dayInPeriod = (int)DateTime.Now.DayOfWeek;
                    // DayOfWeek gives Sunday as 0, so Sunday becomes 7 and weeks run Monday 1 to
                    // Sunday 7.
                    if (dayInPeriod == 0)
                    {
                        dayInPeriod = 7;
                    }
                }
                else
                {
                    dayInPeriod = 1;
                }
                return dayInPeriod;
            }
        }
        public bool IsAlarmed
        {
            get { return isAlarmed; }
            set { isAlarmed = value; }
        }
        public int NameId
        {
            get { return intNameId; }
            set { intNameId = value; }
        }
        public int ValueId
        {
            get { return intValueId; }
            set { intValueId = value; }
        }
        public bool IsTotalAlarmed
        {
            get { return isTotalAlarmed; }
        }

        public Dictionary<string, float> DicNewItems
        {
            get { return dicNewItems; }
            set { dicNewItems = value; }
        }

        public Dictionary<string, MonitorItem> KeyValueA
        {
            get { return dicItems; }
            set { dicItems = value; }
        }

        /// <summary>
        /// Length of the current period in days, using today's year and month; any other unit gives
        /// 1.
        /// </summary>
        public int Period
        {
            get
            {
                switch (enumDateUnit)
                {
                    case DateUnitEnum.Year:
                        if (DateTime.IsLeapYear(DateTime.Now.Year))
                        {
                            return 366;
                        }
                        return 365;
                    case DateUnitEnum.Month:
                        return DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                    case DateUnitEnum.Week:
                        return 7;
                    default:
                        return 1;
                }
            }
        }

        public void StartAlarm()
        {
            // Clears every output first, so an alarm from the previous run does not survive one
            // that no longer fires.
            dicNewItems.Clear();
            nowTotal = 0;
            isAlarmed = false;
            isTotalAlarmed = false;

            RowRange rowRange = new RowRange();

            PeriodEnum periodEnum = PeriodEnum.None;
            if (enumDateUnit == DateUnitEnum.Month)
            {
                periodEnum = PeriodEnum.ThisMonth;
            }
            else if (enumDateUnit == DateUnitEnum.Week)
            {
                periodEnum = PeriodEnum.ThisWeek;
            }
            else if (enumDateUnit == DateUnitEnum.Year)
            {
                periodEnum = PeriodEnum.ThisYear;
            }

            DateTime start;
            DateTime end;
            Common.GetPeriod(periodEnum, out start, out end);

            grid.PosRange(DateUnitEnum.ByDay, start, ref rowRange, PosWhenNoneEnum.PosNear, PosRangeEnum.In);

            Dictionary<string, float> subtotals = new Dictionary<string, float>();
            grid.SubTotal(rowRange.FirstRow, rowRange.LastRow, grid.cols.GetColNumById(intNameId), grid.cols.GetColNumById(intValueId), ref subtotals);

            // Fraction of the period elapsed, counting today. Example: day 15 of a 30-day month
            // gives 0.5.
            double portion = (double)DayInPeriod / Period;
            foreach (string key in subtotals.Keys)
            {
                nowTotal = nowTotal + subtotals[key];
                // New keys are collected only when Ins.isShowNewItem is on; otherwise dicNewItems
                // stays empty.
                if (!dicItems.ContainsKey(key) && Ins.isShowNewItem)
                {
                    dicNewItems.Add(key, subtotals[key]);
                }
            }

            foreach (string key in dicItems.Keys)
            {
                if (subtotals.ContainsKey(key))
                {
                    dicItems[key].ProgressValue = subtotals[key];
                }
                else
                {
                    // A configured key with no rows in the window counts as zero progress rather
                    // than keeping the last run's value.
                    dicItems[key].ProgressValue = 0;
                }
            }

            // MonitorItem is a class, so setting its properties through the indexer does not
            // change the dictionary and does not break the enumeration.
            foreach (string key in dicItems.Keys)
            {
                // Example: settings [600,900] and progress 250 give RestValueRange [350,650].
                // ValueRange reorders the bounds if they cross.
                dicItems[key].RestValueRange = new ValueRange(dicItems[key].SettingsValueRange.min - dicItems[key].ProgressValue, dicItems[key].SettingsValueRange.max - dicItems[key].ProgressValue);
                dicItems[key].SuitableValueRange = new ValueRange(dicItems[key].SettingsValueRange.min * portion, dicItems[key].SettingsValueRange.max * portion);

                double daysMin, daysMax;
                ValueRange futureRangeMin, futureRangeMax;
                // Runs the look-ahead once for the shortest and once for the longest cycle length
                // in HappenPeriod. The projection range spans from the low end of the first to the
                // high end of the second.
                double dueMin = dicItems[key].DayInShortPeriod(dicItems[key].HappenPeriod.min, dicItems[key].Phase, out daysMin, out futureRangeMin);
                double dueMax = dicItems[key].DayInShortPeriod(dicItems[key].HappenPeriod.max, dicItems[key].Phase, out daysMax, out futureRangeMax);
                dicItems[key].SuggestValueRange = new ValueRange(futureRangeMin.min, futureRangeMax.max);
                if ((int)daysMin >= (int)daysMax)
                {
                    // The day counts are truncated before comparing, so equal whole-day counts
                    // print once instead of as a span.
                    dicItems[key].Suggest = "未来" + daysMin.ToString("f0") + "天" + dicItems[key].SuggestValueRange.ToString();
                }
                else
                {
                    dicItems[key].Suggest = "未来" + daysMin.ToString("f0") + "-" + daysMax.ToString("f0") + "天" + dicItems[key].SuggestValueRange.ToString();
                }


                ValueRange suitableValueRange = dicItems[key].SuitableValueRange;
                // States are checked from worst to mildest. Example: settings [600,900] at portion
                // 0.5 give a suitable range [300,450], so progress 950 is Red and 500 is Orange.
                if (dicItems[key].ProgressValue > dicItems[key].SettingsValueRange.max)
                {
                    dicItems[key].ProgressState = LightColorEnum.Red;
                    isAlarmed = true;
                }
                else if (dicItems[key].ProgressValue > suitableValueRange.max)
                {
                    dicItems[key].ProgressState = LightColorEnum.Orange;
                    isAlarmed = true;
                }
                else if (dicItems[key].ProgressValue < suitableValueRange.min)
                {
                    // Below the pro-rated minimum is Yellow only when both look-ahead calls return
                    // 1; otherwise the item stays Green and raises no alarm.
                    if (dueMin == 1 && dueMax == 1)
                    {
                        dicItems[key].ProgressState = LightColorEnum.Yellow;
                        isAlarmed = true;
                    }
                    else
                    {
                        dicItems[key].ProgressState = LightColorEnum.Green;
                    }
                }
                else
                {
                    dicItems[key].ProgressState = LightColorEnum.Green;
                }
            }

            if (nowTotal > controlTotal)
            {
                isTotalAlarmed = true;
            }
        }
    }
}

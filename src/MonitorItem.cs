/*
 * Holds one budget line of a Monitor and its computed results, plus the ValueRange pair type used
 * for all of its ranges. Monitor.StartAlarm fills in ProgressValue, ProgressState,
 * SuitableValueRange, RestValueRange, SuggestValueRange and Suggest. DayInShortPeriod projects the
 * budget to the end of the current short cycle, using the owning monitor's DayInPeriod and Period.
 */
namespace ExcelPlus
{
    internal class MonitorItem
    {
        #region 属性集

        /// <summary>
        /// Set only by the constructor; DayInShortPeriod reads the current day and period length
        /// through it.
        /// </summary>
        private Monitor monitor;
        public string text;
        private ValueRange settingsValueRange;
        private string suggest;
        private ValueRange futureDays;
        private ValueRange happenPeriod;
        private double phase;
        private double progressValue;
        private LightColorEnum progressState;
        private ValueRange suitableValueRange;
        private ValueRange suggestValueRange;
        private ValueRange restValueRange;

        public string Suggest
        {
            get { return suggest; }
            set { suggest = value; }
        }

        public ValueRange SettingsValueRange
        {
            get { return settingsValueRange; }
            set { settingsValueRange = value; }
        }

        public ValueRange FutureDays
        {
            get { return futureDays; }
            set { futureDays = value; }
        }

        public ValueRange HappenPeriod
        {
            get { return happenPeriod; }
            set { happenPeriod = value; }
        }

        public double Phase
        {
            get { return phase; }
            set { phase = value; }
        }


        public double ProgressValue
        {
            get { return progressValue; }
            set { progressValue = value; }
        }

        public LightColorEnum ProgressState
        {
            get
            { return progressState; } set { progressState = value; }
        }
        /// <summary>
        /// Display text for the state: Orange and Red give the two overspend labels, Yellow the
        /// underspend label, and anything else the normal label.
        /// </summary>
        public string GetProgressState
        {
            get
            {
                switch (progressState)
                {
                    case LightColorEnum.Orange:
                        return "透支";
                    case LightColorEnum.Red:
                        return "超支";
                    case LightColorEnum.Yellow:
                        return "支出不足";
                    default:
                        return "正常";
                }
            }
        }

        internal ValueRange SuitableValueRange
        {
            get { return suitableValueRange; }
            set { suitableValueRange = value; }
        }

        public ValueRange SuggestValueRange
        {
            get { return suggestValueRange; }
            set { suggestValueRange = value; }
        }

        public ValueRange RestValueRange
        {
            get { return restValueRange; }
            set { restValueRange = value; }
        }




        #endregion

        /// <summary>
        /// t is the cycle length and p the phase day. x returns the days left in the current cycle,
        /// counting today. v returns the budget share up to that day minus progress, both
        /// truncated. Example: day 10 of a 30-day period, t 7, p 2, settings [600,900], progress
        /// 250 gives n 1, x 7, look-ahead day 16, share 16/30, v [320-250, 480-250] = [70,230], and
        /// a return of 1.
        /// </summary>
        public int DayInShortPeriod(double t, double p, out double x, out ValueRange v)
        {
            double n = monitor.DayInPeriod - p;
            bool beforePhase = false;
            if (n < 0)
            {
                n += t;
                beforePhase = true;
            }
            // The remainder keeps the sign of n, so a value still negative after one shift stays
            // negative here and is lifted by the next step.
            n = n % t;
            if (n < 1)
            {
                n += t;
            }
            // After the adjustment n lies in 1 to t, so x ranges from t down to 1.
            x = t - n + 1;
            double today = monitor.DayInPeriod, lookAheadDay = today + x - 1;
            // Capping at Period keeps the projected share at or below the full budget.
            if (lookAheadDay > monitor.Period)
            {
                lookAheadDay = monitor.Period;
            }
            double share = lookAheadDay / monitor.Period;
            v = new ValueRange((int)(settingsValueRange.min * share), (int)(settingsValueRange.max * share));

            v = new ValueRange(v.min - (int)progressValue, v.max - (int)progressValue);

            // Returns 1 once today is at or past the phase day, or when more than half the cycle
            // has gone by; early in a cycle before the phase day it returns 0.
            if (2 * n > t || !beforePhase)
            {
                return 1;
            }
            return 0;
        }

        public MonitorItem(Monitor monitor)
        {
            this.monitor = monitor;
        }
    }

    internal struct ValueRange
    {
        public double min;
        public double max;
        /// <summary>
        /// Bounds given in either order are swapped, so min is never greater than max.
        /// </summary>
        public ValueRange(double min, double max)
        {
            if (min > max)
            {
                this.min = max;
                this.max = min;
                return;
            }
            else
            {
                this.min = min;
                this.max = max;
                return;
            }
        }
        /// <summary>
        /// Rounds to whole numbers. Equal bounds print as one number, e.g. 5; otherwise as
        /// [70,230].
        /// </summary>
        public override string ToString()
        {
            if (min == max)
            {
                return min.ToString("f0");
            }
            return "[" + min.ToString("f0") + "," + max.ToString("f0") + "]";
        }
    }
}

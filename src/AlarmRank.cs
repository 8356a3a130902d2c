using System;

namespace ExcelPlus
{
    /// <summary>
    /// 预算的起始范围：参照（绝对/相对）、单位（自动/天/行）及其值。
    /// 值类型：未赋值的字段即可直接设置，Alarms.Exist 按值比较。
    /// </summary>
    [Serializable]
    public struct AlarmRank
    {
        public PosRef enumPosRef;
        public PosUnitEnum enumAlarmUnit;
        /// <summary>
        /// 自动：PeriodEnum 值；天：天数或 OADate 日序号；行：行数或行号
        /// </summary>
        public int intValue;

        /// <summary>
        /// 绝对日期（intValue 为 OADate 日序号）
        /// </summary>
        public DateTime Date
        {
            get { return DateTime.FromOADate(intValue); }
        }
    }
}

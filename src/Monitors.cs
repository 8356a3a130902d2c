/*
 * Keeps a collection of Monitor objects and runs them together. Exist treats two monitors as the
 * same when name id, value id and date unit match, and GetById looks one up by Id. SafeAlarm and
 * UnsafeAlarm split the Ids on whether either IsAlarmed or isTotalAlarmed is set. StartAlarm
 * recomputes every monitor and, when Ins.isAlarmSound is on, plays the sound for each one that
 * ends up alarmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// Monitor集合类型
    /// 高级集合类型。
    /// </summary> 

    internal class Monitors : MyCollectionBase
    {
        public virtual bool Exist(Monitor monitor)
        {
            foreach (Monitor m in this)
            {
                // Only these three fields count; text and configured items are ignored, so
                // monitors with different item budgets still match.
                if (m.NameId == monitor.NameId && m.ValueId == monitor.ValueId && m.enumDateUnit == monitor.enumDateUnit)
                {
                    return true;
                }
            }
            return false;
        }
        public virtual bool Exist(int nameId, int valueId, DateUnitEnum dateUnit)
        {
            foreach (Monitor m in this)
            {
                if (m.NameId == nameId && m.ValueId == valueId && m.enumDateUnit == dateUnit)
                {
                    return true;
                }
            }
            return false;
        }
        public Monitor GetById(int id)
        {
            foreach (Monitor element in this)
            {
                // Returns the first member with that Id, or null.
                if (id == element.Id)
                {
                    return element;
                }
            }
            return null;
        }
        public List<int> SafeAlarm
        {
            get
            {
                List<int> listSafeAlarmId = new List<int>(this.Count);
                foreach (Monitor element in this)
                {
                    // Reads the flags left by each monitor's last StartAlarm. UnsafeAlarm returns
                    // the complement, so each monitor appears in exactly one list.
                    if (!element.IsAlarmed && !element.isTotalAlarmed)
                    {
                        listSafeAlarmId.Add(element.Id);
                    }
                }
                return listSafeAlarmId;
            }
        }
        public List<int> UnsafeAlarm
        {
            get
            {
                List<int> listUnsafeAlarmId = new List<int>(this.Count);
                foreach (Monitor element in this)
                {
                    if (element.IsAlarmed || element.isTotalAlarmed)
                    {
                        listUnsafeAlarmId.Add(element.Id);
                    }
                }
                return listUnsafeAlarmId;
            }
        }
        public void StartAlarm()
        {
            foreach (Monitor element in this)
            {
                element.StartAlarm();
                // The sound call is made once for each alarmed monitor. No label message is
                // written here, unlike Alarms.StartAlarm.
                if (element.IsAlarmed || element.isTotalAlarmed)
                {
                    if (Ins.isAlarmSound)
                    {
                        Ins.PlaySound(Application.StartupPath + "\\bird.wav", IntPtr.Zero, 0);
                    }
                }
            }
        }
    }
}

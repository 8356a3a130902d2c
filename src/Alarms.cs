/*
 * Keeps a collection of Alarm objects and runs them together. Exist detects a duplicate by name
 * id, value id, comparison direction and alarmRank. GetById, SafeAlarm and UnsafeAlarm look
 * members up by Id, splitting them on whether AlarmedRow is 0. StartAlarm evaluates every alarm
 * with ignore set. It reports each one that fires on the main form's status label and, when
 * Ins.isAlarmSound is on, with a sound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// Alarm集合类型
    /// 高级集合类型。
    /// </summary> 

    internal class Alarms : MyCollectionBase
    {
        public virtual bool Exist(Alarm alarm)
        {
            foreach (Alarm a in this)
            {
                // All four settings must match; alarmRank's own Equals decides whether two ranks
                // count as equal.
                if (a.NameId == alarm.NameId && a.ValueId == alarm.ValueId && a.IsMore == alarm.IsMore && a.alarmRank.Equals(alarm.alarmRank))
                {
                    return true;
                }
            }
            return false;
        }
        public virtual bool Exist(int nameId, int valueId, CompareEnum compare, AlarmRank alarmRank)
        {
            foreach (Alarm a in this)
            {
                // The int ids are compared with the ushort NameId and ValueId, so ids outside 0 to
                // 65535 never match.
                if (a.NameId == nameId && a.ValueId == valueId && a.Compare == compare && a.alarmRank.Equals(alarmRank))
                {
                    return true;
                }
            }
            return false;
        }
        public Alarm GetById(int id)
        {
            foreach (Alarm element in this)
            {
                // Returns the first member with that Id, or null when none has it.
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
                foreach (Alarm element in this)
                {
                    // Lists alarms not currently fired. UnsafeAlarm returns the complement, so
                    // every member lands in exactly one of the two lists.
                    if (element.AlarmedRow == 0)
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
                foreach (Alarm element in this)
                {
                    if (element.AlarmedRow != 0)
                    {
                        listUnsafeAlarmId.Add(element.Id);
                    }
                }
                return listUnsafeAlarmId;
            }
        }
        public void StartAlarm()
        {
            foreach (Alarm element in this)
            {
                // ignore is true, so an alarm already recorded in its current window is not raised
                // again here.
                if (element.StartAlarm(true))
                {
                    // The label is overwritten for each alarm that fires, so after the loop it
                    // shows the last one. Both column texts come from that alarm's own grid.
                    frmMain.label_Common.Text = element.grid.cols.GetElementById(element.NameId).Text + '-' + element.grid.cols.GetElementById(element.ValueId).Text + " 达到设定值";
                    if (Ins.isAlarmSound)
                    {
                        Ins.PlaySound(Application.StartupPath + "\\bird.wav", IntPtr.Zero, 0);
                    }
                }
            }
        }
    }
}

using System;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// 预算管理窗口所用的下拉框（frmAlarm 的 comboBoxNameId、cmb_alarm）
    /// </summary>
    public class MyComboBox : ComboBox
    {
    }
}

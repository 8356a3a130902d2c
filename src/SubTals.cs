using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// 一张表保存的分类汇总条件
    /// </summary>
    internal class SubTals : List<SubTalCondition>
    {
    }
}

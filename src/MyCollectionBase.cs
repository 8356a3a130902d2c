/*
 * Keeps MyClassBase elements in an untyped inner list and manages them by Id: CreateId gives the
 * next number, and RemoveById deletes by it.
 */
using System.Collections;

namespace ExcelPlus
{
    /// <summary>
    /// Alarms、Monitors的基类：按id管理MyClassBase元素的集合
    /// </summary>
    internal class MyCollectionBase : CollectionBase
    {
        public int Add(MyClassBase element)
        {
            return this.InnerList.Add(element);
        }

        /// <summary>
        /// 新元素的id：最大id加1，从1开始（0表示尚未保存的新元素）
        /// </summary>
        public int CreateId
        {
            get
            {
                // Starting at 0 makes an empty collection give 1; ids 2 and 5 give 6, so gaps
                // below the maximum are not reused.
                int max = 0;
                foreach (MyClassBase element in this.InnerList)
                {
                    if (element.Id > max)
                    {
                        max = element.Id;
                    }
                }
                return max + 1;
            }
        }

        /// <summary>
        /// 移除指定id的元素，找到并移除时返回true
        /// </summary>
        public bool RemoveById(int id)
        {
            // Only the first element with this id is removed; any duplicates stay.
            for (int i = 0; i < this.InnerList.Count; i++)
            {
                if (((MyClassBase)this.InnerList[i]).Id == id)
                {
                    this.InnerList.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }
    }
}

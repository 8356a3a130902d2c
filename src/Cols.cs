/*
 * Holds a table's header columns and finds them by id, column number or tree binding. Each lookup
 * is a linear scan that returns the first match, or null (-1 for GetColNumById). The list is also
 * its own comparer by Num, so a caller sorts it with cols.Sort(cols). GetCreateId supplies new
 * ids, Clone copies each column object, and MinNum and MaxNum give the column-number range, both 0
 * for an empty list.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// 一张表的所有表头列；自身也是按列号排序的比较器（cols.Sort(cols)）
    /// </summary>
    internal class Cols : List<Col>, IComparer<Col>
    {
        /// <summary>
        /// Columns with equal Num compare as equal, and List.Sort does not keep their relative
        /// order.
        /// </summary>
        public int Compare(Col x, Col y)
        {
            return x.Num.CompareTo(y.Num);
        }

        /// <summary>
        /// 深复制：每一列都是新的Col对象
        /// </summary>
        public Cols Clone()
        {
            Cols cols = new Cols();
            foreach (Col col in this)
            {
                cols.Add(col.Clone());
            }
            return cols;
        }

        /// <summary>
        /// 按id移除列
        /// </summary>
        public void Remove(int id)
        {
            Col col = GetElementById(id);
            if (col != null)
            {
                // base.Remove drops the first element equal to col; Col does not override Equals,
                // so that element is this very object.
                base.Remove(col);
            }
        }

        /// <summary>
        /// 新列的id：最大id加1，从1开始
        /// </summary>
        public int GetCreateId()
        {
            // Ids need not be contiguous: ids 1, 4 and 2 give 5, and an empty list gives 1.
            // Removing the highest-id column lets its id be handed out again.
            int max = 0;
            foreach (Col col in this)
            {
                if (col.Id > max)
                {
                    max = col.Id;
                }
            }
            return max + 1;
        }

        /// <summary>
        /// 按列号查找列，没有返回null
        /// </summary>
        public Col GetColByNum(int num)
        {
            foreach (Col col in this)
            {
                if (col.Num == num)
                {
                    return col;
                }
            }
            return null;
        }

        /// <summary>
        /// 绑定到某棵树某一层的列，没有返回null
        /// </summary>
        public Col GetColByTree(int treeId, int level)
        {
            foreach (Col col in this)
            {
                if (col.TreeId == treeId && col.TreeLevel == level)
                {
                    return col;
                }
            }
            return null;
        }

        /// <summary>
        /// 由列id得到列号，没有返回-1
        /// </summary>
        public int GetColNumById(int id)
        {
            Col col = GetElementById(id);
            if (col == null)
            {
                return -1;
            }
            return col.Num;
        }

        /// <summary>
        /// 按列id查找列，没有返回null
        /// </summary>
        public Col GetElementById(int id)
        {
            foreach (Col col in this)
            {
                if (col.Id == id)
                {
                    return col;
                }
            }
            return null;
        }

        /// <summary>
        /// 最小列号，没有列时为0
        /// </summary>
        public int MinNum
        {
            get
            {
                // 0 stands for no value yet, so the first column's number is always taken; numbers
                // 3, 1, 2 give 3, then 1, which stays.
                int min = 0;
                foreach (Col col in this)
                {
                    if (min == 0 || col.Num < min)
                    {
                        min = col.Num;
                    }
                }
                return min;
            }
        }

        /// <summary>
        /// 最大列号，没有列时为0
        /// </summary>
        public int MaxNum
        {
            get
            {
                // Starting at 0 also makes an empty list give 0.
                int max = 0;
                foreach (Col col in this)
                {
                    if (col.Num > max)
                    {
                        max = col.Num;
                    }
                }
                return max;
            }
        }

        /// <summary>
        /// 是否有数值类型的列
        /// </summary>
        public bool ContainsNumeric
        {
            get
            {
                foreach (Col col in this)
                {
                    if (col.IsNumeric)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}

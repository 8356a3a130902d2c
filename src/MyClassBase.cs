/*
 * Holds one integer Id, which MyCollectionBase reads to number new elements and remove them.
 */
using System;

namespace ExcelPlus
{
    /// <summary>
    /// Alarm、Monitor的基类：带id的元素
    /// </summary>
    [Serializable]
    internal class MyClassBase : IId
    {
        private int id;

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
    }
}

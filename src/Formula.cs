/*
 * Holds formula records and a small list type for managing them. A Formula pairs a type and a
 * ushort id with its text. Formulas looks records up by id or by exact text, hands out the next
 * free id, and prunes records whose ids are not in a given keep list. Id 0 stands for no formula,
 * which matches the default(Formula) returned on a failed lookup.
 */
using System;
using System.Collections.Generic;

namespace ExcelPlus
{
    internal struct Formula
    {
        private FormulaTypeEnum type;
        private ushort id;
        private string text;

        #region 属性集
        public FormulaTypeEnum Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public ushort Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        #endregion

        public Formula(FormulaTypeEnum type, ushort id, string text)
        {
            this.type = type;
            this.id = id;
            this.text = text;
        }

        /// <summary>
        /// True exactly when Text contains no double-quote character. On default(Formula), whose
        /// Text is null, this throws.
        /// </summary>
        public bool IsConst
        {
            get
            {
                if (text.Contains(@"""") == false)
                {
                    return true;
                }
                return false;
            }
        }
    }

    internal class Formulas : List<Formula>
    {
        public Formulas()
        {
            // Only an initial size; the list still grows past three entries.
            this.Capacity = 3;
        }
        /// <summary>
        /// 通过id来查找对象
        /// </summary>
        /// <param name="id">列/行id</param>
        /// <returns>所要查找的对象</returns>
        protected internal Formula GetElementById(ushort id)
        {
            foreach (Formula element in this)
            {
                if (element.Id == id)
                {
                    return element;
                }
            }
            // A miss yields Id 0 and a null Text, so callers can test Id == 0.
            return default(Formula);
        }

        /// <summary>
        /// 判断序列中是否存在某一元素
        /// </summary>
        /// <param name="formula">公式</param>
        /// <returns>是否存在</returns>
        protected internal int ExistsElement(string formula)
        {
            // Uses ordinal string equality and returns the first matching id. The int return type
            // lets -1 mean not found, outside the ushort id range.
            foreach (Formula element in this)
            {
                if (element.Text == formula)
                {
                    return element.Id;
                }
            }
            return -1;
        }

        /// <summary>
        /// 新公式的id：最大id加1，从1开始（0表示没有公式）
        /// </summary>
        protected internal int GetCreateId()
        {
            // An empty list yields 1. Because ids are ushort, a list already holding id 65535 gets
            // 65536 back, which lies outside that range.
            int max = 0;
            foreach (Formula element in this)
            {
                if (element.Id > max)
                {
                    max = element.Id;
                }
            }
            return max + 1;
        }

        /// <summary>
        /// 移除id不在keepIds中的所有公式
        /// </summary>
        /// <param name="keepIds">应该保留的公式id</param>
        protected internal void RemoveElement(ushort[] keepIds)
        {
            // Array.IndexOf scans keepIds once per formula. An empty keepIds removes every
            // formula.
            this.RemoveAll(element => Array.IndexOf(keepIds, element.Id) < 0);
        }

    }
}

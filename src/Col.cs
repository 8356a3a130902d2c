/*
 * Describes one header column: the id formulas use to refer to it, its 1-based position, header
 * text, type, and the tree, formula and voice bindings stored with it. Num can be set from a
 * number or from column letters through Common.TestColNum. Clone copies every property value, and
 * Cols.Clone uses it to copy a whole column list.
 */
namespace ExcelPlus
{
    /// <summary>
    /// 表头列的定义。字段类型与.xss文件中的列记录逐字节对应，不要改动。
    /// </summary>
    internal class Col
    {
        #region 属性集
        /// <summary>
        /// 列id，公式以它引用列
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 列号（从1开始），插入或删除列时变化
        /// </summary>
        public int Num { get; set; }
        /// <summary>
        /// 表头名称
        /// </summary>
        public string Text { get; set; }
        public DataTypeEnum DataType { get; set; }
        public DefinedHeaderEnum enumHeader { get; set; }
        public byte DecimalDigits { get; set; }
        public ExSignEnum enumExSign { get; set; }
        /// <summary>
        /// 绑定的树id，0表示没有
        /// </summary>
        public byte TreeId { get; set; }
        /// <summary>
        /// 树的层次，从0开始
        /// </summary>
        public byte TreeLevel { get; set; }
        /// <summary>
        /// 公式id，0表示没有
        /// </summary>
        public ushort FormulaId { get; set; }
        /// <summary>
        /// 语音词典：小于0没有，0文档词典，大于0语音库id
        /// </summary>
        public sbyte VoiceId { get; set; }
        #endregion

        public bool IsNumeric
        {
            get { return DataType == DataTypeEnum.数值; }
        }

        /// <summary>
        /// 由数字或列字母（如"AB"）设置列号；无法识别时列号不变
        /// </summary>
        public void SetNum(string text)
        {
            int num;
            // TestColNum can leave 0 or a negative number in num when it fails, so Num is assigned
            // only on success; for example, "AB" gives 28.
            if (Common.TestColNum(text, out num))
            {
                Num = num;
            }
        }

        internal Col Clone()
        {
            return (Col)this.MemberwiseClone();
        }
    }
}

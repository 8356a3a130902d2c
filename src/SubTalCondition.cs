namespace ExcelPlus
{
    public class SubTalCondition
    {
        private int c1; //the chosen interval's low limit
        private int c2; //the chosen interval's upper limit
        private int c3; //the average interval length
        private int c4; //the total interval number
        private bool isAscending; //means the date was in ascending order
        /// <summary>
        /// The list in this comment does not necessarily match the members SubTalRangeEnum actually
        /// declares.
        /// </summary>
        private SubTalRangeEnum enumSubTalRange; //0:years 1:months 2:weeks 3:days 4:minites
        private int int1, int2; //saving the first date and the last date
        private string text; //the content of this condition's textBox

        public int C4
        {
            get { return c4; }
            set { c4 = value; }
        }

        public int C3
        {
            get { return c3; }
            set { c3 = value; }
        }

        public int C2
        {
            get { return c2; }
            set { c2 = value; }
        }
        
        public int C1
        {
            get { return c1; }
            set { c1 = value; }
        }
        
        public bool IsAscending
        {
            get { return isAscending; }
            set { isAscending = value; }
        }
        
        public SubTalRangeEnum EnumSubTalRange
        {
            get { return enumSubTalRange; }
            set { enumSubTalRange = value; }
        }
        
        public int Int2
        {
            get { return int2; }
            set { int2 = value; }
        }
        
        public int Int1
        {
            get { return int1; }
            set { int1 = value; }
        }
        
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Returns Text so the object can be shown directly as a list item, which shows null when
        /// Text has not been set.
        /// </summary>
        public override string ToString()
        {
            return text;
        }

        public SubTalCondition()
        {
        }

    }
}

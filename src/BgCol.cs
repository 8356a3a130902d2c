/*
 * Holds a column number, a text value and a list of row numbers as read-write properties; the row
 * list starts empty, not null.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    public class BgCol
    {
        private int col;
        public int Col
        {
            get { return col; }
            set { col = value; }
        }

        private string text;
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private List<int> rows = new List<int>();
        public List<int> Rows
        {
            get { return rows; }
            set { rows = value; }
        }
    }
}

/*
 * Plain data holders with no behaviour of their own. Cell pairs a grid Point with two strings, and
 * Operate groups two Range fields, two pairs of string arrays, two strings, an OpName, a Cell list
 * and an int array. OldRange and NewRange are property wrappers over private fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FlexCell;

namespace ExcelPlus
{
    /// <summary>
    /// Value type: copies taken from the Cells list are independent, so changing one does not
    /// update the list entry.
    /// </summary>
    internal struct Cell
    {
        internal  Point point;
        internal  string strOld;
        internal  string strNew;

        internal  Cell(Point point, string strOld, string strNew)
        {
            this.point = point;
            this.strOld = strOld;
            this.strNew = strNew;
        }
    }

    /// <summary>
    /// Every field starts at its default: null arrays and list, and zeroed ranges until a caller
    /// fills them.
    /// </summary>
    internal class Operate
    {
        protected internal  Range range1;
        protected internal  Range range2;
        protected internal  string[,] arrOld2;
        protected internal  string[,] arrNew2;
        private Range oldRange;
        private Range newRange;
        protected internal  string strOld;
        protected internal  string strNew;
        protected internal  string[,] arrOld;
        protected internal  string[,] arrNew;
        protected internal OpName Name;
        protected internal  List<Cell> Cells;
        protected internal  int[] indexer;

        protected internal Range OldRange
        {
            get { return oldRange; }
            set { oldRange = value; }
        }

        public Range NewRange
        {
            get { return newRange; }
            set { newRange = value; }
        }
    }
}

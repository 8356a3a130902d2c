/*
 * Records the state of a drag of a cell range: the pointer position x, y against the rectangle x1,
 * y1 to x2, y2, plus counters and the drag mode. The position tests tell whether the pointer is
 * inside or beyond an edge. The four sleep-time properties turn the distance past an edge into a
 * clamped delay. It is a struct, so each assignment copies it and changes made through a copy are
 * not seen elsewhere.
 */
namespace ExcelPlus
{
    internal struct RangeDragInfo
    {
        private bool isReleased;
        private bool isGridUsed;
        private bool isGraphicsUsed;
        private int x;
        private int y;
        private int x1;
        private int x2;
        private int y1;
        private int y2;
        private int countRowThread;
        private int countColThread;
        private MouseEnum enumRangeDragState;

        #region 属性集
        public bool IsReleased
        {
            get { return this.isReleased; }
            set { this.isReleased = value; }
        }
        public bool IsInSide
        {
            get
            {
                // Strict comparisons: a pointer exactly on an edge, such as x == x1, is neither
                // inside nor counted as past that edge.
                if (x < x2 && x > x1 && y < y2 && y > y1)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsGridUsed
        {
            get { return this.isGridUsed; }
            set { this.isGridUsed = value; }
        }
        public bool IsGraphicsUsed
        {
            get { return this.isGraphicsUsed; }
            set { this.isGraphicsUsed = value; }
        }
        public int RangeRows;
        public int RangeCols;
        public Position OldFirstCell;
        public Position OldLastCell;
        public  int RowInRange;
        public int ColInRange;
        // Pixels that take the pointer two pixels inside the grab cell, for the whole drag.
        public int ShiftX, ShiftY;
        public int TotalRows;
        public int TotalCols;
        public bool IsAddRow
        {
            // True only when the pointer is strictly below the bottom edge; the other three tests
            // work the same way for their edges.
            get { return y > y2; }
        }
        public bool IsDeleteRow
        {
            get
            {
                return y < y1;
            }
        }
        public bool IsAddCol
        {
            get { return x > x2; }
        }

        public bool IsDeleteCol
        {
            get { return x < x1; }
        }

        public int UpSleepTime
        {
            get
            {
                // Delay shrinks by 12 for each pixel past the edge and is clamped to 30 to 300.
                // Example: 5 pixels above y1 gives 212 - 60 = 152, and 16 pixels gives 20, raised
                // to 30. Inside the edge the distance is negative, so the value rises and caps at
                // 300.
                int tmp = 212 - (y1 - y) * 12;
                if (tmp < 30)
                {
                    return 30;
                }
                else if (tmp > 300)
                {
                    return 300;
                }
                else
                {
                    return tmp;
                }
            }
        }
        public int DownSleepTime
        {
            get
            {
                // Same formula measured below y2; the left and right versions measure past x1 and
                // x2.
                int tmp = 212 - (y - y2) * 12;
                if (tmp < 30)
                {
                    return 30;
                }
                else if (tmp > 300)
                {
                    return 300;
                }
                else
                {
                    return tmp;
                }
            }
        }
        public int LeftSleepTime
        {
            get
            {
                int tmp = 212 - (x1 - x) * 12;
                if (tmp < 30)
                {
                    return 30;
                }
                else if (tmp > 300)
                {
                    return 300;
                }
                else
                {
                    return tmp;
                }
            }
        }

        public int RightSleepTime
        {
            get
            {
                int tmp = 212 - (x - x2) * 12;
                if (tmp < 30)
                {
                    return 30;
                }
                else if (tmp > 300)
                {
                    return 300;
                }
                else
                {
                    return tmp;
                }
            }
        }
        DragMethodEnum enumDragMethod;

        public int X
        {
            get { return this.x; }
            set { this.x = value; }
        }
        public int Y
        {
            get { return this.y; }
            set { this.y = value; }
        }
        public int X1
        {
            get { return this.x1; }
            set { this.x1 = value; }
        }
        public int X2
        {
            get { return this.x2; }
            set { this.x2 = value; }
        }
        public int Y1
        {
            get { return this.y1; }
            set { this.y1 = value; }
        }
        public int Y2
        {
            get { return this.y2; }
            set { this.y2 = value; }
        }

        public int CountRowThread
        {
            get { return this.countRowThread; }
            set { this.countRowThread = value; }
        }
        public int CountColThread
        {
            get { return this.countColThread; }
            set { this.countColThread = value; }
        }
        public MouseEnum RangeDragState
        {
            get { return this.enumRangeDragState; }
            set { this.enumRangeDragState = value; }
        }
        public DragMethodEnum DragMethod
        {
            get { return this.enumDragMethod; }
            set { this.enumDragMethod = value; }
        }
        #endregion
    }
}

/*
 * Gives the spreadsheet grid its own mouse behaviour and sets up its layout and style after a
 * sheet is loaded. WndProc reads the raw mouse messages: hovering over the selection's border
 * shows a hand cursor, a left press there arms a range drag, and the first move after that hands
 * the mouse to Hook. Hook_MouseIntercepted then draws the target frame through DrawDragTarget,
 * scrolls with dragTimer and finally calls EndRangeDrag to move the text and push an undo record.
 * A middle press either selects the row under the pointer or starts a hand pan, in which the hook
 * sets direction and distance, MouseHandProcess scrolls on a pool thread and EndMouseHand stops
 * it. The fields rangeDrag, mouseHandInfo, g, pen, region and Ins.IsHookControl carry this state
 * between messages and callbacks, and AfterLoadData runs SetBasicStyle, which sizes the columns
 * from Ins.tempGridInfo and wires up the grid's event handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using FlexCell;

using System.Linq;

namespace ExcelPlus
{
    partial class MyGrid : Grid
    {
        #region 消息响应
        /// <summary>
        /// Returning without calling base.WndProc hides a message from the grid itself; that is how
        /// a press on the selection border avoids changing the selection and how the hook keeps the
        /// mouse during a drag or pan. rangeDrag.RangeDragState moves from None to Mouse_On when
        /// the pointer sits on the border band, to Mouse_Down on the left press, to Mouse_Move on
        /// the first move after it, and back to None in EndRangeDrag or when the pointer leaves the
        /// band.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Clearing Mouse_On also means a left press right after scrolling is handled as an
                // ordinary click instead of arming a drag from a border position the scroll has
                // moved; the wheel message itself still reaches the grid.
                case 522:
                    //滚轮动作滚动到一定程度时鼠标会突然变成范围选取状态，一个简单的办法是屏蔽此消息
                    if (rangeDrag.RangeDragState == MouseEnum.Mouse_On)
                    {
                        rangeDrag.RangeDragState = MouseEnum.None;
                        this.Cursor = null;
                    }
                    base.WndProc(ref m);
                    break;
                case 514:       //左键弹起，
                    // While the hook owns the mouse, the release is handled by
                    // Hook_MouseIntercepted, so the grid must not see it.
                    if (Ins.IsHookControl) return;
                    // Mouse_Down here means the border was pressed but the pointer never moved;
                    // the press was swallowed in the left-down case, so the release is swallowed
                    // too and the drag is simply cancelled.
                    if (rangeDrag.RangeDragState == MouseEnum.Mouse_Down)//鼠标在拖拽状态中时，退出拖拽
                    {
                        rangeDrag.RangeDragState = MouseEnum.None;
                        return;
                    }
                    base.WndProc(ref m);
                    break;
                case 512:       //移动鼠标消息
                    // While the input box is visible, moves are dropped entirely: no border
                    // detection runs and the grid does not get them either.
                    if (box.Visual) break;
                    // With a context menu open no drag may start, so the state and cursor are
                    // reset and the move passes through; ContextMenuStrip_Closed clears the flag.
                    if (isContextMenuOpened)
                    {
                        rangeDrag.RangeDragState = MouseEnum.None;
                        this.Cursor = null;
                        base.WndProc(ref m);
                        return;
                    }
                    // During a drag or pan every move goes to Hook_MouseIntercepted instead.
                    if (Ins.IsHookControl) return;

                    // Hover detection runs only when no press is pending; Mouse_Down and
                    // Mouse_Move go to the else branch below.
                    if (rangeDrag.RangeDragState == MouseEnum.None || rangeDrag.RangeDragState == MouseEnum.Mouse_On || rangeDrag.RangeDragState == MouseEnum.Mouse_Up)
                    {
                        // A pointer over the header row or the row-number column never starts a
                        // drag.
                        if (this.MouseRow == 0 || this.MouseCol == 0)
                        {
                            rangeDrag.RangeDragState = MouseEnum.None;
                            base.WndProc(ref m);
                            break;
                        }

                        // The low word of LParam is X and the high word Y; casting each through
                        // short keeps coordinates left of or above the control negative instead of
                        // turning them into large positive values.
                        mousePoint = new Point((short)(int)m.LParam, (short)((int)m.LParam >> 16));
                        // Half-width in pixels of the band around the selection's outline that
                        // counts as its border.
                        int widthMargin = 2;
                        bool isOnEdge = false;
                        // c1, c2, rect1, rect2, p1 and p2 are fields; each check below may
                        // overwrite them, and the cursor choice at the end uses whichever p1 and
                        // p2 were set last.
                        c1 = new Position(this.Selection.FirstRow, this.Selection.FirstCol);
                        c2 = new Position(this.Selection.LastRow, this.Selection.LastCol);
                        rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                        rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                        // Main test, skipped when either corner cell's bounds report an X of 0;
                        // the clipped checks below then decide. The pointer is on the border when
                        // it lies inside the outline grown by widthMargin but not inside the
                        // outline shrunk by it. Example: a top-left cell at X 100 gives p1.X 99,
                        // so the outer limit is 97 and the inner one 101, and pointer X from 98 to
                        // 101 falls in the band on the left side.
                        if (rect1.X != 0 && rect2.X != 0)
                        {
                            // p1 is the pixel just above and left of the first cell, on its grid
                            // line, and p2 the last pixel of the last cell, so the outline follows
                            // the drawn grid lines.
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            int x1 = (int)(p1.X - widthMargin), y1 = (int)(p1.Y - widthMargin);
                            int x2 = (int)(p2.X + widthMargin), y2 = (int)(p2.Y + widthMargin);
                            int x = mousePoint.X, y = mousePoint.Y;
                            if ((x > x1 && x < x2) && (y > y1 && y < y2))
                            {
                                x1 = (int)(p1.X + widthMargin); y1 = (int)(p1.Y + widthMargin);
                                x2 = (int)(p2.X - widthMargin); y2 = (int)(p2.Y - widthMargin);
                                if (x > x1 && x < x2 && y > y1 && y < y2)
                                {
                                    rangeDrag.RangeDragState = MouseEnum.None;
                                }
                                else
                                {
                                    rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                    rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                    isOnEdge = true;
                                }
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Whole-column selection: it spans every data row, since Rows also counts
                        // header row 0. Example: Rows 101 and a selection of rows 1 to 100 give
                        // 100 - 1 + 2 = 101. The outline is clipped to the visible rows, only its
                        // left and right lines count, and DragByCol makes the drop keep the rows.
                        if (!isOnEdge && c2.Row - c1.Row + 2 == this.Rows)
                        {
                            c1 = new Position(this.TopRow, this.Selection.FirstCol);
                            c2 = new Position(this.BottomRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.X > p1.X - widthMargin && mousePoint.X < p1.X + widthMargin) ||
                                (mousePoint.X > p2.X - widthMargin && mousePoint.X < p2.X + widthMargin))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCol;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Whole-row selection, found by the same count on columns: the outline is
                        // clipped to the visible columns, only its top and bottom lines count, and
                        // DragByRow makes the drop keep the columns.
                        if (!isOnEdge && c2.Col - c1.Col + 2 == this.Cols)
                        {
                            c1 = new Position(this.Selection.FirstRow, this.LeftCol);
                            c2 = new Position(this.Selection.LastRow, this.RightCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.Y > p1.Y - widthMargin && mousePoint.Y < p1.Y + widthMargin) ||
                                (mousePoint.Y > p2.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByRow;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // The next four checks cover a selection that runs out of view in two
                        // directions at once, here above and to the left: the outline is rebuilt
                        // from TopRow and LeftCol with the selection's last cell, and the pointer
                        // is tested against bands taken from the new p1 and p2.
                        if (!isOnEdge && c1.Row < this.TopRow && c1.Col < this.LeftCol)
                        {
                            c1 = new Position(this.TopRow, this.LeftCol);
                            c2 = new Position(this.Selection.LastRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.X > p1.X - widthMargin && mousePoint.X < p2.X + widthMargin && mousePoint.Y < p2.Y)
                                || (mousePoint.Y > p2.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin && mousePoint.X < p2.X))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Selection running out below and to the left: the outline uses LeftCol
                        // for its first column and BottomRow for its last row.
                        if (!isOnEdge && c2.Row > this.BottomRow && c1.Col < this.LeftCol)
                        {
                            c1 = new Position(this.Selection.FirstRow, this.LeftCol);
                            c2 = new Position(this.BottomRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.Y > p1.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin && mousePoint.X < p2.X)
                                || (mousePoint.X > p2.X - widthMargin && mousePoint.X < p2.X + widthMargin && mousePoint.Y > p1.Y))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Selection running out above and to the right: the outline starts at
                        // TopRow and RightCol and ends at the selection's last cell.
                        if (!isOnEdge && c1.Row < this.TopRow && c2.Col > this.RightCol)
                        {
                            c1 = new Position(this.TopRow, this.RightCol);
                            c2 = new Position(this.Selection.LastRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.Y > p2.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin && mousePoint.X > p1.X)
                                || (mousePoint.X > p1.X - widthMargin && mousePoint.X < p1.X + widthMargin && mousePoint.Y < p2.Y))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Selection running out below and to the right: the outline starts at the
                        // selection's first row in RightCol and ends at BottomRow.
                        if (!isOnEdge && c2.Row > this.BottomRow && c2.Col > this.RightCol)
                        {
                            c1 = new Position(this.Selection.FirstRow, this.RightCol);
                            c2 = new Position(this.BottomRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.Y > p1.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin && mousePoint.X > p1.X)
                                || (mousePoint.X > p1.X - widthMargin && mousePoint.X < p1.X + widthMargin && mousePoint.Y > p1.Y))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }

                        // The remaining checks handle a selection running out of view on one side
                        // only. Above the view: the outline starts at TopRow, and its bottom line
                        // plus its left and right lines above that bottom count as border.
                        if (!isOnEdge && c1.Row < this.TopRow)
                        {
                            c1 = new Position(this.TopRow, this.Selection.FirstCol);
                            c2 = new Position(this.Selection.LastRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.X > p1.X && mousePoint.X < p2.X && mousePoint.Y > p2.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin)
                                || ((mousePoint.Y < p2.Y && mousePoint.X > p1.X - widthMargin && mousePoint.X < p1.X + widthMargin)
                                    || (mousePoint.Y < p2.Y && mousePoint.X > p2.X - widthMargin && mousePoint.X < p2.X + widthMargin)))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Below the view: the outline ends at BottomRow, and its top line plus its
                        // left and right lines below that top count.
                        if (!isOnEdge && c2.Row > this.BottomRow)
                        {
                            c1 = new Position(this.Selection.FirstRow, this.Selection.FirstCol);
                            c2 = new Position(this.BottomRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.X > p1.X && mousePoint.X < p2.X && mousePoint.Y > p1.Y - widthMargin && mousePoint.Y < p1.Y + widthMargin)
                                || ((mousePoint.Y > p1.Y && mousePoint.X > p1.X - widthMargin && mousePoint.X < p1.X + widthMargin)
                                    || (mousePoint.Y > p1.Y && mousePoint.X > p2.X - widthMargin && mousePoint.X < p2.X + widthMargin)))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }
                        // Left of the view: the outline starts at LeftCol; its right line between
                        // top and bottom, plus its top and bottom lines left of the right edge,
                        // count.
                        if (!isOnEdge && c1.Col < this.LeftCol)
                        {
                            c1 = new Position(this.Selection.FirstRow, this.LeftCol);
                            c2 = new Position(this.Selection.LastRow, this.Selection.LastCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.Y > p1.Y && mousePoint.Y < p2.Y && mousePoint.X > p2.X - widthMargin && mousePoint.X < p2.X + widthMargin)
                                || ((mousePoint.X < p2.X && mousePoint.Y > p1.Y - widthMargin && mousePoint.Y < p1.Y + widthMargin)
                                    || (mousePoint.X < p2.X && mousePoint.Y > p2.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin)))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                                isOnEdge = true;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }

                        // Right of the view: the outline ends at RightCol; its left line between
                        // top and bottom, plus its top and bottom lines left of p2.X, count.
                        if (!isOnEdge && c2.Col > this.RightCol)
                        {
                            c1 = new Position(this.Selection.FirstRow, this.Selection.FirstCol);
                            c2 = new Position(this.Selection.LastRow, this.RightCol);
                            rect1 = this.Cell(c1.Row, c1.Col).Bounds;
                            rect2 = this.Cell(c2.Row, c2.Col).Bounds;
                            p1 = new PointF(rect1.Location.X - 1, rect1.Location.Y - 1);
                            p2 = new PointF(rect2.Location.X + rect2.Width - 1, rect2.Location.Y + rect2.Height - 1);
                            if ((mousePoint.Y > p1.Y && mousePoint.Y < p2.Y && mousePoint.X > p1.X - widthMargin && mousePoint.X < p1.X + widthMargin)
                                || ((mousePoint.X < p2.X && mousePoint.Y > p1.Y - widthMargin && mousePoint.Y < p1.Y + widthMargin)
                                    || (mousePoint.X < p2.X && mousePoint.Y > p2.Y - widthMargin && mousePoint.Y < p2.Y + widthMargin)))
                            {
                                rangeDrag.RangeDragState = MouseEnum.Mouse_On;
                                rangeDrag.DragMethod = DragMethodEnum.DragByCells;
                            }
                            else
                            {
                                rangeDrag.RangeDragState = MouseEnum.None;
                            }
                        }

                        // A border hit shows the hand cursor; the state stays Mouse_On until a
                        // press, a move off the band, the wheel or a right press changes it.
                        if (rangeDrag.RangeDragState == MouseEnum.Mouse_On)
                        {
                            this.Cursor = Cursors.Hand;
                        }
                        else
                        {
                            // While a cell is being edited, the text cursor shows only well inside
                            // the outline, widthMargin pixels in from every side.
                            if (this.IsFocusedCell && (mousePoint.X < p2.X - widthMargin && mousePoint.X > p1.X + widthMargin)
                                                && (mousePoint.Y < p2.Y - widthMargin && mousePoint.Y > p1.Y + widthMargin))
                            {
                                this.Cursor = Cursors.IBeam;
                            }
                            else
                            {
                                this.Cursor = Cursors.Default;
                            }
                        }

                        // Hover moves still reach the grid, so its own hover handling is
                        // unaffected.
                        base.WndProc(ref m);
                    }
                    else//在鼠标没有移动范围选取范围时执行移动范围选取
                    {
                        // First move after the press on the border: the drag starts here.
                        if (rangeDrag.RangeDragState == MouseEnum.Mouse_Down)
                        {
                            //仅用于标志拖动选取中
                            rangeDrag.IsReleased = false;
                            //整行,整列选取,拖动
                            pen = new Pen(Brushes.Black, 1);
                            // g and pen live until EndRangeDrag disposes them; DrawDragTarget
                            // draws the frame with both and skips drawing while either is null.
                            pen.DashStyle = DashStyle.Dot;
                            g = this.CreateGraphics();

                            //一定要放在WndProc里
                            Ins.IsHookControl = true;
                            // IsHookControl is already set when the hook starts, so the move and
                            // button-up cases above swallow every message that follows, until
                            // Hook_MouseIntercepted ends the drag.
                            Hook.StartMouseHook();
                            // Hook_MouseIntercepted now gets every mouse message; EndRangeDrag
                            // removes this handler and stops the hook.
                            Hook.MouseIntercepted += new ExcelPlus.Hook.MouseHookEventHandler(Hook_MouseIntercepted);

                            //拖动的时候的限制范围
                            Point p = this.PointToScreen(new Point(this.Width - 23, this.Height - 23));
                            // Stored in rangeDrag in screen coordinates: the top-left limit lies
                            // just past the header row and row-number column, the bottom-right one
                            // 23 pixels in from the control's right and bottom edges.
                            rangeDrag.X2 = p.X;
                            rangeDrag.Y2 = p.Y;
                            p = this.PointToScreen(new Point(this.Column(0).Width, this.Row(0).Height));
                            rangeDrag.X1 = p.X;
                            rangeDrag.Y1 = p.Y;

                            // Mouse_Move makes the right-press, middle-press and double-click
                            // cases ignore input and lets Hook_MouseIntercepted treat each message
                            // as drag input.
                            rangeDrag.RangeDragState = MouseEnum.Mouse_Move;

                            // The pointer sits on the border band, so MouseRow may be the row just
                            // outside the selection; it is pulled back by one to the grabbed edge
                            // row. Example: with rows 5 to 8 selected, a press on the top line
                            // that reads row 4 gives RowInRange 5.
                            if (this.MouseRow < this.Selection.FirstRow)
                            {
                                rangeDrag.RowInRange = this.MouseRow + 1;
                            }
                            else if (this.MouseRow > this.Selection.LastRow)
                            {
                                rangeDrag.RowInRange = this.MouseRow - 1;
                            }
                            else
                            {
                                rangeDrag.RowInRange = this.MouseRow;
                            }

                            // Same for columns: a column just outside the selection is moved one
                            // step back inside.
                            if (this.MouseCol < this.Selection.FirstCol)
                            {
                                rangeDrag.ColInRange = this.MouseCol + 1;
                            }
                            else if (this.MouseCol > this.Selection.LastCol)
                            {
                                rangeDrag.ColInRange = this.MouseCol - 1;
                            }
                            else
                            {
                                rangeDrag.ColInRange = this.MouseCol;
                            }
                            // For the whole drag the pointer is taken as many pixels over as bring
                            // the grab point two pixels (the band's width) inside that cell: a drop
                            // keeps the block where the pointer holds it, and moves within the band
                            // leave it in place.
                            Point grab = this.PointToClient(Control.MousePosition);
                            Rectangle inner = this.Cell(rangeDrag.RowInRange, rangeDrag.ColInRange).Bounds;
                            // Example: an inner cell with Left 100 and Right 180 allows X from 102
                            // to 177; a grab at X 99 gives ShiftX 3, one at X 140 gives 0.
                            rangeDrag.ShiftX = Math.Min(Math.Max(grab.X, inner.Left + 2), inner.Right - 3) - grab.X;
                            rangeDrag.ShiftY = Math.Min(Math.Max(grab.Y, inner.Top + 2), inner.Bottom - 3) - grab.Y;

                            // From here RowInRange and ColInRange are offsets of the grabbed cell
                            // from the block's first cell, which DragTargetRange subtracts from
                            // the cell under the pointer.
                            rangeDrag.RowInRange -= this.Selection.FirstRow;
                            rangeDrag.ColInRange -= this.Selection.FirstCol;
                            // Spans are stored as last minus first, so rows 5 to 8 give RangeRows
                            // 3 and a target starting at row 10 ends at row 13.
                            rangeDrag.RangeRows = this.Selection.LastRow - this.Selection.FirstRow;
                            rangeDrag.RangeCols = this.Selection.LastCol - this.Selection.FirstCol;
                            rangeDrag.OldFirstCell = new Position(this.Selection.FirstRow, this.Selection.FirstCol);
                            rangeDrag.OldLastCell = new Position(this.Selection.LastRow, this.Selection.LastCol);

                            rangeDrag.TotalRows = this.Rows;
                            rangeDrag.TotalCols = this.Cols;
                            this.Cursor = null;
                            // The undo record starts with the source block range1 and its text
                            // arrOld; EndRangeDrag adds the target and pushes it, or leaves it
                            // unpushed when the block did not move.
                            op = new Operate();
                            op.Name = OpName.RangeDrag;
                            op.range1 = new Range(rangeDrag.OldFirstCell.Row, rangeDrag.OldFirstCell.Col, rangeDrag.OldLastCell.Row, rangeDrag.OldLastCell.Col);
                            // One entry per cell, indexed from the block's first cell: rows 5 to 8
                            // by columns 2 to 3 give a 4 by 2 array.
                            op.arrOld = new string[rangeDrag.OldLastCell.Row - rangeDrag.OldFirstCell.Row + 1, rangeDrag.OldLastCell.Col - rangeDrag.OldFirstCell.Col + 1];
                            for (int row = 0; row < rangeDrag.OldLastCell.Row - rangeDrag.OldFirstCell.Row + 1; row++)
                            {
                                for (int col = 0; col < op.range1.LastCol - op.range1.FirstCol + 1; col++)
                                {
                                    op.arrOld[row, col] = Cell(row + op.range1.FirstRow, col + op.range1.FirstCol).Text;
                                }
                            }
                        }
                    }

                    break;
                case 513:       //左键按下
                    // A press on the border only arms the drag; swallowing it keeps the grid from
                    // moving the selection to the pressed cell.
                    if (rangeDrag.RangeDragState == MouseEnum.Mouse_On)
                    {
                        rangeDrag.RangeDragState = MouseEnum.Mouse_Down;
                        return;
                    }
                    // With row highlighting on, the highlight follows the pressed data row;
                    // colorRow holds the row highlighted now, so only that one is cleared.
                    if (Ins.isRowLighten)
                    {
                        if (MouseRow > 0)
                        {
                            if (MouseRow != colorRow)
                            {
                                // Redraw is held off between clearing the old row and painting the
                                // new one, then one Refresh shows both.
                                this.AutoRedraw = false;
                                RowLightenLess(this.colorRow);
                                this.colorRow = MouseRow;
                                RowLighten(MouseRow);
                                this.AutoRedraw = true;
                                this.Refresh();
                            }
                        }
                    }
                    base.WndProc(ref m);
                    break;
                case 516:       //按鼠标右键
                    //将控件置为活动状态
                    try
                    {
                        // Failures here are ignored so the click is still handled.
                        doc.fGrid.Activate();
                    }
                    catch { }

                    // A right press during a drag is dropped.
                    if (rangeDrag.RangeDragState == MouseEnum.Mouse_Move) return;
                    isContextMenuOpened = true;
                    if (this.ContextMenuStrip != null)
                    {
                        // The flag holds until the menu closes.
                        this.ContextMenuStrip.Closed -= new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
                        // Removing the handler before adding it keeps exactly one subscription
                        // however often the right button is pressed.
                        this.ContextMenuStrip.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
                    }

                    #region 处理右键菜单选取
                    // A hovered or armed border is cancelled, since the menu takes over.
                    if (rangeDrag.RangeDragState != MouseEnum.None)
                    {
                        rangeDrag.RangeDragState = MouseEnum.None;
                        this.Cursor = Cursors.Default;
                    }

                    this.posMousePosition = new Position(this.MouseRow, this.MouseCol);
                    // Inside the selection the right press passes unchanged, so the selection is
                    // kept for the menu.
                    if ((this.MouseRow >= Selection.FirstRow && this.Selection.LastRow >= this.MouseRow) &&
                        (this.MouseCol >= Selection.FirstCol && this.MouseCol <= this.Selection.LastCol))
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    #endregion

                    // Outside it, the message is rewritten as a left press so the grid first moves
                    // the selection to the clicked cell. Example: with rows 1 to 2 and columns 1
                    // to 2 selected, a right press on row 5, column 3 moves the selection to that
                    // cell.
                    m.Msg = 0x201;
                    base.WndProc(ref m);
                    break;
                case 519:       //按鼠标中键
                    //将控件置为活动状态
                    try
                    {
                        doc.fGrid.Activate();
                    }
                    catch { }

                    //手型工具
                    if (rangeDrag.RangeDragState == MouseEnum.Mouse_Move) return;
                    // Hand tool: a first press draws the pan mark, hands the mouse to the hook and
                    // waits for moves; a press while a pan is running is ignored.
                    if (Ins.enumMButton == MButtonEnum.MouseHand)
                    {
                        if (mouseHandInfo.handState == MouseHandStateEnum.None)
                        {
                            mousePoint = new Point((short)(int)m.LParam, (short)((int)m.LParam >> 16));
                            int x = mousePoint.X, y = mousePoint.Y;

                            // The mark is a region of one-pixel strips around the press point: an
                            // arrowhead on each side, r pixels further out, and a small block in
                            // the middle.
                            int r = 1;
                            g = this.CreateGraphics();
                            region = new Region();
                            region.MakeEmpty();
                            // Example for the left arrowhead: step 0 is a 1 by 2 strip at x - 12
                            // and step 4 a 1 by 10 strip at x - 8, so the strips widen toward the
                            // centre and form a point facing left.
                            for (int i = 0; i < 5; i++)     //←画出〈形
                            {
                                Rectangle rect = new Rectangle(x - 11 - r + i, y - 1 - i, 1, 2 * (i + 1));
                                region.Union(rect);
                            }
                            for (int i = 0; i < 5; ++i)     //→画出〉形
                            {
                                Rectangle rect = new Rectangle(x + 10 + r - i, y - 1 - i, 1, 2 * (i + 1));
                                region.Union(rect);
                            }
                            for (int i = 0; i < 5; ++i)     //↑画出∧形
                            {
                                Rectangle rect = new Rectangle(x - 1 - i, y - 11 - r + i, 2 * (i + 1), 1);
                                region.Union(rect);
                            }
                            for (int i = 0; i < 5; ++i)     //↓画出∨形
                            {
                                Rectangle rect = new Rectangle(x - 1 - i, y + 10 + r - i, 2 * (i + 1), 1);
                                region.Union(rect);
                            }
                            Rectangle r1 = new Rectangle(x - 1, y - 2, 2, 1);   //结束时留下几个小标志
                            region.Union(r1);
                            Rectangle r2 = new Rectangle(x - 2, y - 1, 4, 2);
                            region.Union(r2);
                            Rectangle r3 = new Rectangle(x - 1, y + 1, 2, 1);
                            region.Union(r3);

                            mouseHandInfo.handState = MouseHandStateEnum.MButton_Down;
                            // Control.MousePosition is in screen coordinates, like the hook points
                            // that Hook_MouseIntercepted measures against it; the region above
                            // uses the client coordinates from LParam.
                            mouseHandInfo.point = System.Windows.Forms.Control.MousePosition;

                            this.Cursor = Cursors.NoMove2D;
                            //一定要放在WndProc里
                            Ins.IsHookControl = true;
                            Hook.StartMouseHook();
                            Hook.MouseIntercepted += new ExcelPlus.Hook.MouseHookEventHandler(Hook_MouseIntercepted);

                            // The mark is painted once now through a pool thread; DrawHand posts
                            // the painting back to the UI thread.
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.DrawHand));
                        }
                    }
                    else if (Ins.enumMButton == MButtonEnum.SelectWholeRow)
                    {
                        //将光标所在行置为活动状态
                        try
                        {
                            // Selects columns 0 to Cols - 1 of the row under the pointer; any
                            // error from the selection is ignored.
                            this.Range(this.MouseRow, 0, this.MouseRow, this.Cols - 1).SelectCells();
                        }
                        catch { }
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    break;
                case WindowMessages.WM_LBUTTONDBLCLK:
                    //在range拖拽状态下屏蔽此消息
                    if (rangeDrag.RangeDragState == MouseEnum.Mouse_Move)
                    {
                        return;
                    }
                    // On a data cell the double-click passes to the grid with IsFocusedCell set.
                    // When intAmountNum is positive, the last row (MouseRow equal to Rows - 1) is
                    // excluded and its double-click is dropped.
                    if (this.MouseRow > 0 && this.MouseCol > 0)
                    {
                        if (intAmountNum > 0)
                        {
                            if (MouseRow + 1 < Rows)
                            {
                                IsFocusedCell = true;
                                base.WndProc(ref m);
                                return;
                            }
                        }
                        else
                        {
                            IsFocusedCell = true;
                            base.WndProc(ref m);
                            return;
                        }
                    }
                    else if (this.MouseRow <= 0 && this.MouseCol > 0)
                    {
                        // On the header row, a double-click over a whole-column selection, found
                        // by the same count as in the move case, auto-sizes each selected column;
                        // other header double-clicks do nothing else.
                        Range range = new Range(this.Selection.FirstRow, this.Selection.FirstCol, this.Selection.LastRow, this.Selection.LastCol);
                        //如果是选择整体
                        if (range.LastRow - range.FirstRow + 2 == this.Rows)
                        {
                            for (int j = range.FirstCol; j <= range.LastCol; j++)
                            {
                                this.AutoColumnWidth(j);
                            }
                        }
                    }
                    // Every double-click that reaches this break, including ones on the row-number
                    // column, is kept from the grid.
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Moves the first visible column by step; a negative step scrolls left.
        /// </summary>
        private void HandHScroll(int step){
            this.LeftCol += step;
        }

        /// <summary>
        /// Moves the top visible row by step; a negative step scrolls up.
        /// </summary>
        private void HandVScroll(int step){
            this.TopRow += step;
        }

        /// <summary>
        /// Scroll loop of the hand pan, run on a pool thread while the pointer is away from the
        /// press point. Each pass repaints the mark, sleeps for a time that shortens as the pointer
        /// moves further out, then scrolls by rate in the direction of angle. It ends when
        /// EndMouseHand sets handState back to None.
        /// </summary>
        private void MouseHandProcess(object ob)
        {
            mouseHandInfo.isRun = true;
            while (mouseHandInfo.handState == MouseHandStateEnum.Mouse_Move)
            {
                this.DrawHand(0);
                // Distances under 10 are raised to 10 in the shared field, which keeps the
                // division below from dividing by zero; being under 13, such a pan still does not
                // scroll.
                if (mouseHandInfo.distance < 10)
                {
                    mouseHandInfo.distance = 10;
                }
                // Delay in milliseconds: 25000 / distance, kept at most 300 and set to 50 once
                // under 100. Examples: distance 50 gives 500, capped to 300; 200 gives 125; 300
                // gives 83, which becomes 50.
                int sleeptime = 25000 / mouseHandInfo.distance;
                if (sleeptime > 300)
                {
                    sleeptime = 300;
                }
                else if(sleeptime < 100)
                {
                    sleeptime = 50;
                }

                System.Threading.Thread.Sleep(sleeptime);
                // A pointer less than 13 pixels from the press point is a dead zone: the mark is
                // repainted but nothing scrolls.
                if (13 <= mouseHandInfo.distance)
                {
                    float distance = mouseHandInfo.distance;
                    #region rate
                    // Step in rows or columns per pass, growing faster past each threshold.
                    // Examples: distance 50 gives 5, 200 gives 20, 201 gives 80, 400 gives 3200
                    // and 600 gives 18000; anything under 1 becomes 1.
                    if (distance > 500)
                    {
                        mouseHandInfo.rate = (int)(distance * distance / 20);
                    }
                    else if (distance > 300)
                    {
                        mouseHandInfo.rate = (int)(distance * distance / 50);
                    }
                    else if (distance > 200)
                    {
                        mouseHandInfo.rate = (int)(distance * distance / 500);
                    }
                    else
                    {
                        mouseHandInfo.rate = (int)(distance / 10);
                    }
                    if (mouseHandInfo.rate < 1)
                    {
                        mouseHandInfo.rate = 1;
                    }
                    #endregion

                    try
                    {
                        // The angle is read once into a local so every sector test below sees the
                        // same value while the hook keeps updating the field.
                        float angle = mouseHandInfo.angle;
                        mouseHandInfo.angle = angle;
                        // Eight sectors of 45 degrees around the press point: -22.5 to 22.5
                        // scrolls right, 67.5 to 112.5 up, beyond 157.5 either way left, -112.5 to
                        // -67.5 down, and each diagonal sector scrolls both ways at 0.7 of the
                        // rate. Example: a pointer 30 pixels right and 40 up gives distance 50,
                        // angle about 53, rate 5 and steps of 3 right and 3 up.
                        if ((-22.5 < angle) && (angle <= 22.5))
                        {
                            HandHScroll((int)mouseHandInfo.rate);
                        }
                        else if ((22.5 < angle) && (angle <= (22.5 + 45)))
                        {
                            HandHScroll((int)(mouseHandInfo.rate *0.7));
                            HandVScroll(-(int)(mouseHandInfo.rate *0.7));
                        }
                        else if (((22.5 + 45) < angle) && (angle <= (22.5 + 45 + 45)))
                        {
                            HandVScroll(-(int)mouseHandInfo.rate);
                        }
                        else if (((22.5 + 45 + 45) < angle) && (angle <= (22.5 + 45 + 45 + 45)))
                        {
                            HandVScroll(-(int)(mouseHandInfo.rate *0.7));
                            HandHScroll(-(int)(mouseHandInfo.rate *0.7));
                        }
                        else if ((int)angle == 180)
                        {
                            HandHScroll(-(int)mouseHandInfo.rate);
                        }
                        else if ((-180 < angle) && (angle < (-22.5 - 45 - 45 - 45))
                            || ((22.5 + 45 + 45 + 45) < angle) && (angle < 180))
                        {
                            HandHScroll(-(int)mouseHandInfo.rate);
                        }
                        else if (((-(22.5 + 45 + 45 + 45)) <= angle) && (angle < -(22.5 + 45 + 45)))
                        {
                            HandHScroll(-(int)(mouseHandInfo.rate *0.7));
                            HandVScroll((int)(mouseHandInfo.rate *0.7));
                        }
                        else if (((-22.5 - 45 - 45) <= angle) && (angle < (-22.5 - 45)))
                        {
                            HandVScroll((int)mouseHandInfo.rate);
                        }
                        else if (((-22.5 - 45) <= angle) && (angle < -22.5))
                        {
                            HandVScroll((int)(mouseHandInfo.rate *0.7));
                            HandHScroll((int)(mouseHandInfo.rate *0.7));
                        }
                    }
                    catch (Exception e)
                    {
                        // Any error from scrolling is shown in a message box, after which the loop
                        // goes on.
                        System.Windows.Forms.MessageBox.Show(e.ToString(), "ExcelPlus",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                    }
                }
            }
            // Cleared on exit so a later pan can start a new loop; Hook_MouseIntercepted sets it
            // before queuing one.
            mouseHandInfo.isRun = false;
        }

        /// <summary>
        /// Closing the menu lets the move case detect the border again.
        /// </summary>
        private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            isContextMenuOpened = false;
        }

        /// <summary>
        /// Takes the mouse while Hook holds it. During a range drag it shows the target block with
        /// a dotted frame, scrolls while the pointer is past the sheet's edges, and drops the block
        /// when the left button is released. During a hand pan it sets the pan direction and
        /// distance from the press point, and ends the pan on middle-button up.
        /// </summary>
        private void Hook_MouseIntercepted(int msg, MouseHookStruct mouse)
        {
            if (rangeDrag.RangeDragState == MouseEnum.Mouse_Move)
            {
                // Screen coordinates of the pointer, kept in rangeDrag; DragTargetRange reads
                // them.
                rangeDrag.X = mouse.p.X;
                rangeDrag.Y = mouse.p.Y;
                // A move with the left button no longer down counts as the release, which may
                // have happened outside this program's windows.
                if (msg == 0x202 || (msg == 0x200 && (Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == 0))
                {
                    // EndRangeDrag drops the block and gives the mouse back.
                    EndRangeDrag();
                }
                else if (msg == 0x200)
                {
                    // Each move redraws the frame when the target changed; past an edge the timer
                    // keeps scrolling even while the pointer stays still.
                    DrawDragTarget();
                    if (rangeDrag.IsInSide)
                    {
                        // Back inside the limits, scrolling stops.
                        if (dragTimer != null) dragTimer.Stop();
                    }
                    else
                    {
                        if (dragTimer == null)
                        {
                            // The timer is created on the first move past an edge and reused for
                            // later drags; its interval is the Timer default until the first tick
                            // sets it from rangeDrag.
                            dragTimer = new System.Windows.Forms.Timer();
                            dragTimer.Tick += new EventHandler(dragTimer_Tick);
                        }
                        dragTimer.Start();
                    }
                }
            }
            else if (mouseHandInfo.handState != MouseHandStateEnum.None)
            {
                if (msg == 0x208)
                {
                    EndMouseHand();
                }
                else if (msg == 0x200)
                {
                    // Angles are in degrees, counter-clockwise from the right, so a pointer above
                    // the press point gives 90 and scrolls up.
                    int dx = mouse.p.X - mouseHandInfo.point.X;
                    int dy = mouse.p.Y - mouseHandInfo.point.Y;
                    // Distance and angle of the pointer from the press point; a hook move also
                    // turns the press state into Mouse_Move, which the scroll loop needs to keep
                    // running.
                    mouseHandInfo.distance = (int)Math.Sqrt(dx * dx + dy * dy);
                    mouseHandInfo.angle = (float)(Math.Atan2(-dy, dx) * 180 / Math.PI);
                    mouseHandInfo.handState = MouseHandStateEnum.Mouse_Move;
                    // isRun is set before queuing, so moves that arrive before the loop starts do
                    // not queue a second one.
                    if (!mouseHandInfo.isRun)
                    {
                        mouseHandInfo.isRun = true;
                        System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.MouseHandProcess));
                    }
                }
            }
        }

        /// <summary>
        /// Scroll timer of a range drag, created lazily by Hook_MouseIntercepted; its Tick is
        /// subscribed only at creation.
        /// </summary>
        private System.Windows.Forms.Timer dragTimer;
        /// <summary>
        /// Last block DrawDragTarget framed; it is compared by first cell only, since every target
        /// has the block's size.
        /// </summary>
        private Range dragTarget;

        /// <summary>
        /// Scrolls one row or column toward the pointer while it is past an edge; the further
        /// past, the shorter the delay to the next step.
        /// </summary>
        private void dragTimer_Tick(object sender, EventArgs e)
        {
            // Also stops on a tick that arrives after the drop or after the pointer came back
            // inside.
            if (rangeDrag.RangeDragState != MouseEnum.Mouse_Move || rangeDrag.IsInSide)
            {
                dragTimer.Stop();
                return;
            }
            if (rangeDrag.IsAddRow)
            {
                // One row per tick, and only while rows remain below the view; the delay to the
                // next tick comes from rangeDrag.
                if (this.BottomRow + 1 < this.Rows) this.TopRow += 1;
                dragTimer.Interval = rangeDrag.DownSleepTime;
            }
            else if (rangeDrag.IsDeleteRow)
            {
                if (this.TopRow > 1) this.TopRow -= 1;
                dragTimer.Interval = rangeDrag.UpSleepTime;
            }
            // Columns are checked separately, so a pointer past a corner scrolls both ways, and
            // the column delay then sets the interval.
            if (rangeDrag.IsAddCol)
            {
                if (this.RightCol + 1 < this.Cols) this.LeftCol += 1;
                dragTimer.Interval = rangeDrag.RightSleepTime;
            }
            else if (rangeDrag.IsDeleteCol)
            {
                if (this.LeftCol > 1) this.LeftCol -= 1;
                dragTimer.Interval = rangeDrag.LeftSleepTime;
            }
            // Scrolling moved the cells under the frame, so the stored target is reset before
            // redrawing.
            dragTarget = new Range();
            DrawDragTarget();
        }

        /// <summary>
        /// The block the drag would drop on: the cell under the pointer less the grab offset,
        /// rows only for a whole-row drag and columns only for a whole-column drag.
        /// </summary>
        private Range DragTargetRange()
        {
            // The pointer shifted by the grab offset, converted from screen to client coordinates.
            Point point = this.PointToClient(new Point(rangeDrag.X + rangeDrag.ShiftX, rangeDrag.Y + rangeDrag.ShiftY));
            int row = this.TopRow;
            int col = this.LeftCol;
            // The last visible row and column starting before the pointer; a pointer past an edge
            // gives the first or last visible one.
            for (int r = this.TopRow; r <= this.BottomRow && r < this.Rows; r++)
            {
                Rectangle bounds = this.Cell(r, this.LeftCol).Bounds;
                // Zero-height rows are skipped so hidden rows never become the target row.
                // Example: rows with tops 20, 40 and 60 and a pointer at Y 45 give the row
                // starting at 40.
                if (bounds.Height > 0 && point.Y >= bounds.Top) row = r;
            }
            for (int c = this.LeftCol; c <= this.RightCol && c < this.Cols; c++)
            {
                Rectangle bounds = this.Cell(this.TopRow, c).Bounds;
                if (bounds.Width > 0 && point.X >= bounds.Left) col = c;
            }
            // Subtracting the grab offset gives the block's first cell; it never goes above row 1
            // or left of column 1, so the block cannot cover the header row or row-number column.
            // Example: a pointer over row 12 with RowInRange 2 gives first row 10.
            row = Math.Max(1, row - rangeDrag.RowInRange);
            col = Math.Max(1, col - rangeDrag.ColInRange);
            // A whole-row drag moves rows only and a whole-column drag columns only.
            if (rangeDrag.DragMethod == DragMethodEnum.DragByRow) col = rangeDrag.OldFirstCell.Col;
            if (rangeDrag.DragMethod == DragMethodEnum.DragByCol) row = rangeDrag.OldFirstCell.Row;
            // The block keeps its size, so it may end past the sheet's last row or column;
            // EndRangeDrag enlarges the sheet before the drop.
            return new Range(row, col, row + rangeDrag.RangeRows, col + rangeDrag.RangeCols);
        }

        /// <summary>
        /// Draws the dotted frame of the target block over its visible part, repainting the sheet
        /// first when the target moved.
        /// </summary>
        private void DrawDragTarget()
        {
            Range target = DragTargetRange();
            // An unchanged target leaves the frame as drawn.
            if (target.FirstRow == dragTarget.FirstRow && target.FirstCol == dragTarget.FirstCol) return;
            dragTarget = target;
            // Refresh erases the previous frame before the new one is drawn.
            this.Refresh();
            // The frame is clipped to the visible rows and columns.
            int r1 = Math.Max(target.FirstRow, this.TopRow), r2 = Math.Min(target.LastRow, this.BottomRow);
            int c1 = Math.Max(target.FirstCol, this.LeftCol), c2 = Math.Min(target.LastCol, this.RightCol);
            // Nothing is drawn when the drag has no graphics or pen, when no part of the target is
            // in view, or when its clipped corner lies past the sheet's last row or column.
            if (g == null || pen == null || r1 > r2 || c1 > c2 || r2 >= this.Rows || c2 >= this.Cols) return;
            Rectangle a = this.Cell(r1, c1).Bounds;
            Rectangle b = this.Cell(r2, c2).Bounds;
            // The -1 offsets put the frame on the grid lines, matching the outline used for border
            // detection in WndProc.
            g.DrawRectangle(pen, System.Drawing.Rectangle.FromLTRB(a.Left - 1, a.Top - 1, b.Right - 1, b.Bottom - 1));
        }

        /// <summary>
        /// Ends a range drag: gives the mouse back, moves the block's text to the target, clears
        /// the cells it left, and records the move for undo (range1 and arrOld are the source,
        /// range2 and arrOld2 the target before the drop).
        /// </summary>
        private void EndRangeDrag()
        {
            // The hook is stopped and IsHookControl cleared first, so WndProc handles the mouse
            // normally again while the drop runs.
            Hook.StopMouseHook();
            Hook.MouseIntercepted -= new ExcelPlus.Hook.MouseHookEventHandler(Hook_MouseIntercepted);
            Ins.IsHookControl = false;
            if (dragTimer != null) dragTimer.Stop();
            rangeDrag.RangeDragState = MouseEnum.None;
            rangeDrag.IsReleased = true;
            // Read with the last pointer position from the hook, before the target cache is reset.
            Range target = DragTargetRange();
            dragTarget = new Range();
            // g and pen belong to this drag; once null, DrawDragTarget draws nothing.
            if (g != null) g.Dispose();
            if (pen != null) pen.Dispose();
            g = null;
            pen = null;
            // A drop on the block's own position changes nothing; the Refresh just erases the
            // frame and no undo record is pushed.
            if (target.FirstRow == op.range1.FirstRow && target.FirstCol == op.range1.FirstCol)
            {
                this.Refresh();
                return;
            }
            this.AutoRedraw = false;
            // The sheet grows to fit the block plus one more row and the frozen bottom rows.
            // Example: with 20 rows, none frozen, a block ending at row 19 makes Rows 21.
            if (this.Rows < target.LastRow + 2 + this.FrozenBottomRows) this.Rows = target.LastRow + 2 + this.FrozenBottomRows;
            // Example: with 10 columns, a block ending at column 10 gives 10 < 11 and Cols becomes
            // 12.
            if (this.Cols < target.LastCol + 1) this.Cols = target.LastCol + 2;
            op.range2 = target;
            // The target's current text is saved before it is overwritten; the loops take
            // target.Rows and target.Cols as the block's height and width.
            op.arrOld2 = new string[target.Rows, target.Cols];
            for (int row = 0; row < target.Rows; row++)
            {
                for (int col = 0; col < target.Cols; col++)
                {
                    op.arrOld2[row, col] = Cell(row + target.FirstRow, col + target.FirstCol).Text;
                }
            }
            op.OldRange = op.range1;
            op.NewRange = target;
            // grid_CellChanging is detached for the bulk write, so these cell changes do not reach
            // it one by one; the whole move is recorded as a single operation below.
            this.CellChanging -= new Grid.CellChangingEventHandler(grid_CellChanging);
            // The source is cleared before the target is written, so where the two overlap the
            // cells end up holding the moved text.
            FillData(op.range1);
            FillData(target.FirstRow, target.FirstCol, op.arrOld);
            this.CellChanging += new Grid.CellChangingEventHandler(grid_CellChanging);
            // op now carries range1, arrOld, range2 and arrOld2 when it is pushed.
            undoMenu(op);
            Undo.Push(op);
            opCount++;
            FeedBackForOperate();
            // The drop is the whole step: leaving the cell for the target records no input.
            stringOldText = ActiveCell.Text == null ? "" : ActiveCell.Text;
            // The moved block becomes the selection.
            SelectCells(target);
            this.AutoRedraw = true;
            this.Refresh();
        }

        /// <summary>
        /// Ends a hand pan: the scroll loop stops, the mouse is given back and the pan mark is
        /// painted over.
        /// </summary>
        private void EndMouseHand()
        {
            // Set first, so MouseHandProcess leaves its loop and DrawHand's posted painting skips
            // its work.
            mouseHandInfo.handState = MouseHandStateEnum.None;
            Hook.StopMouseHook();
            Hook.MouseIntercepted -= new ExcelPlus.Hook.MouseHookEventHandler(Hook_MouseIntercepted);
            Ins.IsHookControl = false;
            this.Cursor = Cursors.Default;
            // Only the area under the pan mark is repainted, which removes it.
            if (region != null) this.Invalidate(region);
            if (g != null) g.Dispose();
            g = null;
        }

        /// <summary>
        /// Paints the pan mark (region, built when the middle button went down). It is called off
        /// the UI thread, so the painting is posted to it.
        /// </summary>
        private void DrawHand(object ob)
        {
            // BeginInvoke needs the window handle, so nothing is posted once the control is gone
            // or before it has a handle.
            if (this.IsDisposed || !this.IsHandleCreated) return;
            this.BeginInvoke(new DEG(delegate
            {
                // Checked again on the UI thread, because the pan may have ended and g been
                // disposed between posting and running.
                if (mouseHandInfo.handState != MouseHandStateEnum.None && g != null && region != null)
                {
                    g.FillRegion(Brushes.Black, region);
                }
            }));
        }

        /// <summary>
        /// Sizes the row-number column by the digits of the bottom visible row, at least three.
        /// Example: a 9-point font and bottom row 1234 give 4 × 6 + 2 = 26; rows under 1000 give 3
        /// × 6 + 2 = 20.
        /// </summary>
        protected internal void SetFirstColWidth()
        {
            // i is a field, also used as the loop index in SetColumnWidth.
            i = this.BottomRow.ToString().Length;
            i = i < 3 ? 3 : i;
            this.Column(0).Width = System.Convert.ToInt16(i * (this.DefaultFont.SizeInPoints - 3) + ((int)this.DefaultFont.SizeInPoints >> 2));
        }

        /// <summary>
        /// Applies column alignments and widths saved in Ins.tempGridInfo from column 1 up; column
        /// 0 is sized by SetFirstColWidth. Without saved alignments nothing is changed.
        /// </summary>
        protected internal void SetColumnWidth()
        {
            if (null == Ins.tempGridInfo.colAligments)
            {
                return;
            }
            // Expects colAligments to have an entry for every index of colWidths.
            for (i = 1; i < Ins.tempGridInfo.colWidths.Length; ++i)
            {
                this.Column(i).Alignment = (AlignmentEnum)Ins.tempGridInfo.colAligments[i];
                // A saved width of 0 becomes 80.
                this.Column(i).Width = Ins.tempGridInfo.colWidths[i] == 0 ? (short)80 : Ins.tempGridInfo.colWidths[i];
            }
            // Header cells are centred whatever the column alignment.
            this.Range(0, 1, 0, this.Cols - 1).Alignment = AlignmentEnum.CenterCenter;
            if (doc.FileFormatEnum == FileFormatEnum.XSS)
            {
                SetDigit();
            }
        }

        public byte ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }
        #endregion

        #region 用户方法
        //刷新显示区域
        public void AfterLoadData()
        {
            //设置显示基本格式,背景颜色等
            this.SetBasicStyle();
            // The row the cursor starts on is entered without an EnterRow event, so it is
            // snapshotted here for grid_LeaveCell.
            this.grid_EnterRow(this, new Grid.EnterRowEventArgs(base.ActiveCell.Row));
            //启动扫描最后一个有数据的单元格线程
            this.StartScanLastData();
            // From here edits reach grid_CellChanging; EndRangeDrag detaches it around its bulk
            // write and attaches it again.
            this.CellChanging += new Grid.CellChangingEventHandler(grid_CellChanging);

            //给变量置初值,用于该变量时的判断，是否发生更改
            if (null == this.cols || this.cols.Count == 0)
            {
                return;
            }
            // Each tracked column's Text is set to its header text in row 0 at load.
            foreach (Col col in this.cols)
            {
                col.Text = this.Cell(0, col.Num).Text;
            }
        }

        /// <summary>
        /// 设置基本格式,用于新建和载入时
        /// </summary>
        public void SetBasicStyle()
        {
            //设置表格基本格式
            this.Margin = new Padding(0);
            this.Padding = new Padding(0);
            this.BorderStyle = BorderStyleEnum.FixedSingle;
            this.GridColor = Ins.colorGridLine;
            this.BackColor1 = Ins.colorBackColor1;
            this.BackColor2 = Ins.colorBackColor2;
            this.ScrollBars = ScrollBarsEnum.Both;
            this.ChangeColor();
            this.DisplayRowNumber = true;
            this.DisplayRowArrow = false;
            // The header row is three units taller than the header font.
            this.Row(0).Height = (short)(Ins.fontHeader.Height + 3);
            this.BoldFixedCell = false;
            this.NullText = null;
            this.ExtendLastCol = true;
            this.DefaultFont = Ins.fontContent;
            this.DefaultRowHeight = (short)Ins.fontContent.Height;
            this.ShowResizeTip = true;
            // Header cells from column 1 on use the header font; data cells use the content font
            // set as default above.
            this.Range(0, 1, 0, this.Cols - 1).Font = Ins.fontHeader;

            //设置单元格格式
            SetFirstColWidth();
            // The row-number column is sized first, then the saved widths are applied;
            // SetColumnWidth reads Ins.tempGridInfo before it is replaced with a fresh one.
            SetColumnWidth();
            Ins.tempGridInfo = new TempGridInfo();

            #region 注册事件
            this.SystemColorsChanged += new EventHandler(MyGrid_SystemColorsChanged);
            this.SelChange += new Grid.SelChangeEventHandler(grid_SelChange);
            // Owner drawing lets grid_OwnerDrawCell paint the cells.
            this.DrawMode = DrawModeEnum.OwnerDraw;
            this.OwnerDrawCell += new Grid.OwnerDrawCellEventHandler(grid_OwnerDrawCell);
            this.Scroll += new Grid.ScrollEventHandler(grid_Scroll);
            this.EditRow += new Grid.EditRowEventHandler(grid_EditRow);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(grid_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(grid_DragDrop);
            this.EnterRow += new Grid.EnterRowEventHandler(grid_EnterRow);
            this.LeaveCell += new Grid.LeaveCellEventHandler(grid_LeaveCell);
            this.RowColChange += new Grid.RowColChangeEventHandler(grid_RowColChange);
            this.KeyPress += new Grid.KeyPressEventHandler(grid_KeyPress);
            this.KeyDown += new Grid.KeyDownEventHandler(grid_KeyDown);
            #endregion

            // The input box is a child of the grid; while it is visible WndProc ignores mouse
            // moves.
            box = new InputBox();
            box.Parent = this;
            box.Inputable = true;
            this.Controls.Add(box);

        }

        /// <summary>
        /// Auto-sizes the tracked columns when there are any, otherwise every column from 1 to Cols
        /// - 1; column 0 is left alone.
        /// </summary>
        public void AutoColumnWidth()
        {
            if (cols.Count > 0)
            {
                foreach (Col col in cols)
                {
                    this.AutoColumnWidth(col.Num);
                }
            }
            else
            {
                for (int i = 1; i < this.Cols; i++)
                {
                    this.AutoColumnWidth(i);
                }
            }
        }
        #endregion
    }
}

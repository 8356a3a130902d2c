// Stand-in for the FlexCell grid control (FlexCell.dll), second part: layout, scrolling, painting, mouse and
// keyboard handling, the in-place editor and the HTML/PDF export of FlexCell.Grid (see FlexCell.cs).
//
// All mouse handling is in the control's own OnMouseDown/Move/Up, so subclasses that swallow or re-type
// window messages in their WndProc override steer it as they intend. One user move of the active cell runs,
// in this order: close the editor -> LeaveCell (ActiveCell still the old cell) -> move -> EnterRow (new row)
// -> RowColChange -> SelChange.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace FlexCell
{
    public partial class Grid
    {
        private struct Band
        {
            internal readonly int Index, Pos, Size;

            internal Band(int index, int pos, int size)
            {
                Index = index;
                Pos = pos;
                Size = size;
            }
        }

        private VScrollBar vbar;
        private HScrollBar hbar;
        private bool vOn, hOn, updatingBars;
        // The message being handled is a left button down or double click; a subclass may have re-typed a
        // right click into one, which Mono still reports with the right button.
        private bool msgLeft;
        private int dragMode, ancR, ancC, extR = 1, extC = 1;
        private bool dragging, cursorSet;
        private int resizeCol = -1, resizeX, resizeW;
        private Cursor savedCursor;
        private readonly Dictionary<Font, Font> styledFonts = new Dictionary<Font, Font>();
        // Mono's ContainerControl hands WM_SETFOCUS on to its last active child and its ActiveControl setter
        // refuses null; this is its private field for that child (null on .NET).
        private static readonly FieldInfo monoActiveControl =
            typeof(ContainerControl).GetField("active_control", BindingFlags.NonPublic | BindingFlags.Instance);

        private Win.EditBox editBox;
        private Win.EditCombo editCombo;
        private Control editCtl;
        private bool editing, quickEdit, syncing, editRowDone;
        private int editR, editC;
        private string editOrig;

        #region layout
        private bool OnUiThread()
        {
            return IsHandleCreated && !InvokeRequired;
        }

        /// <summary>Gives the keyboard focus to the grid itself, not to a child it last held.</summary>
        private void TakeFocus()
        {
            if (Focused || !OnUiThread()) return;
            if (monoActiveControl != null) monoActiveControl.SetValue(this, null);
            else ActiveControl = null;
            Focus();
        }

        /// <summary>Repaint request. Painting always waits for WM_PAINT, so a bulk change under AutoRedraw = false
        /// is painted once after it anyway; user moves and edits must repaint even when a caller left it false.</summary>
        internal void Redraw()
        {
            if (OnUiThread()) Invalidate();
        }

        /// <summary>Clamps the scroll position and, on the UI thread, updates scroll bars, editor and paint.</summary>
        internal void LayoutChanged()
        {
            Sheet s = sheet;
            topRow = Math.Max(1, Math.Min(topRow, MaxTopRow(s)));
            leftCol = Math.Max(1, Math.Min(leftCol, Math.Max(1, s.ColCount - 1)));
            if (!OnUiThread()) return;
            UpdateBars();
            PlaceEditor();
            Invalidate();
        }

        private int BarWidth()
        {
            return vOn ? SystemInformation.VerticalScrollBarWidth : 0;
        }

        private int BarHeight()
        {
            return hOn ? SystemInformation.HorizontalScrollBarHeight : 0;
        }

        private int DataRight()
        {
            return ClientSize.Width - BarWidth();
        }

        private int FrozenCount(Sheet s)
        {
            return Math.Min(frozenBottom, s.RowCount - 1);
        }

        private int LastScrollRow(Sheet s)
        {
            return s.RowCount - 1 - FrozenCount(s);
        }

        /// <summary>Highest TopRow: the first row of the last full page of scrolling rows.</summary>
        private int MaxTopRow(Sheet s)
        {
            int last = LastScrollRow(s), avail = DataBottom(s) - RowHeight(s, 0), sum = 0, r = last;
            for (; r >= 1; r--)
            {
                sum += RowHeight(s, r);
                if (sum > avail) break;
            }
            return Math.Max(1, Math.Min(last, r + 1));
        }

        private int FrozenHeight(Sheet s)
        {
            int h = 0;
            for (int r = LastScrollRow(s) + 1; r < s.RowCount; r++) h += RowHeight(s, r);
            return h;
        }

        /// <summary>Lower limit of the scrolling rows (the frozen band starts there at the latest).</summary>
        private int DataBottom(Sheet s)
        {
            return ClientSize.Height - BarHeight() - FrozenHeight(s);
        }

        /// <summary>Visible rows in paint order: row 0, the scrolling rows from TopRow, the frozen rows.</summary>
        private List<Band> RowBands(Sheet s)
        {
            List<Band> list = new List<Band>();
            int y = RowHeight(s, 0), limit = DataBottom(s), last = LastScrollRow(s);
            list.Add(new Band(0, 0, y));
            for (int r = topRow; r <= last && y < limit; r++)
            {
                int h = RowHeight(s, r);
                list.Add(new Band(r, y, h));
                y += h;
            }
            y = Math.Min(y, limit);
            for (int r = last + 1; r < s.RowCount; r++)
            {
                int h = RowHeight(s, r);
                list.Add(new Band(r, y, h));
                y += h;
            }
            return list;
        }

        /// <summary>Visible columns: column 0, then the columns from LeftCol.</summary>
        private List<Band> ColBands(Sheet s)
        {
            List<Band> list = new List<Band>();
            int x = s.Cols[0].Width, limit = DataRight();
            list.Add(new Band(0, 0, x));
            for (int c = leftCol; c < s.ColCount && x < limit; c++)
            {
                int w = s.Cols[c].Width;
                if (extendLastCol && c == s.ColCount - 1 && x + w < limit) w = limit - x;
                list.Add(new Band(c, x, w));
                x += w;
            }
            return list;
        }

        private static int Find(List<Band> bands, int index)
        {
            for (int i = bands.Count - 1; i >= 0; i--)
                if (bands[i].Index == index) return i;
            return -1;
        }

        internal Rectangle CellBounds(int row, int col)
        {
            Sheet s = sheet;
            Check(s, row, col);
            List<Band> rows = RowBands(s), cols = ColBands(s);
            int i = Find(rows, row), j = Find(cols, col);
            if (i < 0 || j < 0 || cols[j].Size <= 0) return Rectangle.Empty;
            return new Rectangle(cols[j].Pos, rows[i].Pos, cols[j].Size, rows[i].Size);
        }

        /// <summary>Row at client y (frozen rows lie over the scrolling ones); with clamp the nearest row.</summary>
        private int HitRow(Sheet s, int y, bool clamp)
        {
            List<Band> b = RowBands(s);
            for (int i = b.Count - 1; i >= 0; i--)
                if (y >= b[i].Pos && y < b[i].Pos + b[i].Size) return b[i].Index;
            if (!clamp) return -1;
            return y < 0 || b.Count == 1 ? Math.Min(topRow, s.RowCount - 1) : b[b.Count - 1].Index;
        }

        private int HitCol(Sheet s, int x, bool clamp)
        {
            List<Band> b = ColBands(s);
            for (int i = b.Count - 1; i >= 0; i--)
                if (x >= b[i].Pos && x < b[i].Pos + b[i].Size) return b[i].Index;
            if (!clamp) return -1;
            return x < 0 || b.Count == 1 ? Math.Min(leftCol, s.ColCount - 1) : b[b.Count - 1].Index;
        }

        /// <summary>The pointer position in client coordinates, when it is over the cell area.</summary>
        private bool PointerInClient(out Point p)
        {
            p = Point.Empty;
            if (!OnUiThread()) return false;
            p = PointToClient(Control.MousePosition);
            return p.X >= 0 && p.Y >= 0 && p.X < DataRight() && p.Y < ClientSize.Height - BarHeight();
        }

        private void SetTopLeft(int top, int left)
        {
            Sheet s = sheet;
            top = Math.Max(1, Math.Min(top, MaxTopRow(s)));
            left = Math.Max(1, Math.Min(left, Math.Max(1, s.ColCount - 1)));
            if (top == topRow && left == leftCol) return;
            topRow = top;
            leftCol = left;
            LayoutChanged();
            ScrollEventHandler h = Scroll;
            if (h != null) h(this, EventArgs.Empty);
        }

        /// <summary>Scrolls as little as needed to show the cell whole (row 0, column 0 and frozen rows always show).</summary>
        private void ScrollTo(int row, int col)
        {
            Sheet s = sheet;
            int top = topRow, left = leftCol;
            if (row >= 1 && row <= LastScrollRow(s))
            {
                int avail = DataBottom(s) - RowHeight(s, 0), sum = 0, i = row;
                for (; i >= 1; i--)
                {
                    sum += RowHeight(s, i);
                    if (sum > avail) break;
                }
                top = row < top ? row : Math.Max(top, Math.Min(row, i + 1));
            }
            if (col >= 1 && col < s.ColCount)
            {
                int avail = DataRight() - s.Cols[0].Width, sum = 0, i = col;
                for (; i >= 1; i--)
                {
                    sum += s.Cols[i].Width;
                    if (sum > avail) break;
                }
                left = col < left ? col : Math.Max(left, Math.Min(col, i + 1));
            }
            SetTopLeft(top, left);
        }

        private void UpdateBars()
        {
            Sheet s = sheet;
            if (vbar == null)
            {
                vbar = new VScrollBar();
                hbar = new HScrollBar();
                vbar.TabStop = hbar.TabStop = false;
                vbar.Visible = hbar.Visible = false;
                vbar.ValueChanged += delegate { if (!updatingBars) TopRow = vbar.Value; };
                hbar.ValueChanged += delegate { if (!updatingBars) LeftCol = hbar.Value; };
                vbar.GotFocus += delegate { TakeFocus(); };
                hbar.GotFocus += delegate { TakeFocus(); };
                Controls.Add(vbar);
                Controls.Add(hbar);
            }
            bool wantV = scrollBars == ScrollBarsEnum.Both || scrollBars == ScrollBarsEnum.Vertical;
            bool wantH = scrollBars == ScrollBarsEnum.Both || scrollBars == ScrollBarsEnum.Horizontal;
            int last = LastScrollRow(s), rowsH = 0, colsW = 0;
            for (int r = 1; r <= last; r++) rowsH += RowHeight(s, r);
            for (int c = 1; c < s.ColCount; c++) colsW += s.Cols[c].Width;
            int vw = SystemInformation.VerticalScrollBarWidth, hh = SystemInformation.HorizontalScrollBarHeight;
            Size cs = ClientSize;
            bool v = false, h = false;
            for (int pass = 0; pass < 2; pass++)
            {
                v = wantV && (topRow > 1 || rowsH > cs.Height - (h ? hh : 0) - RowHeight(s, 0) - FrozenHeight(s));
                h = wantH && (leftCol > 1 || colsW > cs.Width - (v ? vw : 0) - s.Cols[0].Width);
            }
            vOn = v;
            hOn = h;
            updatingBars = true;
            try
            {
                if (v)
                {
                    int page = Math.Max(1, (DataBottom(s) - RowHeight(s, 0)) / defaultRowHeight);
                    vbar.SetBounds(cs.Width - vw, 0, vw, cs.Height - (h ? hh : 0));
                    vbar.Minimum = 1;
                    vbar.Maximum = MaxTopRow(s) + page - 1;
                    vbar.LargeChange = page;
                    vbar.Value = topRow;
                }
                if (h)
                {
                    int page = Math.Max(1, RightCol - leftCol);
                    hbar.SetBounds(0, cs.Height - hh, cs.Width - (v ? vw : 0), hh);
                    hbar.Minimum = 1;
                    hbar.Maximum = Math.Max(1, s.ColCount - 1) + page - 1;
                    hbar.LargeChange = page;
                    hbar.Value = leftCol;
                }
                vbar.Visible = v;
                hbar.Visible = h;
            }
            finally
            {
                updatingBars = false;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            LayoutChanged();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Mono leaves the windows of the scroll bars behind when it recreates the grid's (a BorderStyle change
            // on a shown grid); they are disposed and built anew.
            if (RecreatingHandle && vbar != null)
            {
                vbar.Dispose();
                hbar.Dispose();
                vbar = null;
                hbar = null;
            }
            base.OnHandleDestroyed(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutChanged();
        }
        #endregion

        #region painting
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Sheet s = sheet;
            List<Band> rows = RowBands(s), cols = ColBands(s);
            Rectangle area = new Rectangle(0, 0, DataRight(), ClientSize.Height - BarHeight());
            g.Clear(SystemColors.AppWorkspace);
            if (vOn && hOn) g.FillRectangle(SystemBrushes.Control, area.Right, area.Bottom, BarWidth(), BarHeight());
            int last = LastScrollRow(s);
            Rectangle scrollArea = Rectangle.FromLTRB(0, 0, area.Right, Math.Min(area.Bottom, DataBottom(s)));
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            {
                foreach (Band rb in rows)
                {
                    Rectangle clip = rb.Index > 0 && rb.Index <= last ? scrollArea : area;
                    foreach (Band cb in cols)
                    {
                        if (cb.Size > 0 && rb.Size > 0)
                            PaintCell(g, s, rb.Index, cb.Index, new Rectangle(cb.Pos, rb.Pos, cb.Size, rb.Size), clip, sf);
                    }
                }
            }
            g.ResetClip();
            PaintSelectionFrame(g, rows, cols, Rectangle.FromLTRB(s.Cols[0].Width, RowHeight(s, 0), area.Right, area.Bottom));
            base.OnPaint(e);
        }

        private void PaintCell(Graphics g, Sheet s, int r, int c, Rectangle rect, Rectangle clip, StringFormat sf)
        {
            bool isFixed = r == 0 || c == 0;
            CellStyle st = s.Style[r] == null ? null : s.Style[r][c];
            Color back;
            if (isFixed)
            {
                bool lit = (r == 0 && c > 0 && c >= selC1 && c <= selC2) || (c == 0 && r > 0 && r >= selR1 && r <= selR2);
                back = lit ? backColorFixedSel : SystemColors.Control;
            }
            else
            {
                back = st != null && !st.Back.IsEmpty ? st.Back : (r % 2 == 1 ? backColor1 : backColor2);
                if (r >= selR1 && r <= selR2 && c >= selC1 && c <= selC2 && (r != actR || c != actC))
                    back = Blend(back, SystemColors.Highlight, 0.25f);
            }
            g.SetClip(Rectangle.Intersect(rect, clip));
            using (SolidBrush b = new SolidBrush(back)) g.FillRectangle(b, rect);
            using (Pen p = new Pen(isFixed ? SystemColors.ControlDark : gridColor))
            {
                g.DrawLine(p, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
            string text = s.Text[r][c];
            if (c == 0 && r > 0 && string.IsNullOrEmpty(text) && displayRowNumber) text = r.ToString(CultureInfo.InvariantCulture);
            if (string.IsNullOrEmpty(text) && !isFixed) text = nullText;
            if (editing && r == editR && c == editC) text = null;
            if (!string.IsNullOrEmpty(text))
            {
                Font f = CellFont(st, isFixed);
                Color fore = st != null && !st.Fore.IsEmpty ? st.Fore : ForeColor;
                int align = st != null && st.Align >= 0 ? st.Align : (isFixed ? (int)AlignmentEnum.CenterCenter : (int)s.Cols[c].Align);
                int h = Horizontal(align, text), v = align % 4;
                sf.Alignment = h == 1 ? StringAlignment.Near : h == 2 ? StringAlignment.Center : StringAlignment.Far;
                sf.LineAlignment = v == 1 ? StringAlignment.Near : v == 3 ? StringAlignment.Far : StringAlignment.Center;
                using (SolidBrush fb = new SolidBrush(fore))
                    g.DrawString(text, f, fb, c == 0 ? new RectangleF(rect.X, rect.Y, rect.Width - 1, rect.Height - 1)
                        : new RectangleF(rect.X + 2, rect.Y, rect.Width - 5, rect.Height - 1), sf);
            }
            if (c == 0 && r > 0 && r == actR && displayRowArrow)
            {
                int cy = rect.Y + rect.Height / 2, x = rect.X + 3;
                g.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, cy - 4), new Point(x + 4, cy), new Point(x, cy + 4) });
            }
            if (drawMode == DrawModeEnum.OwnerDraw)
            {
                OwnerDrawCellEventHandler od = OwnerDrawCell;
                if (od != null) od(this, new OwnerDrawCellEventArgs(r, c, g, rect));
            }
        }

        private void PaintSelectionFrame(Graphics g, List<Band> rows, List<Band> cols, Rectangle clip)
        {
            int x1 = int.MaxValue, x2 = int.MinValue, y1 = int.MaxValue, y2 = int.MinValue;
            foreach (Band b in cols)
            {
                if (b.Index < selC1 || b.Index > selC2 || b.Size <= 0) continue;
                x1 = Math.Min(x1, b.Pos);
                x2 = Math.Max(x2, b.Pos + b.Size);
            }
            foreach (Band b in rows)
            {
                if (b.Index < selR1 || b.Index > selR2) continue;
                y1 = Math.Min(y1, b.Pos);
                y2 = Math.Max(y2, b.Pos + b.Size);
            }
            if (x1 > x2 || y1 > y2) return;
            g.SetClip(clip);
            using (Pen p = new Pen(SystemColors.WindowText, 2))
                g.DrawRectangle(p, x1, y1, x2 - x1 - 1, y2 - y1 - 1);
            g.ResetClip();
        }

        private Font CellFont(CellStyle st, bool isFixed)
        {
            Font f = st != null && st.Font != null ? st.Font : DefaultFont;
            bool bold = st != null && st.Bold >= 0 ? st.Bold == 1 : f.Bold || (isFixed && boldFixedCell);
            if (bold == f.Bold) return f;
            Font other;
            if (!styledFonts.TryGetValue(f, out other))
            {
                other = new Font(f, bold ? f.Style | FontStyle.Bold : f.Style & ~FontStyle.Bold);
                styledFonts[f] = other;
            }
            return other;
        }

        /// <summary>1 left, 2 centre, 3 right; "General" puts numbers right and text left.</summary>
        private static int Horizontal(int align, string text)
        {
            int h = align / 4;
            if (h != 0) return h;
            double d;
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out d) ? 3 : 1;
        }

        private static Color Blend(Color a, Color b, float t)
        {
            return Color.FromArgb((int)(a.R + (b.R - a.R) * t), (int)(a.G + (b.G - a.G) * t), (int)(a.B + (b.B - a.B) * t));
        }
        #endregion

        #region selection
        /// <summary>Moves the active cell to (ar, ac) and selects the block it spans with (er, ec).</summary>
        private void Select(int ar, int ac, int er, int ec)
        {
            int mc = sheet.ColCount - 1;
            int r1 = Math.Min(ar, er), r2 = Math.Max(ar, er), c1 = Math.Min(ac, ec), c2 = Math.Max(ac, ec);
            if (selectionMode == SelectionModeEnum.ByRow)
            {
                c1 = Math.Min(1, mc);
                c2 = mc;
            }
            CloseEditor();
            bool moved = ar != actR || ac != actC, newRow = ar != actR;
            if (moved)
            {
                LeaveCellEventHandler lh = LeaveCell;
                if (lh != null) lh(this, new LeaveCellEventArgs(actR, actC));
            }
            bool selChanged = r1 != selR1 || c1 != selC1 || r2 != selR2 || c2 != selC2;
            lock (sync)
            {
                wantR = actR = ar;
                wantC = actC = ac;
                wantR1 = selR1 = r1;
                wantC1 = selC1 = c1;
                wantR2 = selR2 = r2;
                wantC2 = selC2 = c2;
                extR = er;
                extC = ec;
            }
            if (newRow)
            {
                editRowDone = false;
                EnterRowEventHandler eh = EnterRow;
                if (eh != null) eh(this, new EnterRowEventArgs(ar));
            }
            if (moved)
            {
                RowColChangeEventHandler rh = RowColChange;
                if (rh != null) rh(this, new RowColChangeEventArgs(ac));
            }
            if (selChanged)
            {
                SelChangeEventHandler sh = SelChange;
                if (sh != null) sh(this, new SelChangeEventArgs(r1, c1, r2));
            }
            Redraw();
        }

        internal void SelectRange(int r1, int c1, int r2, int c2)
        {
            Check(sheet, r1, c1);
            Check(sheet, r2, c2);
            Select(r1, c1, r2, c2);
            ScrollTo(r1, c1);
        }

        internal void FocusCell(int row, int col)
        {
            Check(sheet, row, col);
            if (row != actR || col != actC || selR1 != row || selR2 != row || selC1 != col || selC2 != col)
                Select(row, col, row, col);
            ScrollTo(row, col);
            if (!CanEdit(row, col)) return;
            if (!editing)
            {
                OpenEditor(null, false);
                return;
            }
            PlaceEditor();
            editCtl.Focus();
        }

        private static int Clip(int v, int lo, int hi)
        {
            return hi < lo ? hi : v < lo ? lo : v > hi ? hi : v;
        }

        /// <summary>Moves the active cell, or with extend the far corner of the selection.</summary>
        private void MoveBy(int dr, int dc, bool extend)
        {
            Sheet s = sheet;
            int mr = s.RowCount - 1, mc = s.ColCount - 1;
            if (extend)
            {
                int er = Clip(extR + dr, 1, mr), ec = Clip(extC + dc, 1, mc);
                Select(actR, actC, er, ec);
                ScrollTo(er, ec);
                return;
            }
            int r = Clip(actR + dr, 1, mr), c = Clip(actC + dc, 1, mc);
            Select(r, c, r, c);
            ScrollTo(r, c);
        }

        /// <summary>Selection by a click on (r, c) for the current drag mode (1 cells, 2 columns, 3 rows, 4 all).</summary>
        private void ClickAt(int r, int c, bool extend)
        {
            Sheet s = sheet;
            int mr = s.RowCount - 1, mc = s.ColCount - 1, fr = Math.Min(1, mr), fc = Math.Min(1, mc);
            if (!extend)
            {
                ancR = r;
                ancC = c;
            }
            switch (dragMode)
            {
                case 4:
                    Select(fr, fc, mr, mc);
                    break;
                case 2:
                    c = c == 0 ? leftCol : c;
                    Select(fr, extend ? ancC : c, mr, c);
                    break;
                case 3:
                    r = r == 0 ? topRow : r;
                    Select(extend ? ancR : r, fc, r, mc);
                    break;
                default:
                    r = r == 0 ? topRow : r;
                    c = c == 0 ? leftCol : c;
                    if (extend) Select(actR, actC, r, c);
                    else Select(r, c, r, c);
                    break;
            }
        }
        #endregion

        #region mouse
        protected override void WndProc(ref Message m)
        {
            bool prev = msgLeft;
            msgLeft = m.Msg == 0x201 || m.Msg == 0x203;
            try
            {
                base.WndProc(ref m);
            }
            finally
            {
                msgLeft = prev;
            }
        }

        /// <summary>Column whose right border in the header row is under (x, y), -1 when none.</summary>
        private int ResizeHit(Sheet s, Point p)
        {
            if (p.Y < 0 || p.Y >= RowHeight(s, 0)) return -1;
            foreach (Band b in ColBands(s))
            {
                if (b.Index > 0 && Math.Abs(p.X - (b.Pos + b.Size - 1)) <= 2) return b.Index;
            }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            bool left = e.Button == MouseButtons.Left;
            if (!left && !(msgLeft && e.Button == MouseButtons.Right)) return;
            TakeFocus();
            Sheet s = sheet;
            if (left && e.Clicks == 1)
            {
                int rc = ResizeHit(s, e.Location);
                if (rc >= 0)
                {
                    resizeCol = rc;
                    resizeX = e.X;
                    resizeW = s.Cols[rc].Width;
                    Capture = true;
                    return;
                }
            }
            if (e.X >= DataRight() || e.Y >= ClientSize.Height - BarHeight()) return;
            int r = HitRow(s, e.Y, false), c = HitCol(s, e.X, false);
            if (r < 0 || c < 0) return;
            if (left && e.Clicks >= 2)
            {
                if (r == actR && c == actC && CanEdit(r, c)) OpenEditor(null, true);
                return;
            }
            bool extend = left && (ModifierKeys & Keys.Shift) != 0;
            if (!extend) dragMode = r == 0 && c == 0 ? 4 : r == 0 ? 2 : c == 0 ? 3 : 1;
            ClickAt(r, c, extend);
            if (dragMode == 1 && r > 0 && c > 0) ScrollTo(r, c);
            if (left)
            {
                dragging = true;
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Sheet s = sheet;
            if (resizeCol >= 0 && e.Button == MouseButtons.Left)
            {
                s.Cols[resizeCol].Width = (short)Math.Max(0, Math.Min(short.MaxValue, resizeW + e.X - resizeX));
                LayoutChanged();
                return;
            }
            if (dragging && e.Button == MouseButtons.Left)
            {
                if (dragMode == 1 || dragMode == 3)
                {
                    if (e.Y >= DataBottom(s)) TopRow = topRow + 1;
                    else if (e.Y < RowHeight(s, 0)) TopRow = topRow - 1;
                }
                if (dragMode == 1 || dragMode == 2)
                {
                    if (e.X >= DataRight()) LeftCol = leftCol + 1;
                    else if (e.X < s.Cols[0].Width) LeftCol = leftCol - 1;
                }
                if (dragMode != 4) ClickAt(HitRow(s, e.Y, true), HitCol(s, e.X, true), true);
                return;
            }
            bool onBorder = e.Button == MouseButtons.None && ResizeHit(s, e.Location) >= 0;
            if (onBorder && !cursorSet)
            {
                savedCursor = Cursor;
                Cursor = Cursors.VSplit;
                cursorSet = true;
            }
            else if (!onBorder && cursorSet)
            {
                cursorSet = false;
                if (Cursor == Cursors.VSplit) Cursor = savedCursor;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left) return;
            dragging = false;
            resizeCol = -1;
            Capture = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int step = e.Delta / 120 * 3;
            if (step == 0) step = Math.Sign(e.Delta);
            TopRow = topRow - step;
        }
        #endregion

        #region keyboard
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Enter:
                case Keys.Tab:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.F2:
                    return (keyData & Keys.Alt) == 0;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Printable characters are the grid's input (as in a text box), not menu mnemonics.</summary>
        protected override bool IsInputChar(char charCode)
        {
            return !char.IsControl(charCode) || base.IsInputChar(charCode);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            KeyDownEventHandler h = KeyDown;
            if (h != null) h(this, e);
            if (e.Handled) return;
            Keys code = e.KeyCode;
            if (code == Keys.F2)
            {
                if (CanEdit(actR, actC)) OpenEditor(null, false);
            }
            else if (!Navigate(code, e.Shift, e.Control)) return;
            e.Handled = true;
        }

        /// <summary>Arrows, Enter (down), Tab (right), PageUp/PageDown, Home/End; Shift extends with arrows
        /// and pages.</summary>
        private bool Navigate(Keys code, bool shift, bool ctrl)
        {
            Sheet s = sheet;
            int page = Math.Max(1, BottomRow - topRow);
            switch (code)
            {
                case Keys.Up: MoveBy(-1, 0, shift); break;
                case Keys.Down: MoveBy(1, 0, shift); break;
                case Keys.Left: MoveBy(0, -1, shift); break;
                case Keys.Right: MoveBy(0, 1, shift); break;
                case Keys.Enter: MoveBy(shift ? -1 : 1, 0, false); break;
                case Keys.Tab: MoveBy(0, shift ? -1 : 1, false); break;
                case Keys.PageDown: MoveBy(page, 0, shift); break;
                case Keys.PageUp: MoveBy(-page, 0, shift); break;
                case Keys.Home: MoveBy(ctrl ? -s.RowCount : 0, -s.ColCount, shift); break;
                case Keys.End: MoveBy(ctrl ? s.RowCount : 0, s.ColCount, shift); break;
                default: return false;
            }
            return true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            KeyPressEventHandler h = KeyPress;
            if (h != null) h(this, e);
            char ch = e.KeyChar;
            if (e.Handled || char.IsControl(ch)) return;
            if (editing)
            {
                // A handler opened the editor (SetFocus); the character goes in at the caret.
                if (editCtl == editBox && MaskAllows(sheet.Cols[editC], editBox.Text, editBox.SelectionStart, editBox.SelectionLength, ch))
                    editBox.SelectedText = ch.ToString();
            }
            else if (CanEdit(actR, actC) && MaskAllows(sheet.Cols[actC], "", 0, 0, ch))
            {
                OpenEditor(ch.ToString(), false);
            }
            e.Handled = true;
        }

        /// <summary>Input rule of the column mask for typing <paramref name="ch"/> over the selected part.</summary>
        private static bool MaskAllows(ColInfo ci, string text, int start, int length, char ch)
        {
            if (char.IsControl(ch) || ci.Type == CellTypeEnum.ComboBox) return true;
            switch (ci.Mask)
            {
                case MaskEnum.Date:
                    return char.IsDigit(ch) || "-/:. ".IndexOf(ch) >= 0;
                case MaskEnum.Integral:
                case MaskEnum.Number:
                    start = Math.Min(start, text.Length);
                    string t = text.Substring(0, start) + ch + text.Substring(Math.Min(text.Length, start + length));
                    int decimals = ci.Decimals > 0 ? ci.Decimals : (ci.Mask == MaskEnum.Integral ? 0 : int.MaxValue);
                    int dot = -1;
                    for (int i = 0; i < t.Length; i++)
                    {
                        if (t[i] == '-' && i == 0) continue;
                        if (t[i] == '.' && dot < 0 && decimals > 0) dot = i;
                        else if (t[i] < '0' || t[i] > '9') return false;
                    }
                    return dot < 0 || t.Length - dot - 1 <= decimals;
            }
            return true;
        }
        #endregion

        #region editor
        private bool CanEdit(int r, int c)
        {
            Sheet s = sheet;
            return !locked && r > 0 && c > 0 && r < s.RowCount && c < s.ColCount && s.Cols[c].Width > 0 && OnUiThread();
        }

        /// <summary>Opens the editor on the active cell; <paramref name="first"/> replaces the text (typing
        /// on the grid), null keeps it with the caret at the end.</summary>
        private void OpenEditor(string first, bool dropDown)
        {
            ScrollTo(actR, actC);
            Sheet s = sheet;
            ColInfo ci = s.Cols[actC];
            editR = actR;
            editC = actC;
            editOrig = GetText(actR, actC);
            quickEdit = first != null;
            CellStyle st = GetStyle(actR, actC);
            Font f = CellFont(st, false);
            syncing = true;
            try
            {
                if (ci.Type == CellTypeEnum.ComboBox)
                {
                    if (editCombo == null)
                    {
                        editCombo = new Win.EditCombo();
                        editCombo.Visible = false;
                        editCombo.TextChanged += EditorTextChanged;
                        editCombo.SelectedIndexChanged += EditorTextChanged;
                        editCombo.KeyDown += EditorKeyDown;
                        editCombo.KeyPress += EditorKeyPress;
                        Controls.Add(editCombo);
                    }
                    ComboBox list = ComboBox(actC);
                    editCombo.DropDownStyle = list.locked ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                    editCombo.Items.Clear();
                    editCombo.Items.AddRange(list.Items.ToArray());
                    bool complete = list.autoComplete && !list.locked;
                    editCombo.AutoCompleteMode = complete ? AutoCompleteMode.SuggestAppend : AutoCompleteMode.None;
                    editCombo.AutoCompleteSource = complete ? AutoCompleteSource.ListItems : AutoCompleteSource.None;
                    editCombo.Font = f;
                    editCombo.SelectedIndex = editCombo.Items.IndexOf(editOrig);
                    if (!list.locked) editCombo.Text = editOrig;
                    editCtl = editCombo;
                }
                else
                {
                    if (editBox == null)
                    {
                        editBox = new Win.EditBox();
                        editBox.Visible = false;
                        editBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        editBox.AutoSize = false;
                        editBox.TextChanged += EditorTextChanged;
                        editBox.KeyDown += EditorKeyDown;
                        editBox.KeyPress += EditorKeyPress;
                        Controls.Add(editBox);
                    }
                    int h = Horizontal(st != null && st.Align >= 0 ? st.Align : (int)ci.Align, "");
                    editBox.TextAlign = h == 3 ? HorizontalAlignment.Right : h == 2 ? HorizontalAlignment.Center : HorizontalAlignment.Left;
                    editBox.Font = f;
                    editBox.Text = editOrig;
                    editCtl = editBox;
                }
            }
            finally
            {
                syncing = false;
            }
            editing = true;
            PlaceEditor();
            editCtl.Visible = true;
            editCtl.BringToFront();
            editCtl.Focus();
            Invalidate();
            if (editCtl == editBox)
            {
                if (first != null) editBox.Text = first;
                editBox.SelectionStart = editBox.Text.Length;
            }
            else if (first != null && editCombo.DropDownStyle == ComboBoxStyle.DropDown)
            {
                editCombo.Text = first;
                editCombo.SelectionStart = first.Length;
            }
            else if (first != null)
            {
                for (int i = 0; i < editCombo.Items.Count; i++)
                {
                    if (Convert.ToString(editCombo.Items[i]).StartsWith(first, StringComparison.CurrentCultureIgnoreCase))
                    {
                        editCombo.SelectedIndex = i;
                        break;
                    }
                }
            }
            if (dropDown && editCtl == editCombo) editCombo.DroppedDown = true;
        }

        private void PlaceEditor()
        {
            if (!editing) return;
            Rectangle b = CellBounds(editR, editC);
            if (b.IsEmpty)
            {
                editCtl.Location = new Point(-10000, -10000);
                return;
            }
            if (editCtl == editBox)
            {
                int h = Math.Max(1, Math.Min(b.Height - 1, editBox.PreferredHeight));
                editBox.SetBounds(b.X + 2, b.Y + (b.Height - 1 - h) / 2, Math.Max(1, b.Width - 4), h);
            }
            else
            {
                editCombo.SetBounds(b.X, b.Y, Math.Max(1, b.Width - 1), b.Height - 1);
            }
        }

        /// <summary>Ends the edit; the typed text is already in the cell.</summary>
        internal void CloseEditor()
        {
            if (!editing) return;
            editing = false;
            Control c = editCtl;
            if (!OnUiThread()) return;
            if (c == editCombo && editCombo.DroppedDown) editCombo.DroppedDown = false;
            bool focused = c.ContainsFocus;
            c.Visible = false;
            if (focused) TakeFocus();
            Invalidate();
        }

        private void SyncEditor(string text)
        {
            if (!OnUiThread() || editCtl.Text == text) return;
            syncing = true;
            try
            {
                editCtl.Text = text;
                if (editCtl == editBox) editBox.SelectionStart = text.Length;
            }
            finally
            {
                syncing = false;
            }
        }

        private int EditorSelection(bool start)
        {
            if (!editing || !OnUiThread()) return 0;
            if (editCtl == editBox) return start ? editBox.SelectionStart : editBox.SelectionLength;
            if (editCombo.DropDownStyle == ComboBoxStyle.DropDownList) return 0;
            return start ? editCombo.SelectionStart : editCombo.SelectionLength;
        }

        /// <summary>Write-through of every change in the editor; the first one in a row raises EditRow.</summary>
        private void EditorTextChanged(object sender, EventArgs e)
        {
            if (syncing || !editing || sender != editCtl) return;
            // The typed text stands, also when an EditRow handler writes this very cell.
            string text = editCtl.Text;
            if (!editRowDone)
            {
                editRowDone = true;
                EditRowEventHandler h = EditRow;
                if (h != null) h(this, new EditRowEventArgs(editR));
                if (!editing) return;
            }
            SetText(editR, editC, text);
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            KeyDownEventHandler h = KeyDown;
            if (h != null) h(this, e);
            if (e.Handled || !editing)
            {
                e.Handled = e.SuppressKeyPress = true;
                return;
            }
            bool combo = editCtl == editCombo;
            switch (e.KeyCode)
            {
                case Keys.Enter:
                case Keys.Tab:
                    Navigate(e.KeyCode, e.Shift, false);
                    break;
                case Keys.Escape:
                    SetText(editR, editC, editOrig);
                    CloseEditor();
                    break;
                case Keys.Up:
                case Keys.Down:
                    if (combo) return;
                    Navigate(e.KeyCode, false, false);
                    break;
                case Keys.Left:
                case Keys.Right:
                    if (combo || !quickEdit) return;
                    Navigate(e.KeyCode, false, false);
                    break;
                default:
                    return;
            }
            e.Handled = e.SuppressKeyPress = true;
        }

        private void EditorKeyPress(object sender, KeyPressEventArgs e)
        {
            KeyPressEventHandler h = KeyPress;
            if (h != null) h(this, e);
            char ch = e.KeyChar;
            if (e.Handled) return;
            if (!editing || ch == '\r' || ch == '\t' || ch == (char)27)
                e.Handled = true;
            else if (editCtl == editBox)
                e.Handled = !MaskAllows(sheet.Cols[editC], editBox.Text, editBox.SelectionStart, editBox.SelectionLength, ch);
        }
        #endregion

        #region export
        /// <summary>Last row and column holding text (row 0 counts; column 0 does not).</summary>
        private static void DataExtent(Sheet s, out int lastRow, out int lastCol)
        {
            lastRow = 0;
            lastCol = 0;
            for (int r = 0; r < s.RowCount; r++)
            {
                for (int c = 1; c < s.ColCount; c++)
                {
                    if (string.IsNullOrEmpty(s.Text[r][c])) continue;
                    lastRow = r;
                    lastCol = Math.Max(lastCol, c);
                }
            }
            if (lastCol == 0) lastCol = s.ColCount - 1;
        }

        private static string Html(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }

        private static string Css(Color c)
        {
            return "#" + (c.ToArgb() & 0xFFFFFF).ToString("x6", CultureInfo.InvariantCulture);
        }

        /// <summary>Writes the sheet (header row and data up to the last row and column with text) as an HTML table.</summary>
        public bool ExportToHTML(string fileName)
        {
            try
            {
                Sheet s = sheet;
                int lastRow, lastCol;
                DataExtent(s, out lastRow, out lastCol);
                StringBuilder sb = new StringBuilder();
                sb.Append("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>");
                sb.Append(Html(Path.GetFileNameWithoutExtension(fileName))).Append("</title>\r\n<style>\r\n");
                sb.Append("table{border-collapse:collapse;font-family:'").Append(DefaultFont.Name).Append("',sans-serif;font-size:");
                sb.Append(DefaultFont.SizeInPoints.ToString(CultureInfo.InvariantCulture)).Append("pt}\r\n");
                sb.Append("td,th{border:1px solid ").Append(Css(gridColor)).Append(";padding:1px 4px;white-space:nowrap}\r\n");
                sb.Append("th{background:").Append(Css(SystemColors.Control)).Append(";font-weight:").Append(boldFixedCell ? "bold" : "normal").Append("}\r\n");
                sb.Append("</style>\r\n</head>\r\n<body>\r\n<table>\r\n<colgroup>");
                for (int c = 1; c <= lastCol; c++) sb.Append("<col style=\"width:").Append(s.Cols[c].Width).Append("px\">");
                sb.Append("</colgroup>\r\n");
                for (int r = 0; r <= lastRow; r++)
                {
                    sb.Append("<tr>");
                    for (int c = 1; c <= lastCol; c++)
                    {
                        CellStyle st = s.Style[r] == null ? null : s.Style[r][c];
                        string text = s.Text[r][c] ?? "";
                        int align = st != null && st.Align >= 0 ? st.Align : (int)s.Cols[c].Align;
                        int h = Horizontal(align, text), v = align % 4;
                        StringBuilder css = new StringBuilder();
                        css.Append("text-align:").Append(h == 1 ? "left" : h == 2 ? "center" : "right");
                        if (v == 1 || v == 3) css.Append(";vertical-align:").Append(v == 1 ? "top" : "bottom");
                        if (st != null && st.Bold >= 0) css.Append(";font-weight:").Append(st.Bold == 1 ? "bold" : "normal");
                        if (st != null && !st.Fore.IsEmpty) css.Append(";color:").Append(Css(st.Fore));
                        if (st != null && !st.Back.IsEmpty) css.Append(";background:").Append(Css(st.Back));
                        string tag = r == 0 ? "th" : "td";
                        sb.Append('<').Append(tag).Append(" style=\"").Append(css).Append("\">");
                        sb.Append(Html(text).Replace("\r\n", "<br>").Replace("\n", "<br>"));
                        sb.Append("</").Append(tag).Append('>');
                    }
                    sb.Append("</tr>\r\n");
                }
                sb.Append("</table>\r\n</body>\r\n</html>\r\n");
                File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(true));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Helvetica advance widths (1/1000 em) of the characters 32..126.
        private static readonly short[] helvetica =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
            1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
            333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };

        /// <summary>Latin-1 characters go in Helvetica (WinAnsi), all others in the CJK font.</summary>
        private static bool IsLatin(char ch)
        {
            return ch < 0x100;
        }

        private static float PdfWidth(string text, float size)
        {
            float w = 0;
            foreach (char ch in text)
                w += IsLatin(ch) ? (ch >= 32 && ch <= 126 ? helvetica[ch - 32] : 556) * size / 1000f : size;
            return w;
        }

        /// <summary>Text-showing operators: Latin runs as /F1 literal strings, other runs as /F2 UCS-2 hex strings.</summary>
        private static void PdfText(StringBuilder sb, string text, float size)
        {
            int i = 0;
            while (i < text.Length)
            {
                bool latin = IsLatin(text[i]);
                sb.Append(latin ? "/F1 " : "/F2 ").Append(Num(size)).Append(latin ? " Tf (" : " Tf <");
                for (; i < text.Length && IsLatin(text[i]) == latin; i++)
                {
                    char ch = text[i];
                    if (!latin) sb.Append(((int)ch).ToString("X4", CultureInfo.InvariantCulture));
                    else if (ch == '(' || ch == ')' || ch == '\\') sb.Append('\\').Append(ch);
                    else if (ch < 32) sb.Append(' ');
                    else if (ch > 126) sb.Append('\\').Append(Convert.ToString(ch, 8).PadLeft(3, '0'));
                    else sb.Append(ch);
                }
                sb.Append(latin ? ") Tj " : "> Tj ");
            }
        }

        private static string Num(float v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string Rgb(Color c)
        {
            return Num(c.R / 255f) + " " + Num(c.G / 255f) + " " + Num(c.B / 255f);
        }

        private void PdfRow(StringBuilder sb, Sheet s, int r, int lastCol, float[] widths, float x, float top, float height, float size)
        {
            float bottom = top - height;
            for (int c = 1; c <= lastCol; c++)
            {
                float w = widths[c];
                if (w <= 0) continue;
                CellStyle st = s.Style[r] == null ? null : s.Style[r][c];
                Color back = st != null && !st.Back.IsEmpty ? st.Back : (r == 0 ? SystemColors.Control : Color.Empty);
                string box = Num(x) + " " + Num(bottom) + " " + Num(w) + " " + Num(height) + " re ";
                if (!back.IsEmpty) sb.Append(Rgb(back)).Append(" rg ").Append(box).Append("f\n");
                sb.Append("0.6 G 0.5 w ").Append(box).Append("S\n");
                string text = (s.Text[r][c] ?? "").Replace("\r\n", " ").Replace('\n', ' ');
                if (text.Length > 0)
                {
                    bool bold = st != null && st.Bold >= 0 ? st.Bold == 1 : (st != null && st.Font != null && st.Font.Bold) || (r == 0 && boldFixedCell);
                    Color fore = st != null && !st.Fore.IsEmpty ? st.Fore : Color.Black;
                    int align = st != null && st.Align >= 0 ? st.Align : (int)s.Cols[c].Align;
                    int h = Horizontal(align, text);
                    float tw = PdfWidth(text, size);
                    float tx = h == 1 ? x + 2 : h == 2 ? x + (w - tw) / 2 : x + w - 2 - tw;
                    sb.Append("q ").Append(box).Append("W n BT ").Append(Rgb(fore)).Append(" rg ");
                    if (bold) sb.Append(Rgb(fore)).Append(" RG 2 Tr ").Append(Num(size * 0.03f)).Append(" w ");
                    sb.Append(Num(tx)).Append(' ').Append(Num(bottom + (height - size) / 2 + size * 0.2f)).Append(" Td ");
                    PdfText(sb, text, size);
                    sb.Append("ET Q\n");
                }
                x += w;
            }
        }

        /// <summary>Writes the sheet as a PDF 1.4 file of text: Latin text in Helvetica, Chinese text in the
        /// Adobe-GB1 font STSong-Light (not embedded; PDF readers supply a Chinese font), the header row on
        /// every page; a wide sheet goes landscape and is scaled to the page width.</summary>
        public bool ExportToPDF(string fileName)
        {
            try
            {
                Sheet s = sheet;
                int lastRow, lastCol;
                DataExtent(s, out lastRow, out lastCol);
                const float margin = 36f;
                float[] widths = new float[lastCol + 1];
                float total = 0;
                for (int c = 1; c <= lastCol; c++) total += widths[c] = s.Cols[c].Width * 0.75f;
                bool landscape = total > 595 - 2 * margin;
                float pw = landscape ? 842 : 595, ph = landscape ? 595 : 842;
                float k = total > pw - 2 * margin ? (pw - 2 * margin) / total : 1f;
                for (int c = 1; c <= lastCol; c++) widths[c] *= k;
                float size = Math.Max(4f, DefaultFont.SizeInPoints * k);
                float height = Math.Max(size * 1.4f, defaultRowHeight * 0.75f * k);
                int perPage = Math.Max(1, (int)((ph - 2 * margin) / height) - 1);
                List<string> pages = new List<string>();
                for (int first = 1; first <= Math.Max(1, lastRow); first += perPage)
                {
                    StringBuilder sb = new StringBuilder();
                    float y = ph - margin;
                    PdfRow(sb, s, 0, lastCol, widths, margin, y, height, size);
                    for (int r = first; r < first + perPage && r <= lastRow; r++)
                    {
                        y -= height;
                        PdfRow(sb, s, r, lastCol, widths, margin, y, height, size);
                    }
                    pages.Add(sb.ToString());
                }
                WritePdf(fileName, pages, pw, ph);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void WritePdf(string fileName, List<string> pages, float pw, float ph)
        {
            List<string> objects = new List<string>();
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++) kids.Append(7 + 2 * i).Append(" 0 R ");
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            objects.Add("<< /Type /Font /Subtype /Type0 /BaseFont /STSong-Light /Encoding /UniGB-UCS2-H /DescendantFonts [5 0 R] >>");
            objects.Add("<< /Type /Font /Subtype /CIDFontType0 /BaseFont /STSong-Light /CIDSystemInfo << /Registry (Adobe) "
                + "/Ordering (GB1) /Supplement 2 >> /FontDescriptor 6 0 R /DW 1000 >>");
            objects.Add("<< /Type /FontDescriptor /FontName /STSong-Light /Flags 6 /FontBBox [-25 -254 1000 880] /ItalicAngle 0 "
                + "/Ascent 880 /Descent -120 /CapHeight 880 /StemV 93 >>");
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Num(pw) + " " + Num(ph) + "] /Resources << /Font << /F1 3 0 R "
                    + "/F2 4 0 R >> >> /Contents " + (8 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + pages[i].Length + " >>\nstream\n" + pages[i] + "\nendstream");
            }
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Encoding ascii = Encoding.ASCII;
                List<long> offsets = new List<long>();
                byte[] head = { 0x25, 0x50, 0x44, 0x46, 0x2D, 0x31, 0x2E, 0x34, 0x0A, 0x25, 0xE2, 0xE3, 0xCF, 0xD3, 0x0A };
                fs.Write(head, 0, head.Length);
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(fs.Position);
                    byte[] b = ascii.GetBytes((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                    fs.Write(b, 0, b.Length);
                }
                long xref = fs.Position;
                StringBuilder tail = new StringBuilder();
                tail.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
                foreach (long o in offsets) tail.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
                tail.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
                byte[] t = ascii.GetBytes(tail.ToString());
                fs.Write(t, 0, t.Length);
            }
        }
        #endregion
    }
}

namespace FlexCell.Win
{
    /// <summary>The grid's in-place text editor: keeps Enter, Tab, Escape and the arrows for the grid's key handling.</summary>
    internal sealed class EditBox : TextBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Enter:
                case Keys.Tab:
                case Keys.Escape:
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }
    }

    /// <summary>The grid's in-place drop-down editor for ComboBox columns.</summary>
    internal sealed class EditCombo : System.Windows.Forms.ComboBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Enter:
                case Keys.Tab:
                case Keys.Escape:
                    return true;
            }
            return base.IsInputKey(keyData);
        }
    }
}

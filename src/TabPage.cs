/*
 * A tab page control that sits under a title strip of its parent and paints its own tab header as
 * cached bitmaps. RefreshImages measures the caption to set the header width, then draws normal,
 * hot and selected header bitmaps for this page. The static RefreshAngleImages draws three small
 * triangle bitmaps shared by all pages. GetBlockImage and GetAngleImage hand out the bitmap that
 * matches ItemState, so the matching refresh must run first or they give null. One static Graphics
 * is shared by both refresh methods and by every instance.
 */
using FlexCell;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ExcelPlus
{
    class TabPage:Control
    {
        /// <summary>
        /// The page is placed at y = 19 and made 19 pixels shorter than its parent; it is also the
        /// height of every header bitmap.
        /// </summary>
        public const int titleHeight = 19;
        /// <summary>
        /// Read only inside RefreshImages, so changing it affects the selected bitmap only after
        /// the next refresh.
        /// </summary>
        private bool isBoldSelected = true;
        /// <summary>
        /// While false, the next Layout call resizes the page once and sets it to true; setting
        /// IsFinishedLayout back to false allows one more resize.
        /// </summary>
        protected bool isFinishedLayout = false;
        public bool IsBoldSelected
        {
            get { return isBoldSelected; }
            set { isBoldSelected = value; }
        }
        public bool IsFinishedLayout
        {
            get { return isFinishedLayout; }
            set { isFinishedLayout = value; }
        }
        /// <summary>
        /// Added to the measured text width to give itemWidth; TextWidth subtracts it back out.
        /// </summary>
        private const int iconWidth = 15;
        /// <summary>
        /// Used both as the caption's left position in the bitmaps and as how far the top border
        /// stops short of the right edge, where the corner arc starts.
        /// </summary>
        const int xFontOffset = 5;
        /// <summary>
        /// Start Y of label.
        /// </summary>
        const int startY = 9;
        /// <summary>
        /// Start X of label.
        /// </summary>
        const int startX = 7;
        /// <summary>
        /// Top Y of top edge
        /// </summary>
        const int topY = 3;
        /// <summary>
        /// Selects which bitmap the Get methods return; any value other than the three known states
        /// yields null.
        /// </summary>
        private int itemState = FlatTabControl.ItemNormalState;//normal
        #region Bigger
        private System.Drawing.Bitmap imgNormal;
        private System.Drawing.Bitmap imgSelected;
        private System.Drawing.Bitmap imgHot;
        private static Bitmap angleNormal = null;
        private static Bitmap angleSelected = null;
        private static Bitmap angleHot = null;
        /// <summary>
        /// First created from this control only for measuring text. Each drawing step disposes it
        /// and rebinds it to the bitmap being drawn, so afterwards it stays bound to the last
        /// bitmap and later measurements reuse it.
        /// </summary>
        static Graphics graphic = null;
        #endregion

        /// <summary>
        /// Set by RefreshImages (or the setter); for a caption measuring 40 pixels it becomes 55,
        /// and TextWidth gives 40.
        /// </summary>
        private int itemWidth;
        private int x = 0;
        public int X
        {
            get { return x; }
            set { x = value; }
        }
        public int RightX
        {
            get
            {
                // For example, X = 100 and ItemWidth = 55 give 155, where the next tab could
                // start.
                return x + itemWidth;
            }
        }
        public int ItemWidth
        {
            get { return itemWidth; }
            set { itemWidth = value; }
        }

        public int ItemState
        {
            get { return itemState; }
            set { itemState = value; }
        }

        public int TextWidth
        {
            get { return itemWidth - iconWidth; }
        }

        public int IconWidth
        {
            get { return iconWidth; }
        }

        public TabPage() { }

        public TabPage(Control parent)
        {
            Initialize(parent);
        }

        public TabPage(Control parent,string text)
        {
            Initialize(parent);
            base.Text = text;
        }
        

        /// <summary>
        /// Parent must be non-null. A 300 x 200 parent gives a page at (0, 19) sized 300 x 181.
        /// </summary>
        protected virtual void Initialize(Control parent)
        {
            Parent = parent;
            Location = new System.Drawing.Point(0,titleHeight);
            Size = new System.Drawing.Size(parent.Width,parent.Height - titleHeight);
        }
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Under Mono the pages' windows are stacked in the order they were created when they
            // are shown; each is put back at its place in the parent's z-order, so the selected
            // page stays in front.
            UpdateZOrder();
        }

        /// <summary>
        /// Uses the current Parent size, so Parent must be set before the first call.
        /// </summary>
        public virtual void Layout()
        {
           
            if (!this.isFinishedLayout)
            {
                Size = new System.Drawing.Size(Parent.Width, Parent.Height - titleHeight);
                this.isFinishedLayout = true;
            }
        }

        #region Images
        /// <summary>
        /// Returns a static bitmap shared by all pages; it is null until RefreshAngleImages has
        /// run.
        /// </summary>
        public void GetAngleImage(out Image angle)
        {
            switch (itemState)
            {
                case FlatTabControl.ItemNormalState:
                    angle = angleNormal;
                    break;
                case FlatTabControl.ItemSelectedState:
                    angle = angleSelected;
                    break;
                case FlatTabControl.ItemHotState:
                    angle = angleHot;
                    break;
                default:
                    angle = null;
                    break;
            }
        }
        /// <summary>
        /// Returns this page's own bitmap; it is null until RefreshImages has run.
        /// </summary>
        public void GetBlockImage(out Image img)
        {
            switch (itemState)
            {
                case FlatTabControl.ItemNormalState:
                    img = imgNormal;
                    break;
                case FlatTabControl.ItemSelectedState:
                    img = imgSelected;
                    break;
                case FlatTabControl.ItemHotState:
                    img = imgHot;
                    break;
                default:
                    img = null;
                    break;
            }
        }
        /// <summary>
        /// Init the block images.
        /// </summary>
        public void RefreshImages()
        {
            if (graphic == null)
                graphic = this.CreateGraphics();
            #region size
            
            // The float width is truncated, so a caption measuring 40.7 pixels gives 40 + 15 = 55.
            itemWidth = iconWidth + (int)graphic.MeasureString(Text, Font).Width;
            #endregion
            // The outline starts at (-1, 9) and slants up to (7, 3). It runs along the top and
            // rounds the top-right corner with a 6 x 6 arc. It then goes down the right side and
            // along y = 20. That lies below the 19-pixel bitmap, so the bottom border is never
            // visible.
            GraphicsPath path = new GraphicsPath();
            Pen borderPen = new Pen(FlatTabControl.ColorNormalBorder);
            // Both points share x, so the gradient is vertical and runs from the top edge at y = 3
            // to y = 19.
            LinearGradientBrush brushNormal = new LinearGradientBrush(new Point(x, topY), new Point(x, titleHeight), FlatTabControl.ColorNormalTop, FlatTabControl.ColorNormalBottom);
            LinearGradientBrush brushHot = new LinearGradientBrush(new Point(x, topY), new Point(x, titleHeight), FlatTabControl.ColorHotTop, FlatTabControl.ColorHotBottom);

            #region draw normal
            #region Draw path
            path.AddLine(-1, startY, startX, topY);
            path.AddLine(startX, topY, itemWidth - xFontOffset, topY);
            path.AddArc(itemWidth - 7, topY, 6, 6, 270, 90);
            path.AddLine(itemWidth - 1, topY + 2, itemWidth - 1, titleHeight + 1);
            path.AddLine(itemWidth - 1, titleHeight + 1, -1, titleHeight + 1);
            path.AddLine(-1, titleHeight + 1, -1, startY);
            path.CloseFigure();
            #endregion
            // Each refresh disposes the previous bitmap before replacing it, so repeated refreshes
            // do not keep old images alive.
            if (imgNormal != null)
                imgNormal.Dispose();
            imgNormal = new Bitmap(itemWidth, titleHeight);
            // Disposing here also releases the Graphics used for measuring before drawing switches
            // to the bitmap.
            graphic.Dispose();
            graphic = Graphics.FromImage(imgNormal);
            graphic.Clear(Color.FromKnownColor(KnownColor.Control));
            graphic.FillPath(brushNormal, path);
            graphic.DrawPath(borderPen, path);
            // Draws the caption at (5, 6).
            graphic.DrawString(this.Text, Font, Brushes.Black, new PointF(xFontOffset, startX - 1));

            if (imgHot != null)
                imgHot.Dispose();
            imgHot = new Bitmap(itemWidth, titleHeight);
            // The hot image gets the selected border colour, and the pen keeps that colour for the
            // selected image drawn below.
            borderPen.Color = FlatTabControl.ColorSelectedBorder;
            graphic.Dispose();
            graphic = Graphics.FromImage(imgHot);
            graphic.Clear(Color.FromKnownColor(KnownColor.Control));
            graphic.FillPath(brushHot, path);
            graphic.DrawPath(borderPen, path);
            graphic.DrawString(this.Text, Font, Brushes.Black, new PointF(xFontOffset, startX - 1));


            #endregion

            #region draw selected

            // Moves the left edge 2 pixels further left and the top edge 2 pixels higher (y = 1),
            // so the selected tab looks raised and wider than the others.
            int offsetX = -2;
            int offsetY = -2;
            //update the path
            #region Draw path
            path.Reset();

            path.AddLine(offsetX - 1, startY, startX, topY + offsetY);
            path.AddLine(startX, topY + offsetY, itemWidth - xFontOffset, topY + offsetY);
            path.AddArc(itemWidth - 7, topY + offsetY, 6, 6, 270, 90);
            path.AddLine(itemWidth - 1, topY + 2, itemWidth - 1, titleHeight + 1);
            path.AddLine(itemWidth - 1, titleHeight + 1, offsetX - 1, titleHeight + 1);
            path.AddLine(offsetX - 1, titleHeight + 1, offsetX - 1, startY);
            path.CloseFigure();
            #endregion
            // The gradient starts at y = 2 to match the raised top edge.
            LinearGradientBrush brushSelected = new LinearGradientBrush(new Point(x, 2), new Point(x, titleHeight), FlatTabControl.ColorSelectedTop, FlatTabControl.ColorSelectedBottom);
            if (imgSelected != null)
                imgSelected.Dispose();
            imgSelected = new Bitmap(itemWidth, titleHeight);
            graphic.Dispose();
            graphic = Graphics.FromImage(imgSelected);
            graphic.Clear(Color.FromKnownColor(KnownColor.Control));
            graphic.FillPath(brushSelected, path);
            graphic.DrawPath(borderPen, path);
            // When IsBoldSelected is true, the caption is drawn bold and one pixel higher. When
            // it is false, the regular font is used.
            if (isBoldSelected)
            {
                // The bold font is created and disposed on each refresh; the caption is drawn at y
                // = 5 instead of 6.
                using (Font bold = new Font(Font.Name, Font.Size, FontStyle.Bold))
                    graphic.DrawString(Text, bold, Brushes.Black,
                        new PointF(xFontOffset, startX - 2));
            }
            else
            {
                graphic.DrawString(Text, Font, Brushes.Black, new PointF(xFontOffset, startX - 1));
            }
            #endregion
            // The pen, brushes and path are local to this call and are released here. The bitmaps
            // and the static Graphics stay alive for later use.
            borderPen.Dispose();
            brushHot.Dispose();
            brushNormal.Dispose();
            brushSelected.Dispose();
            path.Dispose();


        }
        /// <summary>
        /// Draws right triangles with corners at (0, h), (w, 0) and (w, h), filling the lower-right
        /// half with a gradient and tracing the diagonal. The selected triangle is 13 x 13; the hot
        /// and normal ones are 11 x 11. Each bitmap is created only while null, so later calls
        /// redraw into the existing bitmaps at their first size. Afterwards the shared Graphics
        /// stays bound to angleNormal.
        /// </summary>
        public static void RefreshAngleImages()
        {
            #region init angle images
            GraphicsPath path1 = new GraphicsPath();
            Pen border1 = new Pen(FlatTabControl.ColorSelectedBorder);
            int width1 = 13;
            int height1 = 13;
            LinearGradientBrush brush1 = new LinearGradientBrush(new Point(0, 0),
                new Point(0, height1), FlatTabControl.ColorSelectedMiddle,
                FlatTabControl.ColorSelectedBottom);
            int offset = 0;

            path1.AddLine(offset, height1, width1, offset);
            path1.AddLine(width1, offset, width1, height1);
            path1.AddLine(width1, height1, offset, height1);
            path1.CloseFigure();
            if (angleSelected == null)
            {
                angleSelected = new Bitmap(width1, height1);
            }
            if (graphic != null)
                graphic.Dispose();
            graphic = Graphics.FromImage(angleSelected);
            graphic.Clear(Color.FromKnownColor(KnownColor.Control));
            graphic.FillPath(brush1, path1);

            // Only the diagonal is stroked; the right and bottom sides get no border.
            graphic.DrawLine(border1, 0, height1, width1, 0);

            width1 = 11;
            height1 = 11;
            brush1.Dispose();
            // Starting the gradient at y = -1 shifts the colour change slightly upward compared
            // with the other two triangles.
            brush1 = new LinearGradientBrush(new Point(0, -1), new Point(0, height1),
                FlatTabControl.ColorHotMiddle, FlatTabControl.ColorHotBottom);
            offset = 0;

            path1.Reset();
            path1.AddLine(offset, height1, width1, offset);
            path1.AddLine(width1, offset, width1, height1);
            path1.AddLine(width1, height1, offset, height1);
            path1.CloseFigure();
            if (angleHot == null)
            {
                angleHot = new Bitmap(width1, height1);
            }
            graphic.Dispose();
            graphic = Graphics.FromImage(angleHot);
            graphic.Clear(Color.FromKnownColor(KnownColor.Control));
            graphic.FillPath(brush1, path1);
            graphic.DrawLine(border1, 0, height1, width1, 0);

            brush1.Dispose();
            brush1 = new LinearGradientBrush(new Point(0, 0), new Point(0, height1),
                FlatTabControl.ColorNormalMiddle, FlatTabControl.ColorNormalBottom);
            path1.Reset();
            path1.AddLine(offset, height1, width1, offset);
            path1.AddLine(width1, offset, width1, height1);
            path1.AddLine(width1, height1, offset, height1);
            path1.CloseFigure();
            if (angleNormal == null)
            {
                angleNormal = new Bitmap(width1, height1);
            }
            graphic.Dispose();
            graphic = Graphics.FromImage(angleNormal);
            graphic.Clear(Color.FromKnownColor(KnownColor.Control));
            graphic.FillPath(brush1, path1);
            // Only the normal triangle switches to the normal border colour; the hot and selected
            // triangles both use the selected border colour.
            border1.Color = FlatTabControl.ColorNormalBorder;
            graphic.DrawLine(border1, 0, height1, width1, 0);

            border1.Dispose();
            brush1.Dispose();
            path1.Dispose();
            #endregion
        }

        #endregion
    }
}

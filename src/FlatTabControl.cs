/*
 * Draws a strip of tab headers across the top of the control and brings the selected child TabPage
 * to the front below it. The strip shows only a contiguous run of tabs, leftIndex to rightIndex,
 * which ResetX packs from a left margin. Clicking the tab at either end of that run scrolls it by
 * one when more tabs lie that way; clicking any other tab selects it. All painting goes through
 * one Graphics from CreateGraphics, using images each TabPage builds, with static theme colors set
 * by UpdateTheme. Adding, inserting or removing pages and resizing the control recompute the
 * visible run, repack it and redraw it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ExcelPlus
{
    internal class FlatTabControl : Control
    {
        #region  field

        /// <summary>
        /// Raised from OnSelectedIndexChanged, which this class calls after a selecting click,
        /// after an insert and after the selected page is removed; the SelectedIndex setter does
        /// not raise it.
        /// </summary>
        [Description("在 FlatTabControl的SelectedIndex 属性更改后发生。")]
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Every draw call in this class uses this one Graphics rather than
        /// PaintEventArgs.Graphics; it is disposed and created again on each size change.
        /// </summary>
        private Graphics graphics;
        private TabPages tabPages;
        private ImageList imageList;

        /// <summary>
        /// Position in tabPages of the selected page; -1 only until the first page is added.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// leftIndex and rightIndex bound the visible run of tabs, both ends included; ResetX,
        /// HitTest, DrawTab() and TabInRectangle look only inside it.
        /// </summary>
        private int leftIndex;
        private int rightIndex;
        /// <summary>
        /// Tab now drawn in the hot state, or -1; OnMouseMove never gives the selected tab this
        /// state.
        /// </summary>
        private int oldHotTabIndex = -1;

        /// <summary>
        /// navWidth is the width kept free at the right end of the strip; TitleRectangle leaves it
        /// out and NavRectangle covers it.
        /// </summary>
        public const int navWidth = 9, navHeight = 9;

        /// <summary>
        /// Tab item states under the names TabPage uses; they are the MenuTabItem states.
        /// </summary>
        public const int ItemNormalState = MenuTabItem.StateNormal,
            ItemSelectedState = MenuTabItem.StateFocused,
            ItemHotState = MenuTabItem.StateHot;

        /// <summary>
        /// xOffset is the left margin where the first visible tab starts and the starting sum when
        /// tab widths are added up; titleHeight is the strip height, with content below it.
        /// </summary>
        private const int xOffset = 12, titleHeight = 19;

        /// <summary>
        /// These colors are static, so every FlatTabControl shares them, and UpdateTheme on any one
        /// instance replaces them for all.
        /// </summary>
        private static Color colorNormalTop,
            colorNormalBottom,
            colorNormalBorder,
            colorNormalMiddle,
            colorSelectedTop,
            colorSelectedBottom,
            colorSelectedBorder,
            colorSelectedMiddle,
            colorHotTop,
            colorHotBottom,
            colorHotMiddle;

        #endregion

        #region  constructor

        public FlatTabControl()
        {
            // OnSizeChanged runs during this assignment while tabPages is still null, so it only
            // creates the Graphics.
            Size = new Size(500, 300);
            // This Graphics is tied to the control's current size, so OnSizeChanged creates it
            // again; setting the size above has already made one, which is disposed here.
            if (graphics != null)
                graphics.Dispose();
            graphics = CreateGraphics();

            // tabPages does not exist yet, so UpdateTheme sets colors and angle images but draws
            // nothing.
            UpdateTheme();

            this.tabPages = new TabPages();

            // -1 means no selection; AddTabPage or InsertTabPage sets the first one.
            selectedIndex = -1;
            this.oldHotTabIndex = -1;
        }

        public void UpdateTheme()
        {

            // When Services.XpBlissTheme is true the eleven colors are fixed RGB values; otherwise
            // each is derived from the system Highlight color, which is why OnSystemColorsChanged
            // calls this again.
            if (ExcelPlus.Services.XpBlissTheme == true)
            {
                #region Normal state
                //渐变色-上1
                FlatTabControl.colorNormalTop = Color.FromArgb(253, 253, 252); //253 253 252
                //渐变色-下2
                FlatTabControl.colorNormalBottom = Color.FromArgb(238, 236, 221);//238 236 221
                //中色3
                FlatTabControl.colorNormalMiddle = Color.FromArgb(246, 246, 238);
                //边框颜色4
                FlatTabControl.colorNormalBorder = Color.FromArgb(172, 168, 153);//172 168 153

                #endregion

                #region Selected state
                //渐变色-上5
                FlatTabControl.colorSelectedTop = Color.FromArgb(251, 252, 253);//251 252 253
                //渐变色-下6
                FlatTabControl.colorSelectedBottom = Color.FromArgb(197, 213, 239);
                //中色7
                FlatTabControl.colorSelectedMiddle = Color.FromArgb(225, 234, 246);
                //边框颜色8
                FlatTabControl.colorSelectedBorder = Color.FromArgb(152, 181, 226);
                #endregion

                #region Hot state

                //渐变色-上9
                FlatTabControl.colorHotTop = Color.FromArgb(220, 226, 231);
                //渐变色-下10
                FlatTabControl.colorHotBottom = Color.FromArgb(162, 187, 226);
                //11
                FlatTabControl.colorHotMiddle = Color.FromArgb(195, 209, 229);

                #endregion
            }
            else
            {
                //色相
                HSB hsb = new HSB(Color.FromKnownColor(KnownColor.Highlight));
                // The length xOffset gives slots 0 to 11. Slot 0 stays null so each slot number
                // matches the numbered color comments below. Each slot shifts the highlight's hue,
                // saturation and brightness by fixed amounts before ToRGB converts it.
                HSB[] h = new HSB[xOffset]{null, 
				    new HSB(hsb.Hue-74.10564706m, hsb.Saturation-0.695906432748538m, hsb.Brightness+0.550980392156863m),
				    new HSB(hsb.Hue-74.10564706m, hsb.Saturation-0.695906432748538m, hsb.Brightness+0.394117647058824m),
				    new HSB(hsb.Hue-74.10564706m, hsb.Saturation-0.695906432748538m, hsb.Brightness+0.468627450980392m),
				    new HSB(hsb.Hue-74.10564706m, hsb.Saturation-0.695906432748538m, hsb.Brightness+0.370588235294118m),
				    new HSB(hsb.Hue+165.8703529m, hsb.Saturation-0.095906432748538m, hsb.Brightness+0.645098039215686m),
				    new HSB(hsb.Hue+160.4158075m, hsb.Saturation-0.471416636830171m, hsb.Brightness+0.568627450980392m),
				    new HSB(hsb.Hue+165.8703529m, hsb.Saturation-0.445906432748538m, hsb.Brightness+0.601960784313726m),
				    new HSB(hsb.Hue+169.7413207m, hsb.Saturation-0.531885268727374m, hsb.Brightness+0.294117647058824m),
				    new HSB(hsb.Hue+0.882352941m, hsb.Saturation-0.332270069112174m, hsb.Brightness+0.62156862745098m),
				    new HSB(hsb.Hue-0.271493213m, hsb.Saturation-0.205340395012689m, hsb.Brightness+0.080392156862745m),
				    new HSB(hsb.Hue+4.453781512605030m, hsb.Saturation-0.299680017654198m, hsb.Brightness+0.5m)
                    };

                //渐变色-上1
                FlatTabControl.colorNormalTop = h[1].ToRGB();
                //渐变色-下2
                FlatTabControl.colorNormalBottom = h[2].ToRGB();
                //中色3
                FlatTabControl.colorNormalMiddle = h[3].ToRGB();
                //边框颜色4
                FlatTabControl.colorNormalBorder = h[4].ToRGB();
                //渐变色-上5
                FlatTabControl.colorSelectedTop = h[5].ToRGB();
                //渐变色-下6
                FlatTabControl.colorSelectedBottom = h[6].ToRGB();
                //中色7
                FlatTabControl.colorSelectedMiddle = h[7].ToRGB();
                //边框颜色8
                FlatTabControl.colorSelectedBorder = h[8].ToRGB();
                //渐变色-上9
                FlatTabControl.colorHotTop = h[9].ToRGB();
                //渐变色-下10
                FlatTabControl.colorHotBottom = h[10].ToRGB();
                //11
                FlatTabControl.colorHotMiddle = h[11].ToRGB();
            }

            // Angle images are rebuilt through a static TabPage method even with no pages.
            // Per-page images and the redraw need at least one page, and tabPages is still null
            // during the constructor call.
            RefreshAngles();
            if (tabPages != null && tabPages.Count > 0)
            {
                RefreshImages();
                DrawTab();
            }
        }

        #endregion

        #region  properties



        /// <summary>
        /// Read-only access to the static theme colors that UpdateTheme sets.
        /// </summary>
        public static Color ColorNormalTop
        {
            get { return FlatTabControl.colorNormalTop; }
        }
        public static Color ColorNormalBottom
        {
            get { return FlatTabControl.colorNormalBottom; }
        }
        public static Color ColorNormalBorder
        {
            get { return FlatTabControl.colorNormalBorder; }
        }
        public static Color ColorSelectedTop
        {
            get { return FlatTabControl.colorSelectedTop; }
        }
        public static Color ColorSelectedBottom
        {
            get { return FlatTabControl.colorSelectedBottom; }
        }
        public static Color ColorSelectedBorder
        {
            get { return FlatTabControl.colorSelectedBorder; }
        }

        public static Color ColorHotTop
        {
            get { return FlatTabControl.colorHotTop; }
        }
        public static Color ColorHotBottom
        {
            get { return FlatTabControl.colorHotBottom; }
        }

        /// <summary>
        /// The middle colors can also be set. The setter only stores the value for every instance;
        /// nothing here rebuilds tab images or redraws.
        /// </summary>
        public static Color ColorNormalMiddle
        {
            get { return FlatTabControl.colorNormalMiddle; }
            set { FlatTabControl.colorNormalMiddle = value; }
        }
        public static Color ColorSelectedMiddle
        {
            get { return FlatTabControl.colorSelectedMiddle; }
            set { FlatTabControl.colorSelectedMiddle = value; }
        }
        public static Color ColorHotMiddle
        {
            get { return FlatTabControl.colorHotMiddle; }
            set { FlatTabControl.colorHotMiddle = value; }
        }

        /// <summary>
        /// Gets null when nothing is selected. Setting it goes through SelectedIndex, so it changes
        /// item states and drawing but does not raise SelectedIndexChanged.
        /// </summary>
        protected internal TabPage SelectedTab
        {
            get
            {
                if (selectedIndex == -1)
                {
                    return null;
                }
                else
                {
                    return tabPages[selectedIndex];
                }
            }
            set
            {
                // A page not in the list gives -1 and is ignored, as is the page already selected.
                int index = tabPages.IndexOf(value);
                if (index >= 0)
                {
                    if (index != selectedIndex)
                    {
                        SelectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// Needs a valid selectedIndex, because it indexes tabPages with it before raising the
        /// event. It lays out the selected page and brings it in front of the other pages.
        /// </summary>
        public virtual void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            this.tabPages[this.selectedIndex].Layout();
            this.tabPages[this.selectedIndex].BringToFront();
            if (this.SelectedIndexChanged != null)
            {
                this.SelectedIndexChanged(sender, e);
            }
        }



        protected internal TabPages TabPages
        {
            get { return tabPages; }
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; }
        }


        /// <summary>
        /// Negative values are ignored, and a value at or past Count throws from the list indexer.
        /// Only item states and header drawing change here; laying out the page and raising the
        /// event are left to OnSelectedIndexChanged.
        /// </summary>
        [Browsable(false), DefaultValue(-1)]
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                if (value >= 0)
                {
                    if (value != this.selectedIndex)
                    {
                        // The old selection goes back to normal and is redrawn if it is on screen.
                        if (this.selectedIndex != -1)
                        {
                            this.tabPages[this.selectedIndex].ItemState = MenuTabItem.StateNormal;
                            if (this.selectedIndex <= this.rightIndex && this.selectedIndex >= this.leftIndex)
                                DrawTab(this.selectedIndex);
                        }
                        this.selectedIndex = value;
                        this.tabPages[value].ItemState = MenuTabItem.StateFocused;
                        DrawTab(value);
                    }

                }
            }
        }

        public int TitleHeight
        {
            get { return titleHeight; }
        }

        public Rectangle ContentRectangle
        {
            get
            {
                // For a 500 by 300 control this is (0, 19, 500, 281).
                return new Rectangle(0, titleHeight, this.Width, this.Height - titleHeight);
            }
        }
        public Rectangle TitleRectangle
        {
            get
            {
                // The width limit TryGetRightIndex, TryGetLeftIndex and ToNext pack tabs into; for
                // a width of 500 it is 491.
                return new Rectangle(0, 0, this.Width - navWidth, titleHeight);
            }
        }
        public Rectangle NavRectangle
        {
            get
            {
                return new Rectangle(this.Width - navWidth, 0, navWidth, titleHeight);
            }
        }



        /// <summary>
        /// Returns the last index that fits when tabs are packed rightward from left after the
        /// xOffset margin. Example with a strip 200 wide and every tab 60: sums 72, 132, 192, then
        /// 252 overflows at index 3, so 2 is returned.
        /// </summary>
        public int TryGetRightIndex(int left)
        {
            // A tab too wide to fit on its own is still returned, so at least one tab is always
            // visible.
            if (tabPages[left].ItemWidth + xOffset >= this.TitleRectangle.Width)
            {
                return left;
            }

            int width = xOffset;
            int right;
            for (right = left; right < tabPages.Count; right++)
            {
                width += tabPages[right].ItemWidth;

                if (width > this.TitleRectangle.Width)
                {
                    return right = right - 1;
                }
            }

            // The loop ran past the last tab without overflow, so right equals Count and Count - 1
            // is returned.
            return right = right - 1;
        }

        /// <summary>
        /// Mirror of TryGetRightIndex: returns the first index that fits when tabs are packed
        /// leftward from right.
        /// </summary>
        public int TryGetLeftIndex(int right)
        {
            if (tabPages[right].ItemWidth + xOffset >= this.TitleRectangle.Width)
            {
                return right;
            }

            int width = xOffset;
            int left;
            for (left = right; left >= 0; left--)
            {
                width += tabPages[left].ItemWidth;

                if (width > this.TitleRectangle.Width)
                {
                    return left = left + 1;
                }
            }

            // Reached with left at -1 when every tab down to 0 fits, giving 0.
            return left = left + 1;
        }
        #endregion

        #region  Draw

        /// <summary>
        /// Finds the visible tabs that a rectangle meets horizontally; both outputs are -1 when
        /// none do. Example with tabs spanning 12–72, 72–132 and 132–192 and a clip from 100 to
        /// 150: left is 1, because 132 &gt;= 100, and right is 2, because 132 &lt;= 150.
        /// </summary>
        public void TabInRectangle(Rectangle r, out int left, out int right)
        {
            // A rectangle ending at or before x = 10 gives leftIndex for both outputs, so the
            // leftmost tab and its angle image are repainted.
            if (r.Right <= 10)
            {
                left = this.leftIndex;
                right = this.leftIndex;
                return;
            }

            int i = this.leftIndex;
            left = -1;
            right = -1;
            bool found = false;
            for (; i <= this.rightIndex; i++)
            {
                if (tabPages[i].RightX >= r.X)
                {
                    left = i;
                    found = true;
                    break;
                }
            }

            if (!found)
                return;

            // Scans back from rightIndex, stopping at left, for the last tab starting at or before
            // r.Right.
            i = this.rightIndex;
            for (; i >= left; i--)
            {
                if (tabPages[i].X <= r.Right)
                {
                    right = i;
                    return;
                }
            }
        }

        public void DrawTab(int index)
        {
            this.DrawTab(index, index);
        }

        /// <summary>
        /// Paints tabs left to right at their current X. The caller must keep both indexes within
        /// tabPages.
        /// </summary>
        public void DrawTab(int left, int right)
        {
            // When the run ends the visible strip, the space from that tab's RightX to the
            // control's right edge is cleared. This also covers the nav area and wipes headers
            // scrolled out of view.
            if (right == this.rightIndex)
            {
                graphics.FillRectangle(SystemBrushes.Control, new Rectangle(tabPages[right].RightX, 0, this.Width - tabPages[right].RightX, titleHeight));
            }

            Image img;
            // The leftmost visible tab also gets its angle image, placed higher when focused. The
            // block images are drawn after it, over any overlap.
            if (left == leftIndex)
            {
                tabPages[left].GetAngleImage(out img);
                if (tabPages[left].ItemState == MenuTabItem.StateFocused)
                {
                    graphics.DrawImage(img, new Point(0, 6));
                }
                else
                {
                    graphics.DrawImage(img, new Point(1, 8));
                }

            }
            for (int i = left; i <= right; i++)
            {
                this.tabPages[i].GetBlockImage(out img);
                graphics.DrawImageUnscaled(img, new Point(this.tabPages[i].X, 0));
            }
        }

        public void DrawTab()
        {
            this.DrawTab(this.leftIndex, this.rightIndex);
        }



        #endregion

        #region  function

        public void RefreshImages()
        {
            foreach (TabPage tp in this.tabPages)
            {
                tp.RefreshImages();
            }
        }

        public void RefreshAngles()
        {
            TabPage.RefreshAngleImages();
        }

        /// <summary>
        /// Gives positions only to the visible run: the first starts at xOffset and each next one
        /// at the previous tab's RightX. Tabs outside the run keep their old X. Needs at least one
        /// page.
        /// </summary>
        public void ResetX()
        {
            int i = leftIndex;
            this.tabPages[i].X = xOffset;
            for (; i < rightIndex; i++)
            {
                tabPages[i + 1].X = tabPages[i].RightX;
            }
        }

        public void ToFirst()
        {
        }

        public void ToEnd()
        {
        }

        /// <summary>
        /// Scrolls the run one tab left, then lets TryGetRightIndex decide how far it reaches on
        /// the right. Returns false and changes nothing when the first tab is already shown.
        /// </summary>
        public bool ToPrev()
        {
            if (this.leftIndex == 0) return false;

            this.leftIndex--;
            this.rightIndex = this.TryGetRightIndex(this.leftIndex);

            ResetX();
            DrawTab();

            return true;
        }

        /// <summary>
        /// Scrolls the run one tab right, then drops tabs on the left until the run fits. Returns
        /// false when the last tab is already shown.
        /// </summary>
        public bool ToNext()
        {
            if (this.rightIndex + 1 == tabPages.Count) return false;

            this.rightIndex++;

            int width = xOffset;
            int i;
            // Sums widths backward from the new right end. The test is >=, so a run that exactly
            // fills the strip also stops here. Example with a strip 200 wide and tabs 60 wide, run
            // 0 to 2: sums 72, 132, 192, then 252 at index 0 breaks.
            for (i = this.rightIndex; i >= this.leftIndex; i--)
            {
                width += tabPages[i].ItemWidth;

                if (width >= this.TitleRectangle.Width)
                {
                    break;
                }
            }

            // The loop stopped on the first tab that did not fit, so the tab after it becomes
            // leftIndex: 1 in the example. With no break it ends at leftIndex - 1, and leftIndex
            // stays the same.
            i++;
            this.leftIndex = i;
            ResetX();
            DrawTab();
            return true;
        }

        public void ToIndex()
        {
        }

        #endregion

        #region  event

        /// <summary>
        /// Returns the hot tab to normal and redraws it; callers reset oldHotTabIndex themselves.
        /// </summary>
        private void MouseOut()
        {
            if (oldHotTabIndex != -1)
            {
                this.tabPages[oldHotTabIndex].ItemState = MenuTabItem.StateNormal;
                DrawTab(oldHotTabIndex);
            }
        }

        /// <summary>
        /// Hit-tests on x alone, so the pointer's height does not matter.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int newHotTabIndex = this.HitTest(e.X);
            if (newHotTabIndex > -1)
            {
                // The selected tab is never shown as hot; moving onto it only clears the previous
                // hot tab.
                if (newHotTabIndex == selectedIndex)
                {
                    this.MouseOut();
                    oldHotTabIndex = -1;
                    return;
                }
                // When the pointer is still over the same hot tab, nothing is redrawn.
                if (newHotTabIndex != oldHotTabIndex)
                {
                    this.MouseOut();
                    this.tabPages[newHotTabIndex].ItemState = MenuTabItem.StateHot;
                    DrawTab(newHotTabIndex);
                    oldHotTabIndex = newHotTabIndex;
                    return;
                }
            }
            else
            {
                this.MouseOut();
                oldHotTabIndex = -1;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MouseOut();
            oldHotTabIndex = -1;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// The edge tabs of the visible run act as scroll buttons while more tabs lie beyond them.
        /// Example: with 10 tabs and 2 to 5 shown, clicking tab 5 calls ToNext and does not select
        /// it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            int clickedIndex = this.HitTest(e.X);
            if (clickedIndex >= 0)
            {
                if (clickedIndex == this.rightIndex)
                {
                    if (this.rightIndex < this.tabPages.Count - 1)
                    {
                        this.ToNext();
                        // These early returns skip base.OnMouseDown, so MouseDown subscribers do
                        // not see scrolling clicks.
                        return;
                    }
                }
                if (clickedIndex == this.leftIndex)
                {
                    if (this.leftIndex > 0)
                    {
                        this.ToPrev();
                        return;
                    }
                }

                if (clickedIndex != this.selectedIndex)
                {
                    // A tab was hit, so a page exists; AddTabPage and InsertTabPage always set a
                    // selection, so selectedIndex is not -1 here.
                    this.tabPages[this.selectedIndex].ItemState = MenuTabItem.StateNormal;

                    if (this.selectedIndex <= this.rightIndex && this.selectedIndex >= this.leftIndex)
                    {
                        this.DrawTab(this.selectedIndex);
                    }

                    this.SelectedIndex = clickedIndex;
                    // The clicked tab may have been the hot one. Clearing the field keeps a later
                    // MouseOut from turning the newly selected tab back to normal.
                    this.oldHotTabIndex = -1;
                    OnSelectedIndexChanged(this, new EventArgs());
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Also runs while the constructor sets Size, before tabPages exists, which is what the
        /// null check covers.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.graphics != null)
                this.graphics.Dispose();
            this.graphics = this.CreateGraphics();

            if (tabPages != null && tabPages.Count > 0)
            {
                // leftIndex is kept, so a wider control adds tabs on the right and a narrower one
                // drops them there.
                this.rightIndex = TryGetRightIndex(this.leftIndex);

                this.ResetX();

                this.DrawTab();

                // Every page's layout flag is cleared, but only the selected page is laid out now.
                foreach (TabPage tabpage in tabPages)
                {
                    tabpage.IsFinishedLayout = false;
                }

                tabPages[this.selectedIndex].Layout();
            }

            base.OnSizeChanged(e);
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            UpdateTheme();
            base.OnSystemColorsChanged(e);
        }

        /// <summary>
        /// Returns the index of the visible tab whose span strictly contains x, or -1. A point
        /// exactly on a boundary or in the left margin is a miss.
        /// </summary>
        public int HitTest(int x)
        {

            // With no pages, tabPages[leftIndex] throws and the catch returns -1, so the mouse
            // handlers treat an empty strip as a miss.
            try
            {
                if (x < tabPages[this.leftIndex].X)
                {
                    return -1;
                }

                for (int i = this.leftIndex; i <= this.rightIndex; i++)
                {

                    if ((tabPages[i].X < x) && (tabPages[i].RightX > x))
                    {
                        return i;
                    }
                }
            }
            catch
            {
                return -1;
            }


            return -1;
        }

        public int HitTestNav(int x)
        {
            return -1;
        }

        /// <summary>
        /// Scratch outputs of TabInRectangle for OnPaint; they are separate from leftIndex and
        /// rightIndex, and method parameters of the same names hide them.
        /// </summary>
        int left, right;
        /// <summary>
        /// Repaints only the visible tabs inside the clip rectangle, drawing through the held
        /// Graphics.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.tabPages != null && tabPages.Count > 0)
            {
                this.TabInRectangle(e.ClipRectangle, out this.left, out this.right);
                if (this.left != -1 && this.right != -1)
                {
                    this.DrawTab(this.left, this.right);
                }
            }

            base.OnPaint(e);
        }

        #endregion

        #region  external method

        /// <summary>
        /// Appends a page. The visible run grows only if the new tab fits after leftIndex, and
        /// SelectedIndexChanged is not raised, even for the first page.
        /// </summary>
        protected internal void AddTabPage(TabPage tabPage)
        {
            tabPage.Parent = this;
            this.Controls.Add(tabPage);
            tabPage.RefreshImages();

            // The first page added becomes selected; later additions leave the selection alone.
            if (this.selectedIndex == -1)
            {
                tabPage.ItemState = MenuTabItem.StateFocused;
                this.selectedIndex = 0;
            }

            this.tabPages.Add(tabPage);

            this.rightIndex = TryGetRightIndex(this.leftIndex);
            // selectedIndex is at least 0 here, so this always has a page to lay out and bring to
            // the front.
            this.tabPages[this.selectedIndex].Layout();
            this.tabPages[this.selectedIndex].BringToFront();

            this.ResetX();
            this.DrawTab();
        }

        /// <summary>
        /// Puts tabPage at index, so the tab that was there and those after it move one to the
        /// right, and selects it. The visible range is widened so the new tab is shown.
        /// </summary>
        protected internal void InsertTabPage(int index, TabPage tabPage)
        {
            tabPage.Parent = this;
            this.Controls.Add(tabPage);
            tabPage.RefreshImages();

            // Hot and selected states are cleared while the indexes still refer to the right tabs,
            // because the insert shifts every later index by one.
            if (this.oldHotTabIndex != -1)
            {
                this.tabPages[this.oldHotTabIndex].ItemState = MenuTabItem.StateNormal;
                this.oldHotTabIndex = -1;
            }
            if (this.selectedIndex != -1)
            {
                this.tabPages[this.selectedIndex].ItemState = MenuTabItem.StateNormal;
            }

            this.tabPages.Insert(index, tabPage);
            tabPage.ItemState = MenuTabItem.StateFocused;
            this.selectedIndex = index;

            ShowSelected();
            OnSelectedIndexChanged(this, new EventArgs());
        }

        /// <summary>
        /// Removes the tab at index and disposes it. The last remaining tab is never removed:
        /// false is returned and nothing changes. When the selected tab goes, the tab that takes
        /// its place (or the new last tab) is selected.
        /// </summary>
        protected internal bool RemoveTabPage(int index)
        {
            if (this.tabPages.Count <= 1 || index < 0 || index >= this.tabPages.Count)
            {
                return false;
            }

            // Indexes shift after the removal, so the hot tab is returned to normal first.
            if (this.oldHotTabIndex != -1)
            {
                this.tabPages[this.oldHotTabIndex].ItemState = MenuTabItem.StateNormal;
                this.oldHotTabIndex = -1;
            }

            TabPage tabPage = this.tabPages[index];
            bool wasSelected = index == this.selectedIndex;
            this.tabPages.RemoveAt(index);
            this.Controls.Remove(tabPage);
            tabPage.Dispose();

            // Example with 5 tabs and tab 2 selected: removing 0 gives 1 (the same tab), and
            // removing 2 keeps 2, now the former tab 3. With tab 4 selected, removing it leaves
            // Count 4, so the selection becomes 3.
            if (index < this.selectedIndex || this.selectedIndex == this.tabPages.Count)
            {
                this.selectedIndex--;
            }
            // leftIndex moves down when a tab before it goes, or when it was the last tab, so it
            // stays inside the list.
            if (this.leftIndex > index || this.leftIndex == this.tabPages.Count)
            {
                this.leftIndex--;
            }
            // Restates the focused state, which matters when the removed tab was the selected one
            // and its neighbour takes its place.
            this.tabPages[this.selectedIndex].ItemState = MenuTabItem.StateFocused;

            ShowSelected();
            // Removing an earlier tab lowers SelectedIndex without raising the event.
            if (wasSelected)
            {
                OnSelectedIndexChanged(this, new EventArgs());
            }
            return true;
        }

        /// <summary>
        /// Works out the visible range again so that it holds the selected tab, then packs and
        /// redraws the strip.
        /// </summary>
        private void ShowSelected()
        {
            // A selected tab left of the run becomes the leftmost visible tab.
            if (this.selectedIndex < this.leftIndex)
            {
                this.leftIndex = this.selectedIndex;
            }
            this.rightIndex = TryGetRightIndex(this.leftIndex);
            // A selected tab right of the run becomes the rightmost: TryGetLeftIndex finds how far
            // back the run can start, then TryGetRightIndex extends it from there.
            if (this.selectedIndex > this.rightIndex)
            {
                this.leftIndex = TryGetLeftIndex(this.selectedIndex);
                this.rightIndex = TryGetRightIndex(this.leftIndex);
            }

            this.ResetX();
            this.DrawTab();
        }

        #endregion
    }

    /// <summary>
    /// A named List&lt;TabPage&gt; with no members of its own; the control keeps its pages in one.
    /// </summary>
    internal class TabPages : System.Collections.Generic.List<TabPage>
    {
    }
}

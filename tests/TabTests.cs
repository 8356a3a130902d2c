/*
 * Checks FlatTabControl with no form: setting SelectedIndex or SelectedTab moves the selected
 * ItemState value to the new tab, one width change raises SizeChanged once, and adding a tab after
 * scrolling paints nothing past the last tab.
 */
using System;
using System.Drawing;
using System.Reflection;
using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// The sheet-tab strip on its own: a FlatTabControl with tabs added as Document adds them.
    /// </summary>
    [Collection("UI")]
    public class TabTests
    {
        static FlatTabControl Strip(params string[] captions)
        {
            FlatTabControl c = new FlatTabControl();
            foreach (string text in captions)
                c.AddTabPage(new TabPage(c, text));
            return c;
        }

        [Fact]
        public void SelectingFromCode_MovesTheFocusedStateToTheNewTab()
        {
            Ui.RunSta(() =>
            {
                FlatTabControl c = Strip("a", "b", "c");
                c.SelectedIndex = 1;
                // ItemState is 1 on the selected tab and 0 on each of the others.
                Assert.Equal(new[] { 0, 1, 0 }, c.TabPages.ConvertAll(t => t.ItemState).ToArray());
                c.SelectedTab = c.TabPages[2];
                Assert.Equal(2, c.SelectedIndex);
                Assert.Equal(new[] { 0, 0, 1 }, c.TabPages.ConvertAll(t => t.ItemState).ToArray());
            });
        }

        [Fact]
        public void Resizing_RaisesSizeChanged()
        {
            Ui.RunSta(() =>
            {
                FlatTabControl c = Strip("a");
                int raised = 0;
                c.SizeChanged += (s, e) => raised++;
                c.Width = 400;
                Assert.Equal(1, raised);
            });
        }

        [Fact]
        public void AddingATab_WithTheSelectedTabScrolledAway_DrawsNoHiddenTab()
        {
            Ui.RunSta(() =>
            {
                // The first tab is wider than the strip; scrolled past, its old place reaches beyond the short tabs.
                FlatTabControl c = Strip(new string('W', 80), "a", "b");
                // ToNext must succeed here, since the case under test needs the strip scrolled
                // past the wide first tab.
                Assert.True(c.ToNext());
                Bitmap strip = new Bitmap(c.Width, c.TitleHeight);
                // The control's private graphics is swapped for one that draws into the bitmap, so
                // whatever AddTabPage paints can be read back pixel by pixel.
                typeof(FlatTabControl).GetField("graphics", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(c, Graphics.FromImage(strip));
                c.AddTabPage(new TabPage(c, "c"));
                // The pixel 5 to the right of the new last tab's right edge must stay the
                // background colour; a hidden tab drawn at its old place would cover it.
                Assert.Equal(SystemColors.Control.ToArgb(), strip.GetPixel(c.TabPages[3].RightX + 5, 10).ToArgb());
            });
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// The sheet tabs of a document window: a FlatTabControl whose pages are TabPageGrids.
    /// </summary>
    internal class FlatTabControlGrid : FlatTabControl
    {
        protected internal new TabPageGrids TabPages
        {
            get { return new TabPageGrids(base.TabPages); }
        }

        protected internal new TabPageGrid SelectedTab
        {
            get { return (TabPageGrid)base.SelectedTab; }
        }

        /// <summary>
        /// A sheet name no tab has yet: "Sheet" and the smallest unused number from 1.
        /// </summary>
        internal string CreateName
        {
            get
            {
                int n = 1;
                while (ContainsName("Sheet" + n))
                {
                    n++;
                }
                return "Sheet" + n;
            }
        }

        private bool ContainsName(string name)
        {
            foreach (TabPage tab in base.TabPages)
            {
                if (tab.Text == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops the scan thread of the sheet at index, then removes the sheet. The last sheet is
        /// kept and the user is told so.
        /// </summary>
        protected internal new void RemoveTabPage(int index)
        {
            if (TabPages.Count <= 1)
            {
                MessageBox.Show("工作簿内至少应含有一张工作表。", "ExcelPlus", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            MyGrid grid = TabPages[index].Grid;
            if (grid != null)
            {
                grid.StopScanLastData();
            }
            base.RemoveTabPage(index);
        }
    }

    /// <summary>
    /// The tabs of a FlatTabControlGrid typed as TabPageGrid (a view, not a copy).
    /// </summary>
    internal class TabPageGrids : IEnumerable<TabPageGrid>
    {
        private readonly TabPages tabPages;

        internal TabPageGrids(TabPages tabPages)
        {
            this.tabPages = tabPages;
        }

        public int Count
        {
            get { return tabPages.Count; }
        }

        public TabPageGrid this[int index]
        {
            get { return (TabPageGrid)tabPages[index]; }
        }

        public IEnumerator<TabPageGrid> GetEnumerator()
        {
            foreach (TabPage tab in tabPages)
            {
                yield return (TabPageGrid)tab;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

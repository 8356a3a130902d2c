using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// A sheet tab holding one MyGrid. The caller makes the grid a child of the tab itself
    /// (grid.Parent = tab); Grid only keeps the reference.
    /// </summary>
    internal class TabPageGrid : TabPage
    {
        private MyGrid grid;

        public TabPageGrid(Control parent, string text)
            : base(parent, text)
        {
        }

        internal MyGrid Grid
        {
            get { return grid; }
            set { grid = value; }
        }
    }
}

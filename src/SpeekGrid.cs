/*
 * Intercepts the left-button double-click message for a GridBase-derived grid. When MouseCol
 * equals 4, the message becomes a call to the overridden OnMouseDoubleClick, which forwards to the
 * base click handler. Every other message goes to the base window procedure unchanged.
 */
using System;
using System.Windows.Forms;


namespace ExcelPlus
{
    class SpeekGrid : GridBase
    {
        public delegate void MouseDbHandle(MouseEventArgs sender);
        public event MouseDbHandle mouse;
        public SpeekGrid()
        {
            mouse = new MouseDbHandle(OnMouseDoubleClick);

        }

        protected override void  WndProc(ref Message m)
        {
            switch (m.Msg)
            {

                //鼠标双击
                case WindowMessages.WM_LBUTTONDBLCLK:
                    if (MouseCol == 4)
                    {
                        OnMouseDoubleClick(new MouseEventArgs(System.Windows.Forms.MouseButtons.Left,2,2,2,2));
                       
                            // Setting a zero result and skipping base.WndProc keeps the base grid
                            // from handling this double click a second time.
                            m.Result = IntPtr.Zero;
                    }
                    else
                        base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }

    }   
}

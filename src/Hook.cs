using System.Drawing;
using System.Windows.Forms;

namespace ExcelPlus
{
    /// <summary>
    /// Hands the mouse to MyGrid while it drags a block or pans. There is no Windows mouse hook
    /// here: a message filter of this program passes each mouse move and button release on to
    /// MouseIntercepted, with the pointer in screen coordinates, until StopMouseHook.
    /// </summary>
    internal static class Hook
    {
        /// <param name="msg">The mouse message: 0x200 move, 0x202 left, 0x205 right, 0x208 middle button up.</param>
        /// <param name="mouse">The pointer in screen coordinates and the window the message was for.</param>
        internal delegate void MouseHookEventHandler(int msg, MouseHookStruct mouse);

        internal static event MouseHookEventHandler MouseIntercepted;

        private static MouseFilter filter;

        /// <summary>
        /// The filter while the hook is on, otherwise null.
        /// </summary>
        internal static IMessageFilter Filter
        {
            get { return filter; }
        }

        internal static void StartMouseHook()
        {
            if (filter != null)
            {
                return;
            }
            filter = new MouseFilter();
            Application.AddMessageFilter(filter);
        }

        internal static void StopMouseHook()
        {
            if (filter == null)
            {
                return;
            }
            Application.RemoveMessageFilter(filter);
            filter = null;
        }

        private class MouseFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case 0x200:
                    case 0x202:
                    case 0x205:
                    case 0x208:
                        MouseHookStruct mouse = new MouseHookStruct();
                        mouse.HWnd = m.HWnd;
                        // The message carries the point in the client coordinates of its window.
                        Control control = Control.FromHandle(m.HWnd);
                        Point point = new Point((short)(int)m.LParam, (short)((int)m.LParam >> 16));
                        mouse.p = control == null ? Control.MousePosition : control.PointToScreen(point);
                        MouseHookEventHandler handler = MouseIntercepted;
                        if (handler != null)
                        {
                            handler(m.Msg, mouse);
                        }
                        break;
                }
                // The messages still go on to their windows.
                return false;
            }
        }
    }
}

/*
 * Holds the Win32 message value sent for a left-button double-click.
 */
namespace ExcelPlus
{
    /// <summary>
    /// Win32窗口消息常量
    /// </summary>
    internal static class WindowMessages
    {
        public const int WM_LBUTTONDBLCLK = 0x0203;
    }
}

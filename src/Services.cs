namespace ExcelPlus
{
    /// <summary>
    /// Theme switch read by FlatTabControl.UpdateTheme: true draws the tabs in the fixed XP
    /// colours, false derives them from the system highlight colour through HSB.
    /// </summary>
    internal static class Services
    {
        public static bool XpBlissTheme = true;
    }
}

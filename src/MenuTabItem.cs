namespace ExcelPlus
{
    /// <summary>
    /// The states a sheet tab is drawn in. FlatTabControl.ItemNormalState, ItemSelectedState and
    /// ItemHotState are the same values under the names TabPage uses.
    /// </summary>
    internal static class MenuTabItem
    {
        public const int StateNormal = 0;
        public const int StateFocused = 1;
        public const int StateHot = 2;
    }
}

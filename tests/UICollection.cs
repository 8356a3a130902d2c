using Xunit;

namespace ExcelPlus.Tests
{
    /// <summary>
    /// Tests that create WinForms objects run one at a time in this collection.
    /// </summary>
    [CollectionDefinition("UI", DisableParallelization = true)]
    public class UICollection
    {
    }
}

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ExcelPlus.Tests")]

/*
 * Holds two strings and a boolean flag as auto-properties, with no behaviour.
 */
namespace ExcelPlus
{
    public class Word
    {
        public Word()   
        {

        }
        public string Text { get; set; }
        public string AttachedText { get; set; }
        public bool IsShellCommand { get; set; }
    }
}

using System.Collections.Generic;

namespace ExcelPlus
{
    /// <summary>
    /// Pairs a word's text with its difference score from template matching; lower means closer.
    /// </summary>
    class RecognizedResult
    {
      private  double different;
      private string text;
        public double Different
        {
            get { return different; }
            set { different = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        public RecognizedResult(double d,string t)
        {
            this.different = d;
            this.text = t;
        }
    }
    /// <summary>
    /// Orders results by ascending difference so the best match sorts first.
    /// </summary>
    class CompareResult : IComparer<RecognizedResult>
    {
        public int Compare(RecognizedResult x, RecognizedResult y)
        {
            if (x.Different < y.Different)
                return -1;
            else if (x.Different == y.Different)
                return 0;
            else return 1;
        }
    }
}

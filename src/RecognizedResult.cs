/*
 * Pairs a text with a double difference score, and CompareResult orders such pairs by ascending
 * difference, so sorting a list with it puts the smallest difference first.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    class RecognizedResult
    {
      private  double difference;
      private string text;
        public double Difference
        {
            get { return difference; }
            set { difference = value; }
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        public RecognizedResult(double d,string t)
        {
            this.difference = d;
            this.text = t;
        }
    }
    class CompareResult : IComparer<RecognizedResult>
    {
        /// <summary>
        /// Equal differences compare as 0, and List.Sort is unstable, so tied results may come out
        /// in any order.
        /// </summary>
        public int Compare(RecognizedResult x, RecognizedResult y)
        {
            if (x.Difference < y.Difference)
                return -1;
            else if (x.Difference == y.Difference)
                return 0;
            else return 1;
        }
    }
}

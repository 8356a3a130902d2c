using System.Collections.Generic;
using System.Speech.Recognition;

namespace ExcelPlus
{
    /// <summary>
    /// Orders recognized phrases by descending confidence, so the best candidate comes first.
    /// </summary>
    class CompareRecognizedPhrase : IComparer<RecognizedPhrase>
    {
        public int Compare(RecognizedPhrase x, RecognizedPhrase y)
        {
            return y.Confidence.CompareTo(x.Confidence);
        }
    }
}

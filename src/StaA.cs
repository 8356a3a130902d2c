/*
 * Holds a sum and an average as floats, plus a float total and an int count per string key. The
 * class only stores these values; callers fill and read all four.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;


namespace ExcelPlus
{
    /// <summary>
    /// 统计框信息
    /// </summary>
    public class StaA
    {
        private float sum, average;
        public float Sum
        {
            get
            {
                return sum;
            }
            set
            {
                sum = value;
            }
        }

        public float Average
        {
            get
            {
                return average;
            }
            set
            {
                average = value;
            }
        }


        public Dictionary<string, float> dicSum = new Dictionary<string, float>();
        public Dictionary<string, int> dicCount = new Dictionary<string, int>();


    }
}

/*
 * Holds a byte buffer and two integer counts behind plain get/set properties, plus a public list
 * of double arrays created with room for three; nothing shown here fills or reads them.
 */
using System.Collections.Generic;

namespace ExcelPlus
{
    class MFCCSound
    {
        public List<double[]> MFCCResults = new List<double[]>(3);
        private byte[] waves;
        private int lightCount;
        private int weightCount;
        public MFCCSound()
        {

        }

        public byte[] Wave
        {
            get { return waves; }
            set { waves = value; }
        }
        public int LightCount
        {
            get { return lightCount; }
            set { lightCount = value; }
        }
        public int WeightCount
        {
            get { return weightCount; }
            set { weightCount = value; }
        }
    }
}

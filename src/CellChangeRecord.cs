/*
 * Holds one change entry: a column index paired with an OpName value.
 */
namespace ExcelPlus
{
    internal struct CellChangeRecord
    {
        public int col;
        public OpName opName;

        public CellChangeRecord(int col, OpName opName)
        {
            this.col = col;
            this.opName = opName;
        }
    }
}

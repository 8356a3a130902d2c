/*
 * Pairs a row number and a column number in two public fields.
 */
namespace ExcelPlus
{
    public struct Position
    {
        public int Row;

        public int Col;

        public Position(int row, int col)
        {
            this.Row = row;
            this.Col = col;
        }
    }
}

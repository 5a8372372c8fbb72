/*
 * Address cursor for a table with several values per row. It also records the byte width of each
 * value and maps the running global index to a row and a column.
 */
using System;

namespace PrivaRex.Device.OpCodes.Helpers.Addresses
{
    internal class TableAddresses : BaseAddresses
    {
        internal TableAddresses(int maxValuesInSession, int numberOfRows, int numberOfValuesInRow, byte first, byte second, byte valueSize)
            : base(maxValuesInSession, numberOfRows, numberOfValuesInRow, first, second)
        {
            ValueSize = valueSize;
        }

        public byte ValueSize { get; private set; }

        public Tuple<int, int> GetMatrixIndexes()
        {
            // NumberOfValues / NumberOfRows is just NumberOfValuesInRow. With 4 values per row,
            // global index 9 maps to row 9 / 4 = 2 and column 9 % 4 = 1.
            return GetMatrixIndexes(GlobalIndex, (byte)(NumberOfValues / NumberOfRows));
        }

        private static Tuple<int, int> GetMatrixIndexes(int index, byte valuesInRow)
        {
            return new Tuple<int, int>(index / valuesInRow, index % valuesInRow);
        }

        public override byte NumberOfValues
        {
            get { return (byte)(NumberOfRows * NumberOfValuesInRow); }
        }
    }
}

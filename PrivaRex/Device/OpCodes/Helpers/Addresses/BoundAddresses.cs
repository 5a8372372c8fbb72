/*
 * Address cursor for a table that has exactly one value per row, so its value count equals its row
 * count.
 */
namespace PrivaRex.Device.OpCodes.Helpers.Addresses
{
    internal class BoundAddresses:BaseAddresses
    {
        internal BoundAddresses(int maxValues, int numberOfRows, byte first, byte second)
            : base(maxValues, numberOfRows, 1, first, second)
        {}

        public override byte NumberOfValues
        {
            get { return (byte)(NumberOfRows * NumberOfValuesInRow); }
        }
    }
}

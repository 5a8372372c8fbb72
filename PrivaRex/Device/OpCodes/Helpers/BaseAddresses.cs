/*
 * Cursor that a chunked table send walks through. It tracks a global index over all values, a
 * session index within the current report, and the two address bytes written into that report.
 * IncreaseIndex moves both indexes only while another value remains. Seal closes a report: it
 * advances the first address byte by the number of bytes written and primes the session index so
 * that the next increment restarts it at zero.
 */
using System;

namespace PrivaRex.Device.OpCodes.Helpers
{
    internal abstract class BaseAddresses
    {
        public BaseAddresses(int maxValuesInSession, int numberOfRows, int numberOfValuesInRow, byte first, byte second)
        {
            IsFirstSession = true;
            NumberOfValuesInRow = (byte)numberOfValuesInRow;
            MaximumValuesInSession = maxValuesInSession;
            NumberOfRows = (byte)numberOfRows;
            FirstByte = first;
            SecondByte = second;
            GlobalIndex = 0;
            SessionIndex = 0;
        }

        public int MaximumValuesInSession { get; private set; }
        public byte NumberOfValuesInRow { get; private set; }
        public byte NumberOfRows { get; private set; }
        public bool IsLastValue
        {
            // With 5 values, this is true only at global index 4.
            get { return GlobalIndex + 1 == NumberOfValues; }
        }
        public byte GlobalIndex { get; private set; }
        public bool IsFirstSession { get; private set; }
        public byte SessionIndex { get; private set; }
        public byte FirstByte { get; private set; }
        public byte SecondByte { get; private set; }
        public abstract byte NumberOfValues { get; }
        /// <summary>
        /// With 5 values, this is true for indexes 0 through 3, so IncreaseIndex stops at 4 and
        /// never runs past the end.
        /// </summary>
        public bool HasNext { get { return GlobalIndex + 1 < NumberOfValues; } }

        public void IncreaseIndex()
        {
            if (HasNext)
            {
                SessionIndex += 1;
                GlobalIndex += 1;
            }
        }

        public void IncreaseFirstByte(byte value)
        {
            FirstByte += value;
        }

        public void Seal(byte size)
        {
            // Byte.MaxValue makes the next SessionIndex += 1 wrap to 0 in C#'s default unchecked
            // byte arithmetic, so the following report starts at session slot 0.
            SessionIndex = Byte.MaxValue;
            // Moves the start address past the bytes just sent. For example, 0xD1 followed by 42
            // bytes gives 0xFB.
            FirstByte += size;
            IsFirstSession = false;
        }
    }
}

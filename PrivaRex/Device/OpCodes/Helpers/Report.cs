/*
 * Common base for incoming and outgoing reports: a byte packet with an op code byte, at position 0
 * unless a subclass moves it, followed by the raw data.
 */
using PrivaRex.Utility;

namespace PrivaRex.Device.OpCodes.Helpers
{
    internal abstract class Report
    {
        #region Init

        protected byte[] data;

        #region Properties

        public byte[] Packet
        {
            get
            {
                return data;
            }
        }

        #endregion

        #endregion Init

        #region Get/Set

        public int PacketLength
        {
            get
            {
                return Packet.Length;
            }
        }

        public byte OpCode
        {
            get
            {
                return Packet[OpCodePosition];
            }
        }

        public int RawDataLength
        {
            get
            {
                return RawData.Length;
            }
        }

        #endregion

        #region Private Properties

        protected int OpCodePosition
        {
            get { return opCodePosition; }
            set { opCodePosition = value; }
        }
        /// <summary>
        /// Defaults to 0; OutReport sets -1 when the packet carries no op code.
        /// </summary>
        private int opCodePosition;

        protected int RawDataPosition
        {
            get { return OpCodePosition + 1; }
        }

        protected int MaximumArraySize
        {
            get { return 80; }
        }

        protected byte[] RawData
        {
            get
            {
                // Builds a new copy on every read, so writing into the result never changes the
                // packet.
                return Packet.SubArray(RawDataPosition, (Packet.Length - RawDataPosition));
            }
        }
        #endregion
    }
}

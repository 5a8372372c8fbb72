/*
 * Decodes fields from a report received from the device. Byte 0 holds the op code, and every
 * position given to these getters counts from byte 1, where the raw data starts. The fixed-format
 * numbers are read big-endian, while Get<T> goes through BitConverter with a chosen byte order.
 */
using System;
using System.Collections;
using System.Reflection;
using PrivaRex.Utility;

namespace PrivaRex.Device.OpCodes.Helpers
{
    internal class InReport : Report
    {
        #region Init

        public InReport(byte[] data)
        {
            this.data = data;
        }

        #endregion

        #region Ports Values Extractors
       
        public byte GetByte(int position)
        {
            return RawData[position];
        }

        public bool GetBit(int position, int bitPosition)
        {
            // BitArray numbers bits from the least significant, so bitPosition 0 is the byte's
            // lowest bit.
            BitArray arr = new BitArray(new byte[] { RawData[position] });
            return arr.Get(bitPosition);
        }

        public UInt16 GetBitAsInt(int position, int bitPosition)
        {
            var bit = GetBit(position, bitPosition);
            return Convert.ToUInt16(bit);
        }

        public string GetString(int position, int length, Endianness endianness = Endianness.Little)
        {
            var data = RawData.GetBytes(position, length, endianness);
            // TrimEnd drops trailing whitespace, such as the space padding OutReport.Insert writes
            // after short strings.
            return System.Text.Encoding.UTF8.GetString(data).TrimEnd();
        }

        public int GetThreeToInt(int position)
        {
            // Sign-magnitude 24-bit value: the first byte's top bit is the sign, the other 23 bits
            // are the big-endian magnitude. Bytes 80 01 00 hex give 256, negated to -256.
            var res = (RawData[position] & 0x7F) * 256 + RawData[position + 1];
            res = res * 256 + RawData[position + 2];
            if (Convert.ToBoolean((RawData[position] & 0x80)))
                res *= -1;
            return res;
        }

        public float GetFloat(int position)
        {
            // Unsigned big-endian 16-bit value divided by 1000, so bytes 04 D2 hex (1234) give
            // 1.234.
            return (RawData[position] * 256 + RawData[position + 1]) / 1000F;
        }

        public Int16 GetTwoToShort(int position)
        {
            return (Int16)(RawData[position] * 256 + RawData[position + 1]);
        }
        #region Return Any Type

        public T Get<T>(int position, int? size = null, Endianness endianness = Endianness.Little)
        {
            try
            {
                Type type = typeof(T);

                if (!size.HasValue)
                    size = System.Runtime.InteropServices.Marshal.SizeOf(type);

                byte[] returnBytes = RawData.GetBytes(position, size.Value, endianness);
                // Calls the BitConverter method named To plus T's name, such as ToInt32 or
                // ToSingle; a type with no such method, or too few bytes, lands in the catch and
                // is rethrown wrapped.
                return (T)typeof(BitConverter).GetMethod("To" + type.Name, BindingFlags.Static | BindingFlags.Public).Invoke(null, new object[] { returnBytes, 0});
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Error converting '{0}' into '{1}'", RawData.SubArray(position, System.Runtime.InteropServices.Marshal.SizeOf(typeof(T))), typeof(T)), e);
            }
        }

        #endregion

        #endregion
    }
}

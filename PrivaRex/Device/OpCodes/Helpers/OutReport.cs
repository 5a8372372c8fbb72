/*
 * Builds an 80-byte report to send to the device. The op code goes in byte 0 when the op code asks
 * for it; otherwise byte 0 is free for data. Insert positions are absolute indexes into the
 * packet, and numbers are written big-endian. MakeCheckSum covers only the bytes before its
 * position, so it must run after those bytes are written.
 */
using System;
using System.Collections;
using System.Text;
using PrivaRex.Utility;

namespace PrivaRex.Device.OpCodes.Helpers
{
    internal class OutReport : Report
    {
        public OutReport(OpCode opCode)
        {
            data = new Byte[MaximumArraySize];
            // Without an op code the position becomes -1, which makes the inherited
            // RawDataPosition 0.
            if (opCode.UseOpCodeInOutReport)
                data[OpCodePosition] = opCode.OpCodeByte;
            else
                OpCodePosition = -1;
        }

        internal void Trim(int length)
        {
            // Shrinks the packet to the bytes to be sent; everything past length is dropped.
            Array.Resize(ref data, length);
        }

        #region Ports Values Setters

        public void Insert(byte b, int position)
        {
            data[position] = b;
        }

        public void Insert(byte[] arr, int position)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                data[position + i] = arr[i];
            }
        }

        public void Insert(string str, int strLength, int position)
        {
            byte[] strByteArr = Encoding.UTF8.GetBytes(str);

            int i;
            for (i = 0; i < strByteArr.Length; i++)
            {
                data[position + i] = strByteArr[i];
            }

            // Pads with spaces up to strLength, so "AB" with length 4 becomes A, B, space, space;
            // a longer encoding is written in full, not cut.
            for (int j = i; j < strLength; j++)
            {
                data[position + j] = (byte)' ';
            }
        }

        public void Insert(BitArray barr, int position)
        {
            barr.CopyTo(data, position);
        }

        public void InsertShort(Int16 num, int position)
        {
            data[position] = (byte)((num & 0xFF00) / 256);
            data[position + 1] = (byte)(num & 0x00FF);
        }

        public void InsertThreeToInt(int num, int position)
        {
            var numAbs = Math.Abs(num);

            // Inverse of InReport.GetThreeToInt: -256 gives magnitude 256, bytes 00 01 00, and the
            // sign bit then turns the first byte into 80 hex.
            data[position] = (byte)((numAbs) / (Math.Pow(2, 16)));
            data[position + 1] = (byte)((numAbs) / (Math.Pow(2, 8)) - data[position] * (Math.Pow(2, 8)));
            data[position + 2] = (byte)((numAbs) - data[position + 1] * (Math.Pow(2, 8)) - data[position] * (Math.Pow(2, 16)));

            if (num < 0)
                data[position] |= 0x80;
        }

        public void InsertThreeToShort(int num, int position)
        {
            var numAbs = Math.Abs(num);

            // Keeps only the low 16 bits of the magnitude: -300 gives 01 2C, then 81 2C once the
            // sign bit is set.
            byte sec = (byte)((numAbs) / (Math.Pow(2, 16)));
            data[position] = (byte)((numAbs) / 256 - sec * 256);
            data[position + 1] = (byte)((numAbs) - data[position] * 256 - sec * Math.Pow(2, 16));

            if (num < 0)
                data[position] |= 0x80;
        }

        /// <summary>
        /// Adds every byte before position to bank modulo 256, then stores the two's complement, so
        /// those bytes plus the checksum sum to 0 modulo 256. Starting from bank 0, bytes 10 and 20
        /// hex sum to 30, and D0 is stored.
        /// </summary>
        public void MakeCheckSum(int bank, int position)
        { 
            for (int i = 0; i <= position - 1; i++)
            {
                bank += this.data[i];
                if (bank > 255)
                {
                    bank -= 256;
                }
            }

            byte checkSumByte = (byte)(bank);
            if (checkSumByte == 0)
            {
                data[position] = 0;
            }
            else
            {
                data[position] = (byte)(~checkSumByte + 1);
            }
        }

        #endregion
    }
}

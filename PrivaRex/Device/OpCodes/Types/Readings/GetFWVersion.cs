/*
 * Requests op code 0x43 and turns its single answer byte into a firmware version, using each
 * hexadecimal digit of the byte as one part of the version.
 */
using System;

namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetFWVersion : OpCode
    {
        public GetFWVersion(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x43;
            }
        }

        public override int OutReportSize
        {
            get
            {
                return 1;
            }
        }

        public override int InReportRawDataSize
        {
            get
            {
                return 1;
            }
        }

        protected override Helpers.FunctionResult ProcessInReport(Helpers.InReport report)
        {
            string hexDigits, v1, v2;
            byte b = report.GetByte(0);

            // X2 always gives two digits, e.g. 0x05 becomes "05" and version 0.5, so both
            // Substring calls stay in range.
            hexDigits = b.ToString("X2");
            // Both digits are converted to decimal: 0xA4 gives version 10.4.
            v1 = Convert.ToByte(hexDigits.Substring(0, 1), 16).ToString();//first char
            v2 = Convert.ToByte(hexDigits.Substring(1, 1), 16).ToString();//second char

            // The major part comes from the high digit and the minor part from the low digit, each
            // in the range 0 to 15.
            Device.InternalStatus.FirmwareVersion = new Version(string.Format("{0}.{1}", v1, v2));
            return Helpers.FunctionResult.OK;
        }
    }
}

/*
 * Requests op code 0x70 and reads an answer exactly as long as the configuration's tag, decoding
 * it into the device's tag string.
 */
using System.Text;

namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetTag : OpCode
    {
        public GetTag(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x70;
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
                // Tied to TAG_LENGTH, the same length SendConfiguration uses when writing the tag
                // at offset 16.
                return DataStructures.Configuration.TAG_LENGTH;
            }
        }

        protected override Helpers.FunctionResult ProcessInReport(Helpers.InReport report)
        {
            // Decoded from offset 0 over the full tag length with little-endian byte order.
            Device.InternalStatus.Tag = report.GetString(0, DataStructures.Configuration.TAG_LENGTH, Helpers.Endianness.Little);
            return Helpers.FunctionResult.OK;
        }
    }
}

/*
 * Requests op code 0x71 and splits its one-byte answer into six device settings, one bit each,
 * from bit 7 down to bit 2; bits 0 and 1 are not read.
 */
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetFlags : OpCode
    {
        public GetFlags(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x71;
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
            // These bit positions match the ones SendConfiguration sets at offset 10, so a sent
            // configuration reads back into the same fields. Each enum is cast straight from the
            // single bit read.
            Device.InternalStatus.OutputDirection = (eOutputDirection)report.GetBitAsInt(0, 7);
            Device.InternalStatus.BurnOut = (eBurnOut)report.GetBitAsInt(0, 6);
            Device.InternalStatus.Frequency = (eFreq)report.GetBitAsInt(0, 5);
            Device.InternalStatus.Mode = (eMode)report.GetBitAsInt(0, 4);
            Device.InternalStatus.AmbientUnit = (eAmbientUnit)report.GetBitAsInt(0, 3);
            Device.InternalStatus.InputUnit = (eInputUnit)report.GetBitAsInt(0, 2);

            return Helpers.FunctionResult.OK;
        }
    }
}

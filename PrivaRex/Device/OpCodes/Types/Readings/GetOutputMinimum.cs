/*
 * Requests op code 0x34 and stores the two-byte answer, divided by 1000, as the minimum of the
 * device's output range.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetOutputMinimum : OpCode
    {
        public GetOutputMinimum(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x34;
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
                // Two bytes, read from offset 0 as one short before the division.
                return 2;
            }
        }

        protected override Helpers.FunctionResult ProcessInReport(Helpers.InReport report)
        {
            // The device sends thousandths; a raw 4000 becomes 4.0. The float divisor keeps
            // fractions.
            Device.InternalStatus.OutputRange.Minimum = report.GetTwoToShort(0) / 1000F;
            return Helpers.FunctionResult.OK;
        }
    }
}

/*
 * Requests op code 0x35 and stores the two-byte answer, divided by 1000, as the maximum of the
 * device's output range.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetOutputMaximum : OpCode
    {
        public GetOutputMaximum(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x35;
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
                return 2;
            }
        }

        protected override Helpers.FunctionResult ProcessInReport(Helpers.InReport report)
        {
            // Raw thousandths become units, e.g. 20000 becomes 20.0; SendConfiguration multiplies
            // by 1000 again when sending.
            Device.InternalStatus.OutputRange.Maximum = report.GetTwoToShort(0) / 1000F;
            return Helpers.FunctionResult.OK;
        }
    }
}

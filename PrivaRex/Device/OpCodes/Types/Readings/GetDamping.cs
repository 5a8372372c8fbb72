/*
 * Requests op code 0x39 with a one-byte out report and stores the single answer byte as the
 * device's damping setting.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetDamping : OpCode
    {
        public GetDamping(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x39;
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
            // Stored as received, with no conversion; SendConfiguration writes damping back at
            // offset 11 as one byte.
            Device.InternalStatus.Damping = report.GetByte(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

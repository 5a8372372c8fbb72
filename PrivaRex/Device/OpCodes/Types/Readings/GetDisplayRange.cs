/*
 * Requests op code 0x42 with a one-byte out report and reads a four-byte answer holding the
 * display range's minimum and maximum as two shorts.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetDisplayRange : OpCode
    {
        public GetDisplayRange(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x42;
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
                return 4;
            }
        }

        protected override Helpers.FunctionResult ProcessInReport(Helpers.InReport report)
        {
            // Minimum comes from bytes 0 and 1, maximum from bytes 2 and 3, both through the
            // AsShort setters.
            Device.InternalStatus.DisplayRange.MinimumAsShort = report.GetTwoToShort(0);
            Device.InternalStatus.DisplayRange.MaximumAsShort = report.GetTwoToShort(2);
            
            return Helpers.FunctionResult.OK;
        }
    }
}

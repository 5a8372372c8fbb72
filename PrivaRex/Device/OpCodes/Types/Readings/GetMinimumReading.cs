/*
 * Requests op code 0x7a and stores the three-byte answer, unscaled, as the lowest reading held in
 * the device's current readings.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetMinimumReading : OpCode
    {
        public GetMinimumReading(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x7a;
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
                return 3;
            }
        }

        protected override Helpers.FunctionResult ProcessInReport(Helpers.InReport report)
        {
            // Three bytes from offset 0 become one int, with no time stamp set here.
            Device.CurrentReadings.Minimum = report.GetThreeToInt(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

/*
 * Requests op code 0x79 and stores the three-byte answer, unscaled, as the highest reading held in
 * the device's current readings.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetMaximumReading : OpCode
    {
        public GetMaximumReading(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x79;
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
            Device.CurrentReadings.Maximum = report.GetThreeToInt(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

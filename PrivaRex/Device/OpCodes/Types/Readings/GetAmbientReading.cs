/*
 * Requests op code 0x72 with a one-byte out report and stores the three-byte answer as the
 * device's current ambient reading.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetAmbientReading : OpCode
    {
        public GetAmbientReading(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x72;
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
            // The three bytes from offset 0 become one int, stored raw with no scaling or unit
            // conversion.
            Device.CurrentReadings.Ambient = report.GetThreeToInt(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

/*
 * Requests op code 0x78 and stores the three-byte answer as the maximum of the sensor's input
 * range.
 */
namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetInputMaximum : OpCode
    {
        public GetInputMaximum(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x78;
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
            // Stored raw, whereas SendConfiguration multiplies the range by its Divider before
            // sending it.
            Device.InternalSensor.InputRange.Maximum = report.GetThreeToInt(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

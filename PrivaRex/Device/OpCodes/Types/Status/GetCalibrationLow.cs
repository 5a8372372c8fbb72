/*
 * Requests op code 117 (decimal) and stores the three-byte answer as the low calibration factor of
 * the device's sensor.
 */
namespace PrivaRex.Device.OpCodes.Types.Status
{
    internal class GetCalibrationLow : OpCode
    {
        public GetCalibrationLow(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 117;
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
            // Stored raw; GenericSensor treats -8388607 in either calibration factor as not
            // calibrated.
            Device.InternalSensor.CalibrationFactors.Minimum = report.GetThreeToInt(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

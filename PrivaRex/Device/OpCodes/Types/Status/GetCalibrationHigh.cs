/*
 * Asks the device for the high calibration factor. It sends a one-byte report and waits for an
 * answer but no ack, as the base defaults set. The answer must carry exactly three raw bytes,
 * which are stored as the sensor's CalibrationFactors.Maximum.
 */
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.OpCodes.Types.Status
{
    internal class GetCalibrationHigh : OpCode
    {
        public override byte OpCodeByte
        {
            get { return 0x77; }
        }
        public override int OutReportSize
        {
            get { return 1; }
        }
        public override int InReportRawDataSize
        {
            get { return 3; }
        }

        public GetCalibrationHigh(OpCodesManager manager) : base(manager) { }

        protected override FunctionResult ProcessInReport(InReport report)
        {
            // InternalSensor must already exist. If reading it throws, ProccessInReport catches
            // the exception and reports an error.
            Device.InternalSensor.CalibrationFactors.Maximum = report.GetThreeToInt(0);
            return FunctionResult.OK;
        }
    }
}

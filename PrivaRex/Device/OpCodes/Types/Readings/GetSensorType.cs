/*
 * Op code 116 asks the device for its sensor type. The reply's single raw byte goes to
 * GenericSensor.Generate, and the sensor it returns is stored on the device.
 */
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.Sensors;
using PrivaRex.Utility;

namespace PrivaRex.Device.OpCodes.Types.Readings
{
    class GetSensorType : OpCode
    {
        #region Init

        public GetSensorType(OpCodesManager manager)
            : base(manager)
        {
        }

        #endregion

        #region Get/Set

        #region Public Properties

        public override byte OpCodeByte
        {
            get { return 116; }
        }

        public override int OutReportSize
        {
            get { return 1; }
        }

        public override int InReportRawDataSize
        {
            get { return 1; }
        }

        #endregion

        #endregion

        #region Protected Overridden Methods

        protected override FunctionResult ProcessInReport(InReport report)
        {
            // Raw byte 0 is the first byte after the op code in the reply.
            Device.InternalSensor = GenericSensor.Generate(parent.Device, report.GetByte(0));

            return FunctionResult.OK;
        }

        #endregion
    }
}

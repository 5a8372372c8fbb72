/*
 * Op code 115 reads the device's serial number from four raw bytes and reconciles it with the
 * number stored on the device. It stores the first value seen, accepts a new one only while
 * HasChanged is set, and throws on any other mismatch.
 */
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Utility;

namespace PrivaRex.Device.OpCodes.Types.Readings
{
    class GetSerialNumber : OpCode
    {
        #region Init

        public GetSerialNumber(OpCodesManager manager)
            : base(manager)
        {
        }

        #endregion

        #region Get/Set

        /// <summary>
        /// Set elsewhere before an expected serial-number change; the next reply clears it.
        /// </summary>
        public bool HasChanged { get; internal set; }

        #endregion

        #region Public Overridden Methods

        public override byte OpCodeByte
        {
            get { return 115; }
        }

        public override int OutReportSize
        {
            get { return 1; }
        }

        public override int InReportRawDataSize
        {
            get { return 4; }
        }

        #endregion
        #region Protected Overridden Methods

        protected override FunctionResult ProcessInReport(InReport report)
        {
            // Weighted sum of the four bytes: 12, 34, 5 and 67 give 1,200,000 + 34,000 + 500 + 67
            // = 1,234,567.
            int serialNumber = report.GetByte(0) * 100000 +
                               report.GetByte(1) * 1000 +
                               report.GetByte(2) * 100 +
                               report.GetByte(3);

            if (HasChanged)
            {
                // Captured before the update, so the name-changed event carries both the old and
                // the new device text.
                var stringBefore = Device.ToString();

                setDeviceSN(serialNumber);

                Device.Functions.InvokeOnDeviceNameChanged(stringBefore, Device.ToString());

                HasChanged = false;
            }
            else if (Device.InternalStatus.SerialNumber == 0)
            {
                // We reach here only after connect to the device
                setDeviceSN(serialNumber);
            }
            else if (serialNumber != Device.InternalStatus.SerialNumber)
            {
                // Problem: Received wrong device SN
                throw new OpCodeException("Device S\\N has changed.");
            }

            return FunctionResult.OK;
        }

        private void setDeviceSN(int sn)
        {
            Device.InternalStatus.SerialNumber = sn;

            Log.Log.Write(Device.OpCodeManager.DeviceIO, Name, "is: " + Device.ToString());
        }

        #endregion
    }
}

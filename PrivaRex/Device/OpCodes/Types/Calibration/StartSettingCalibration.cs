/*
 * Starts bank 1, then sends a fixed four-byte sequence and checksum in a five-byte report. It
 * waits for neither an ack nor an answer, so Invoke returns OK as soon as SendData succeeds.
 */
using PrivaRex.Device.OpCodes.Helpers;

namespace PrivaRex.Device.OpCodes.Types.Calibration
{
    internal class StartSettingCalibration : OpCode
    {
        private static readonly byte BANK_NUMBER = 1;

        public override byte OpCodeByte
        {
            get { return 0x5A; }
        }
        public override int OutReportSize
        {
            get { return 5; }
        }
        public override int InReportRawDataSize
        {
            get { return 0; }
        }

        public byte Bank { get; private set; }

        #region Constructors
        public StartSettingCalibration(OpCodesManager manager)
            : base(manager)
        {
            SupportsAck = false;
            SupportsAnswer = false;
        }
        #endregion

        #region Override Methods

        public override FunctionResult Invoke(object param = null)
        {
            // Unlike SetCalibration, a failed bank start is returned unchanged here rather than
            // being replaced by the generic Error.
            FunctionResult result = parent.StartSendingConfiguration.Invoke(BANK_NUMBER);

            if (result.IsOK)
                return base.Invoke();
            return result;
        }

        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            report.Insert(new byte[] { 0x81, 0x22, 0xFF, 0xBB }, 0);
            report.MakeCheckSum(BANK_NUMBER, 4);
            return FunctionResult.OK;
        }

        #endregion
    }
}

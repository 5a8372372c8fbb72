/*
 * Writes calibration coefficients A and B to bank 1 in a single ack-only command. Invoke accepts
 * only a Calibration parameter, binds it to the device, starts bank 1 through
 * StartSendingConfiguration and then runs the base send. The 16-byte report holds three fixed
 * header bytes, then A, B and two fixed values in three-byte fields, then the checksum. EndInvoke
 * clears Calibration after every run, so each call must pass the calibration again.
 */
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.DataStructures;
using PrivaRex.Utility;
using eResult = PrivaRex.Device.OpCodes.Helpers.eResult;

namespace PrivaRex.Device.OpCodes.Types.Calibration
{
    internal class SetCalibration : OpCode
    {
        #region Static

        private static readonly byte BANK_NUMBER = 1;

        #endregion

        internal DataStructures.Calibration Calibration { get; set; }

        public override byte OpCodeByte
        {
            get { return 0xA5; }
        }
        public override int OutReportSize
        {
            get { return 16; }
        }
        public override int InReportRawDataSize
        {
            get { return 0; }
        }

        #region Constructors

        public SetCalibration(OpCodesManager manager)
            : base(manager)
        {
            SupportsAck = true;
            SupportsAnswer = false;
            UseOpCodeInOutReport = false;
        }

        #endregion

        #region Override Methods

        public override FunctionResult Invoke(object param = null)
        {
            // A null or wrong-typed parameter, or a failed bank start, returns the generic Error
            // without sending anything.
            if (param != null && param is DataStructures.Calibration)
            {
                Calibration = (DataStructures.Calibration)param;
                Calibration.SetDevice(Device);

                FunctionResult result = parent.StartSendingConfiguration.Invoke(BANK_NUMBER);

                if (result.IsOK)
                    return base.Invoke();
            }
            return FunctionResult.Error;
        }

        protected override void EndInvoke(FunctionResult result)
        {
            Calibration = null;
        }

        /// <summary>
        /// The thrown OpCodeException is converted by the base Invoke into an ERROR result that
        /// carries this message.
        /// </summary>
        protected override FunctionResult CheckParametersExists()
        {
            if (Calibration != null)
                return FunctionResult.OK;
            
            throw new OpCodeException("Calibration configuration object is missing."); 
        }

        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            report.Insert(new byte[]{0x8C, 0x23, 0x22}, 0);

            // The four three-byte fields fill offsets 3–14, and the checksum call takes length 15,
            // one less than OutReportSize.
            report.InsertThreeToInt(Calibration.A, 3);
            report.InsertThreeToInt(Calibration.B, 6);
            report.InsertThreeToInt(0x6FFF, 9);
            report.InsertThreeToInt(0x6FFF, 12);
            report.MakeCheckSum(BANK_NUMBER, 15);

            return FunctionResult.OK;
        }

        #endregion
    }
}

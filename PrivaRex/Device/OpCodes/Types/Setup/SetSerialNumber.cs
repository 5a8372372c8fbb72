/*
 * Sends the device serial number as four bytes and waits only for an ack. Invoke stores a Setup
 * parameter if one is given; otherwise it keeps the Setup from an earlier call. While the report
 * is built, GetSerialNumber is flagged as changed. The serial number is written as decimal digit
 * groups rather than as its binary value.
 */
using System;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.DataStructures;
using eResult = PrivaRex.Device.OpCodes.Helpers.eResult;

namespace PrivaRex.Device.OpCodes.Types.Setup
{
    internal class SetSerialNumber : OpCode
    {
        internal DataStructures.Setup SetupFile { get; private set; }

        public override byte OpCodeByte { get { return 0x44; } }
        public override int OutReportSize { get { return 5; } }
        public override int InReportRawDataSize { get { return 0; } }

        #region Constructors
        public SetSerialNumber(OpCodesManager manager):base(manager) 
        {
            SupportsAck = true;
            SupportsAnswer = false;
        }
        #endregion

        #region Override Methods

        public override FunctionResult Invoke(object param = null)
        {
            if (param != null && param is DataStructures.Setup)
                SetupFile = (DataStructures.Setup)param;

            return base.Invoke(null);
        }

        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            byte[] serialNumber = new byte[4];
            // The substrings read characters 0–6, so the padded string needs at least seven
            // characters. For "1234567", the groups "12", "34", "5" and "67" become bytes 12, 34,
            // 5 and 67.
            string fullSerialNumber = SetupFile.SerialNumber.ToString().PadLeft(Configuration.SERIAL_NUMBER_LENGTH, '0');

            serialNumber[0] = Convert.ToByte(fullSerialNumber.Substring(0, 2));
            serialNumber[1] = Convert.ToByte(fullSerialNumber.Substring(2, 2));
            serialNumber[2] = Convert.ToByte(fullSerialNumber.Substring(4, 1));
            serialNumber[3] = Convert.ToByte(fullSerialNumber.Substring(5, 2));

            report.Insert(serialNumber, 1);
            // The flag is set while the report is built, before the send, so it stays set even if
            // the send or ack then fails.
            UpdateOpCodeGetSN();
            return FunctionResult.OK;
        }

        #endregion

        private void UpdateOpCodeGetSN()
        {
            parent.GetSerialNumber.HasChanged = true;

        }
    }
}

/*
 * Sends a whole device setup as one 36-byte out report, after first announcing bank 1 through
 * StartSendingConfiguration. Invoke stores a Setup parameter when one is given, and the send goes
 * ahead only if that announcement succeeds. The setup must exist and pass Validate, or
 * CheckParametersExists throws. PopulateOutReport fills fixed offsets in order: address at 0,
 * sensor byte at 3, input range at 4 and 7, flags at 10, damping at 11, output range at 12 and 14,
 * tag from 16 and checksum at 35. Any exception while filling is logged and turned into Error.
 */
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.OpCodes;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Utility;
using System;
using System.Collections;

namespace PrivaRex.Device.OpCodes.Types.Setup
{
    internal class SendConfiguration : OpCode
    {
        public SendConfiguration(OpCodesManager manager)
            : base(manager)
        {
            SupportsAck = true;
            SupportsAnswer = false;
            // The report starts directly with the address bytes at offset 0 rather than with
            // OpCodeByte.
            UseOpCodeInOutReport = false;
        }

        internal DataStructures.Setup SetupFile { get; private set; }
        public override byte OpCodeByte
        {
            get
            {
                return 0xA5;
            }
        }

        public override int OutReportSize
        {
            get
            {
                return 36;
            }
        }

        public override int InReportRawDataSize
        {
            get
            {
                return 0;
            }
        }

        public override FunctionResult Invoke(object param = null)
        {
            if (param != null && param is DataStructures.Setup)
            {
                // A null or non-Setup parameter leaves SetupFile as it was, so a later call can
                // resend the last setup.
                SetupFile = (DataStructures.Setup)param;
            }

            // The bank must be acknowledged before the configuration goes out; a failed
            // announcement returns its own result and the configuration is not sent.
            FunctionResult result = parent.StartSendingConfiguration.Invoke(BANK_NUMBER);
            if (result.IsOK)
            {
                return base.Invoke();
            }
            else
            {
                return result;
            }
        }

        protected override FunctionResult CheckParametersExists()
        {
            if (SetupFile != null && SetupFile.Validate())
            {
                return FunctionResult.OK;
            }

            throw new OpCodeException("Setup configuration object is missing.");
        }

        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            try
            {
                addAddress(report);
                addUnitType(report);
                addRange(report);
                addFlags(report);
                addDamping(report);
                addCurrentRange(report);
                addTag(report);
                addCheckSum(report);

                return FunctionResult.OK;
            }
            catch (Exception ex)
            {
                Log.Log.Write("OpCode SendConfiguration", Device, ex);
                return FunctionResult.Error;
            }
        }

        private void addAddress(OutReport report)
        {
            // The third byte stays 0, since new arrays are zero-filled; the three bytes take
            // offsets 0 to 2.
            byte[] addressBytes = new byte[3];
            addressBytes[0] = 0xA0;
            addressBytes[1] = 0x01;
            report.Insert(addressBytes, 0);
        }

        private void addUnitType(OutReport report)
        {
            report.Insert(SetupFile.Sensor.GetByte(), 3);
        }

        private void addRange(OutReport report)
        {
            DataStructures.Range r = SetupFile.Sensor.InputRange;
            // Scaled by the range's Divider and truncated to int, e.g. a maximum of 1.5 with a
            // Divider of 100 sends 150. GetInputMaximum reads the value back without undoing this.
            report.InsertThreeToInt((int)(r.Maximum * r.Divider), 4);
            report.InsertThreeToInt((int)(r.Minimum * r.Divider), 7);
        }

        private void addFlags(OutReport report)
        {
            // Bits 0 and 1 stay false; each setting's nonzero enum value sets its bit, at the
            // positions GetFlags reads.
            BitArray bits = new BitArray(8);

            bits.Set(2, Convert.ToBoolean(SetupFile.InputUnit));
            bits.Set(3, Convert.ToBoolean(SetupFile.AmbientUnit));
            bits.Set(4, Convert.ToBoolean(SetupFile.Mode));
            bits.Set(5, Convert.ToBoolean(SetupFile.Frequency));
            bits.Set(6, Convert.ToBoolean(SetupFile.BurnOut));
            bits.Set(7, Convert.ToBoolean(SetupFile.OutputDirection));
            report.Insert(bits, 10);
        }

        private void addDamping(OutReport report)
        {
            report.Insert(Convert.ToByte(SetupFile.Damping), 11);
        }

        private void addCurrentRange(OutReport report)
        {
            DataStructures.Range r = SetupFile.OutputRange;
            // Output values in units are sent as thousandths, e.g. 4.0 becomes 4000, with any
            // fraction below a thousandth truncated.
            report.InsertThreeToShort((short)(r.Minimum * 1000), 12);
            report.InsertThreeToShort((short)(r.Maximum * 1000), 14);
        }

        private void addTag(OutReport report)
        {
            report.Insert(SetupFile.Tag, DataStructures.Configuration.TAG_LENGTH, 16);
        }

        private void addCheckSum(OutReport report)
        {
            // Called last so every field is already in the report when the checksum is made at
            // offset 35; it uses the same bank number announced in Invoke.
            report.MakeCheckSum(BANK_NUMBER, 35);
        }

        /// <summary>
        /// Must stay nonzero, because StartSendingConfiguration treats bank 0 as missing.
        /// </summary>
        private static readonly byte BANK_NUMBER = 0x01;
    }
}

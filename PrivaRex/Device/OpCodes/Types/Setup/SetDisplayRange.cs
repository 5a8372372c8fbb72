/*
 * Sends the display range minimum and maximum from the setup held by SendConfiguration, and waits
 * only for an ack. SendConfiguration must therefore have been given a setup before this runs.
 */
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.DataStructures;
using eResult = PrivaRex.Device.OpCodes.Helpers.eResult;

namespace PrivaRex.Device.OpCodes.Types.Setup
{
    internal class SetDisplayRange : OpCode
    {
        private DataStructures.Setup SetupFile { get { return parent.SendConfiguration.SetupFile; } }

        public override byte OpCodeByte { get { return 0x41; } }
        public override int OutReportSize { get { return 6; } }
        public override int InReportRawDataSize { get { return 0; } }

        public SetDisplayRange(OpCodesManager manager)
            : base(manager)
        {
            SupportsAck = true;
            SupportsAnswer = false;
        }

        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            // Two-byte values at offsets 1–2 and 3–4 and a zero at offset 5 fill the six-byte
            // report from offset 1 onward.
            report.InsertShort(SetupFile.DisplayRange.MinimumAsShort, 1);
            report.InsertShort(SetupFile.DisplayRange.MaximumAsShort, 3);
            report.Insert((byte)0, 5);
            return FunctionResult.OK;
        }
    }
}

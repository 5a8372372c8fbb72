/*
 * Sends a one-byte report to which PopulateOutReport adds nothing. It waits for an ack but not for
 * an answer, so no reply data is ever parsed.
 */
using PrivaRex.Device.OpCodes.Helpers;

namespace PrivaRex.Device.OpCodes.Types.Actions
{
    internal class UpdateControl : OpCode
    {
        public override byte OpCodeByte
        {
            get { return 0x5A; }
        }
        public override int OutReportSize
        {
            get { return 1; }
        }
        public override int InReportRawDataSize
        {
            get { return 0; }
        }

        #region Constructors

        public UpdateControl(OpCodesManager manager)
            : base(manager) 
        {
            SupportsAck = true;
            SupportsAnswer = false;
        }

        #endregion
    }
}

/*
 * Requests op code 0x38 with a one-byte out report and stores the three-byte answer as the current
 * reading, stamped with the time it was processed.
 */
using System;

namespace PrivaRex.Device.OpCodes.Types.Readings
{
    internal class GetCurrentReading : OpCode
    {
        public GetCurrentReading(OpCodesManager manager)
            : base(manager)
        {

        }

        public override byte OpCodeByte
        {
            get
            {
                return 0x38;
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
            // The time stamp is the host clock when the answer is handled, not a time sent by the
            // device.
            Device.CurrentReadings.TimeStamp = DateTime.Now; 
            Device.CurrentReadings.Current = report.GetThreeToInt(0);
            return Helpers.FunctionResult.OK;
        }
    }
}

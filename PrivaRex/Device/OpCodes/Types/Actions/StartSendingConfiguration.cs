/*
 * Sends a one-byte out report whose op code byte is the bank number given to Invoke, and expects
 * an acknowledgement but no answer data. Invoke accepts only a boxed byte and returns Error for
 * anything else without sending. A bank of 0 is rejected as missing, and EndInvoke clears Bank
 * back to 0, so every send needs a bank passed again.
 */
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Utility;
using System;

namespace PrivaRex.Device.OpCodes.Types.Actions
{
    internal class StartSendingConfiguration : OpCode
    {
        public StartSendingConfiguration(OpCodesManager manager)
            : base(manager)
        {
            SupportsAck = true;
            SupportsAnswer = false;
        }

        /// <summary>
        /// The byte sent is the bank itself, so it reads 0 until Invoke stores a bank.
        /// </summary>
        public override byte OpCodeByte
        {
            get
            {
                return Bank;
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
                return 0;
            }
        }

        public byte Bank { get; private set; }

        public override FunctionResult Invoke(object param = null)
        {
            if (param != null && param is byte)
            {
                Bank = Convert.ToByte(param);
                return base.Invoke();
            }
            else
            {
                return FunctionResult.Error;
            }
        }

        protected override FunctionResult CheckParametersExists()
        {
            // 0 doubles as "not set" because EndInvoke resets Bank to 0, so bank 0 can never be
            // sent.
            if (Bank == 0)
            {
                throw new OpCodeException("Bank number is missing.");
            }

            return FunctionResult.OK;
        }

        protected override void EndInvoke(FunctionResult result)
        {
            Bank = 0;
        }
    }
}

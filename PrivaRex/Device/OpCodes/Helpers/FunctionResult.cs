/*
 * Pairs an outcome code with an optional error message, and offers shared ready-made results for
 * the common outcomes.
 */
namespace PrivaRex.Device.OpCodes.Helpers
{
    public class FunctionResult
    {
        private string errorMessage;

        internal FunctionResult(eResult result)
        {
            Result = result;
        }

        public eResult Result { get; private set; }

        public bool IsOK
        {
            get
            {
                return Result == eResult.OK;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                // Assigning any message, even null, forces the code to ERROR, so a message set
                // through this property never sits beside an OK code.
                Result = eResult.ERROR;
                errorMessage = value;
            }
        }

        public static FunctionResult OK = new FunctionResult(eResult.OK);
        public static FunctionResult Error = new FunctionResult(eResult.ERROR);
        public static FunctionResult Disposed = new FunctionResult(eResult.DISPOSED);
        public static FunctionResult TimeOut = new FunctionResult(eResult.TIME_OUT);
        /// <summary>
        /// These initializers write the field, not the property, so Busy keeps its BUSY code
        /// instead of being switched to ERROR.
        /// </summary>
        public static FunctionResult Busy = new FunctionResult(eResult.BUSY) { errorMessage = "Device is busy." };
        public static FunctionResult UnSupportedDevice = new FunctionResult(eResult.ERROR) { errorMessage = "COM port device is not supported." };

        public override string ToString()
        {
            string str = string.Empty;

            if (IsOK)
                str = "OK";
            else
            {
                // Falls back to the code's name when no message is set, so TimeOut prints "Error:
                // TIME_OUT" and Busy prints "Error: Device is busy.".
                string errorMessage = this.ErrorMessage == null ? this.Result.ToString() : this.ErrorMessage;
                str = string.Format("Error: {0}", errorMessage);
            }

            return str;
        }
    }
}

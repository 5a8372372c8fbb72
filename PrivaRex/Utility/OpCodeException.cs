namespace PrivaRex.Utility
{
    using System;

    using PrivaRex.Device.OpCodes.Helpers;

    /// <summary>
    /// Error for OpCode execution.
    /// </summary>
    public class OpCodeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpCodeException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public OpCodeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpCodeException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="ex">The ex.</param>
        public OpCodeException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpCodeException"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        public OpCodeException(FunctionResult result)
            : base(result.ErrorMessage)
        {
            // Only this constructor sets Result, and the other two leave it null. A null result
            // throws already while its ErrorMessage is read for the base message.
            Result = result;
        }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        public FunctionResult Result { get; private set; }
    }
}

namespace PrivaRex.Utility
{
    using System;

    /// <summary>
    /// The validation exception class.
    /// </summary>
    public class ValidationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}

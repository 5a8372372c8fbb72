namespace PrivaRex.Device.OpCodes
{
    using PrivaRex.Device.OpCodes.Helpers;

    /// <summary>
    /// The op code interface.
    /// </summary>
    internal interface IOpCode
    {
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the command has the acknowledge type.
        /// </summary>
        bool IsAcked { get; }

        /// <summary>
        /// Gets a value indicating whether the command is running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Gets the op code name.
        /// </summary>
        /// <example>
        /// HelloOpCode.
        /// </example>
        string Name { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        void Dispose();

        /// <summary>
        /// Executes the OpCode function calls.
        /// </summary>
        /// <param name="param">
        /// The op code input parameters.
        /// </param>
        /// <returns>
        /// Action result after OpCode execution.
        /// <seealso cref="FunctionResult"/>
        /// </returns>
        FunctionResult Invoke(object param = null);

        #endregion
    }
}

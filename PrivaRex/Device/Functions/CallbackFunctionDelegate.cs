namespace PrivaRex.Device.Functions
{
    using PrivaRex.Device.OpCodes.Helpers;

    /// <summary>
    /// The callback function delegate.
    /// </summary>
    /// <param name="result">
    /// The result.
    /// </param>
    public delegate void CallbackFunctionDelegate(FunctionResult result);
}

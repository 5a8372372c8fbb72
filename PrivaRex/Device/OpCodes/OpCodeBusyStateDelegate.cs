namespace PrivaRex.Device.OpCodes
{
    /// <summary>
    /// The op code busy state delegate.
    /// </summary>
    /// <param name="currentState">
    /// The current state.
    /// </param>
    public delegate void OpCodeBusyStateDelegate(bool currentState);
}

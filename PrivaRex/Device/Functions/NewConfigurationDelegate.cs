namespace PrivaRex.Device.Functions
{
    using PrivaRex.Device.DataStructures;

    /// <summary>
    /// The new configuration delegate.
    /// </summary>
    /// <param name="status">
    /// The status.
    /// </param>
    public delegate void NewConfigurationDelegate(Status status);
}

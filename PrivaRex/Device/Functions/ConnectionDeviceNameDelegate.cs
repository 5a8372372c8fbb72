namespace PrivaRex.Device.Functions
{
    /// <summary>
    /// The connection device name delegate.
    /// </summary>
    /// <param name="state">
    /// The state.
    /// </param>
    /// <param name="oldDeviceName">
    /// The old device name.
    /// </param>
    /// <param name="newDeviceName">
    /// The new device name.
    /// </param>
    public delegate void ConnectionDeviceNameDelegate(bool state, string oldDeviceName, string newDeviceName);
}

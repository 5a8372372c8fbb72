namespace PrivaRex
{
    using PrivaRex.Device;

    /// <summary>
    /// The device connection delegate.
    /// </summary>
    /// <param name="status">
    /// The connection status on the device.
    /// </param>
    /// <param name="device">
    /// The device.
    /// </param>
    public delegate void DeviceConnectionDelegate(eConnectionStatus status, USD2Device device);
}

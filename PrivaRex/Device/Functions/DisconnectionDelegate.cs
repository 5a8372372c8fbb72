namespace PrivaRex.Device.Functions
{
    /// <summary>
    /// The disconnection delegate.
    /// </summary>
    /// <param name="device">
    /// Teh device. 
    /// </param>
    public delegate void DisconnectionDelegate(USD2Device device);
}

namespace PrivaRex
{
    /// <summary>
    /// An enum for the connection status.
    /// </summary>
    public enum eConnectionStatus
    {
        /// <summary>
        /// The connected.
        /// </summary>
        Connected = 0, 

        /// <summary>
        /// The disconnected.
        /// </summary>
        Disconnected = 1
    }
}

namespace PrivaRex.Device.OpCodes.Helpers
{
    /// <summary>
    /// Supported endian types for the op codes.
    /// </summary>
    public enum Endianness
    {
        /// <summary>
        /// Device endian type.
        /// </summary>
        Little = 0, 

        /// <summary>
        /// Big endian type.
        /// </summary>
        Big = 1
    }

    /// <summary>
    /// Represents the result after calling function.
    /// </summary>
    public enum eResult
    {
        /// <summary>
        /// The function was fine.
        /// </summary>
        OK = 0, 

        /// <summary>
        /// The function failed.
        /// </summary>
        ERROR = 1, 

        /// <summary>
        /// The function timed out.
        /// </summary>
        TIME_OUT = 2, 

        /// <summary>
        /// The function is busy so informs about that.
        /// </summary>
        BUSY = 3, 

        /// <summary>
        /// Happens when device is disconnected.
        /// </summary>
        DISPOSED = 4
    }
}

namespace PrivaRex.Device.Sensors.Nickel
{
    /// <summary>
    /// The nickel RTD type.
    /// </summary>
    public enum eNickelType
    {
        /// <summary>
        /// NI-120.
        /// </summary>
        Ni120 = 0, 

        /// <summary>
        /// NI-1000.
        /// </summary>
        Ni1000 = 1, 

        /// <summary>
        /// Ni-Fe 604.
        /// </summary>
        NiFe = 2
    }
}

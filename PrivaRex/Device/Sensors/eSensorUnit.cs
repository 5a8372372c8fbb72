namespace PrivaRex.Device.Sensors
{
    /// <summary>
    /// The sensor unit.
    /// </summary>
    public enum eSensorUnit
    {
        /// <summary>
        /// Temperature.
        /// </summary>
        Temperature = 0, 

        /// <summary>
        /// Ohm.
        /// </summary>
        Ohm = 1, 

        /// <summary>
        /// milivolt.
        /// </summary>
        mV = 2, 

        /// <summary>
        /// Percents.
        /// </summary>
        Percents = 3, 

        /// <summary>
        /// Unset.
        /// </summary>
        Unset = 4
    }
}

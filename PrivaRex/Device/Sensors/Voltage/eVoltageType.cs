namespace PrivaRex.Device.Sensors.Voltage
{
    /// <summary>
    /// The voltage type.
    /// </summary>
    public enum eVoltageType
    {
        /// <summary>
        /// Voltage sensor.
        /// </summary>
        Voltage = 160
    }
}

namespace PrivaRex.Device.Sensors.Potentiometer
{
    /// <summary>
    /// The potentiometer type.
    /// </summary>
    public enum ePotentiometerType
    {
        /// <summary>
        /// Potentiometer with 3 wires.
        /// </summary>
        Pot3 = 200, 

        /// <summary>
        /// Potentiometer with 4 wires.
        /// </summary>
        Pot4 = 0xD0
    }
}

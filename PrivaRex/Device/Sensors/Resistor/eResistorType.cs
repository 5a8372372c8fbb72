namespace PrivaRex.Device.Sensors.Resistor
{
    /// <summary>
    /// The resistor type.
    /// </summary>
    public enum eResistorType
    {
        /// <summary>
        /// Resistor with two wires.
        /// </summary>
        Res2 = 128, 

        /// <summary>
        /// Resistor with three wires.
        /// </summary>
        Res3 = 136, 

        /// <summary>
        /// Resistor with four wires.
        /// </summary>
        Res4 = 144
    }
}

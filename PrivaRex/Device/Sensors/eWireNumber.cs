namespace PrivaRex.Device.Sensors
{
    /// <summary>
    /// The number of wires in the sesnor type.
    /// </summary>
    public enum eWireNumber
    {
        /// <summary>
        /// Two wires.
        /// </summary>
        Two = 2, 

        /// <summary>
        /// Three wires.
        /// </summary>
        Three = 3, 

        /// <summary>
        /// Four wires.
        /// </summary>
        Four = 4
    }
}

namespace PrivaRex.Device.Sensors.PT
{
    /// <summary>
    /// The standard RTD type.
    /// </summary>
    public enum eSTDType
    {
        /// <summary>
        /// STD-385.
        /// </summary>
        STD385 = 0, 

        /// <summary>
        /// STD-392.
        /// </summary>
        STD392 = 1
    }
}

namespace PrivaRex.Device.Sensors.PT
{
    /// <summary>
    /// The PT RTD type.
    /// </summary>
    public enum ePTType
    {
        /// <summary>
        /// PT-50.
        /// </summary>
        PT50 = 0, 

        /// <summary>
        /// PT-100.
        /// </summary>
        PT100 = 1, 

        /// <summary>
        /// PT-500.
        /// </summary>
        PT500 = 2, 

        /// <summary>
        /// PT-1000.
        /// </summary>
        PT1000 = 3
    }
}

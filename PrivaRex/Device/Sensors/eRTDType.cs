namespace PrivaRex.Device.Sensors
{
    /// <summary>
    /// The family RTD type.
    /// </summary>
    public enum eRTDType
    {
        /// <summary>
        /// PT type RTD.
        /// </summary>
        Platinum = 0, 

        /// <summary>
        /// Ni type RTD.
        /// </summary>
        Nickel = 1, 

        /// <summary>
        /// Cu type RTD.
        /// </summary>
        Copper = 2
    }
}

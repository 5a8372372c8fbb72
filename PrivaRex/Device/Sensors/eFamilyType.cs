namespace PrivaRex.Device.Sensors
{
    /// <summary>
    /// The family type.
    /// </summary>
    public enum eFamilyType
    {
        /// <summary>
        /// RTD family.
        /// </summary>
        RTD = 0, 

        /// <summary>
        /// Potentiometer family.
        /// </summary>
        Potentiometer = 1, 

        /// <summary>
        /// Resistor family.
        /// </summary>
        Resistor = 2, 

        /// <summary>
        /// Thermocouple family.
        /// </summary>
        Thermocouple = 3, 

        /// <summary>
        /// Voltage family.
        /// </summary>
        Voltage = 4
    }
}

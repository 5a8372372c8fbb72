namespace PrivaRex.Device.Sensors
{
    using PrivaRex.Device.DataStructures;

    /// <summary>
    /// Interface for the temperature sensor.
    /// </summary>
    public interface ITemperatureSesnor
    {
        /// <summary>
        /// Gets the ambient unit type.
        /// </summary>
        eAmbientUnit TemperatureUnit { get; }
    }
}

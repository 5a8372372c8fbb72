namespace PrivaRex.Device.Sensors
{
    using System;

    /// <summary>
    /// The interface for the sensor family.
    /// </summary>
    internal interface IInterfacer
    {
        /// <summary>
        /// Gets the generic sensor if possible.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="sensorByte">The sensor byte.</param>
        /// <returns>
        /// Instance of <see cref="GenericSensor"/> or null.
        /// </returns>
        GenericSensor CanCreate(USD2Device device, byte sensorByte);

        /// <summary>
        /// Gets the sensor byte.
        /// </summary>
        /// <param name="sensor">The sensor.</param>
        /// <returns>
        /// The sensor byte or 0 if nothing recognized.
        /// </returns>
        byte GetSensorByte(GenericSensor sensor);

        /// <summary>
        /// Checks if the type sensor is this family interface.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// True if supported, otherwise false.
        /// </returns>
        bool SupportsType(Type type);
    }
}

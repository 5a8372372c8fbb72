/*
 * Converts between resistor sensors and a one-byte code equal to the numeric value of
 * eResistorType.
 */
using System;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.Resistor;

namespace PrivaRex.Device.Sensors.Resistor
{
    internal class ResistorInterfacer : IInterfacer
    {
        public static GenericSensor CreateSensor(eWireNumber wire)
        {
            // The wire number's numeric value is read as a resistor type code, with no device
            // attached. A value not defined in eResistorType gives null.
            return new ResistorInterfacer().CanCreate(null, (byte) wire);
        }
        #region Interface Methods

        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            // Any byte converts, so IsDefined decides; undefined codes return null.
            var type = (eResistorType)Enum.ToObject(typeof(eResistorType), sensorByte);
            if (Enum.IsDefined(typeof(eResistorType), type))
            {
                return new Resistor(device, type);
            }
            return null;
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            if (sensor is Resistor)
            {
                // Inverse of CanCreate: the type's numeric value cast to a byte.
                return (byte)(sensor as Resistor).ResistorType;
            }
            throw new Exception("Sensor type is not valid.");
        }

        public bool SupportsType(Type type)
        {
            // Exact type match only; subclasses of Resistor are rejected.
            return type.IsEquivalentTo(SensorType);
        }


        #endregion Interface Methods

        #region Members

        internal static Type SensorType = typeof(Resistor);


        #endregion Members
    }

}

/*
 * Converts between potentiometer sensors and their one-byte code, which is the numeric value of
 * ePotentiometerType.
 */
using System;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.Potentiometer;

namespace PrivaRex.Device.Sensors.Potentiometer
{
    internal class PotentiometerInterfacer : IInterfacer
    {
        #region Interface Methods

        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            // Enum.ToObject accepts any byte, so IsDefined is what rejects codes with no named
            // member. Those codes give null.
            var type = (ePotentiometerType)Enum.ToObject(typeof(ePotentiometerType), sensorByte);
            if (Enum.IsDefined(typeof(ePotentiometerType), type))
            {
                return new Potentiometer(device, type);
            }
            return null;
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            if (sensor is Potentiometer)
            {
                // Inverse of CanCreate: the type's numeric value cast to a byte.
                return (byte)(sensor as Potentiometer).PotentiometerType;
            }
            throw new Exception("Sensor type is not valid.");
        }

        public bool SupportsType(Type type)
        {
            // Exact type match only; subclasses of Potentiometer are rejected.
            return type.IsEquivalentTo(SensorType);
        }


        #endregion Interface Methods

        #region Members

        internal static Type SensorType = typeof(Potentiometer);


        #endregion Members
    }

}

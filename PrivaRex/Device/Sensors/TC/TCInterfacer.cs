/*
 * Converts between thermocouple sensors and a one-byte code equal to the numeric value of eTCType.
 * Decoding builds the concrete TC subclass for each type; encoding just casts the sensor's TCType
 * back to a byte.
 */
using System;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.TC;

namespace PrivaRex.Device.Sensors.TC
{
    public class TCInterfacer : IInterfacer
    {
        #region Interface Methods

        public static GenericSensor Create(eTCType type)
        {
            // Goes through the byte form, so the result has no device and is null when the value
            // is not a defined eTCType.
            return new TCInterfacer().CanCreate(null, (byte) type);
        }

        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            // IsDefined filters out bytes with no named member. A defined type with no case in the
            // switch also ends at the null below.
            var type = (eTCType)Enum.ToObject(typeof(eTCType), sensorByte);
            if (Enum.IsDefined(typeof(eTCType), type))
            {
                switch (type)
                {
                    case eTCType.K: return new TCK(device);
                    case eTCType.J: return new TCJ(device);
                    case eTCType.E: return new TCE(device);
                    case eTCType.T: return new TCT(device);
                    case eTCType.S: return new TCS(device);
                    case eTCType.R: return new TCR(device);
                    case eTCType.N: return new TCN(device);
                    case eTCType.L: return new TCL(device);
                    case eTCType.U: return new TCU(device);
                    case eTCType.B: return new TCB(device);
                    case eTCType.W: return new TCW(device);
                    case eTCType.W3: return new TCW3(device);
                    case eTCType.W5: return new TCW5(device);
                    case eTCType.C: return new TCC(device);
                }

            }
            return null;
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            if (sensor is TC)
            {
                // Inverse of CanCreate: the type's numeric value cast to a byte.
                return (byte)(sensor as TC).TCType;
            }
            throw new Exception("Sensor type is not valid.");
        }

        public bool SupportsType(Type type)
        {
            // The abstract TC itself is rejected; any class derived from it, at any depth, is
            // accepted.
            return type.IsSubclassOf(SensorType);
        }

        #endregion Interface Methods

        #region Members

        internal static Type SensorType = typeof(TC);

        #endregion Members
    }
}

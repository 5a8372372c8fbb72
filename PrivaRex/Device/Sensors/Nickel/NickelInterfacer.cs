/*
 * Maps nickel sensors to and from one-byte sensor codes. CreateSensor builds a sensor from a
 * nickel type and wire number without a device. CanCreate decodes a byte by asking each static
 * Wire table in turn. GetSensorByte encodes a sensor through the table for its NickelType. One
 * Wire instance serves both directions for each type, so a code that decodes to a type and wire
 * encodes back to the same code.
 */
using System;

namespace PrivaRex.Device.Sensors.Nickel
{
    public class NickelInterfacer : IInterfacer
    {
        #region Interface Methods

        /// <summary>
        /// Uses the wire-only constructors, so the sensor has no device attached. An unknown type
        /// gives null.
        /// </summary>
        public static GenericSensor CreateSensor(eNickelType type, eWireNumber wire)
        {
            switch (type)
            {
                case eNickelType.Ni120: return new Nickel120(wire);
                case eNickelType.Ni1000: return new Nickel1000(wire);
                case eNickelType.NiFe: return new NickelFe(wire);
                default:
                    return null;
            }
        }

        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            eWireNumber wire;
            // Tables are tried in the order Ni120, Ni1000, NiFe, and the first match wins. Each
            // attempt overwrites wire.
            if (Ni120.CanCreate(sensorByte, out wire))
            {
                return new Nickel120(device, wire);
            }
            if (Ni1000.CanCreate(sensorByte, out wire))
            {
                return new Nickel1000(device, wire);
            }
            if (NiFe.CanCreate(sensorByte, out wire))
            {
                return new NickelFe(device, wire);
            }
            return null;
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            // A Nickel whose type has no case encodes as 0. Any other sensor class throws.
            if (sensor is Nickel)
            {
                var nickel = sensor as Nickel;
                switch (nickel.NickelType)
                {
                    case eNickelType.Ni120: return Ni120.GetByte(nickel.WireNumber);
                    case eNickelType.Ni1000: return Ni1000.GetByte(nickel.WireNumber);
                    case eNickelType.NiFe: return NiFe.GetByte(nickel.WireNumber);
                    default:
                        return 0;
                }
            }
            throw new Exception("Sensor type is not valid.");
        }

        public bool SupportsType(Type type)
        {
            // Accepts Nickel itself and classes derived directly from it. A class two levels below
            // Nickel fails both checks.
            return type.IsEquivalentTo(SensorType) || type.BaseType.IsEquivalentTo(SensorType);
        }

        #endregion Interface Methods
        #region Members

        /// <summary>
        /// Each table gets three codes. The same instance decodes in CanCreate and encodes in
        /// GetSensorByte, so changing a table changes both directions.
        /// </summary>
        internal static Wire Ni120 = new Wire(32, 40, 48);
        internal static Wire Ni1000 = new Wire(33, 41, 49);
        internal static Wire NiFe = new Wire(34, 42, 50);
        internal static Type SensorType = typeof(Nickel);

        #endregion Members
    }
}

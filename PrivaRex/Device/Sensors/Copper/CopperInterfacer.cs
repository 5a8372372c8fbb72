/*
 * Converts between Copper sensors and sensor bytes through one shared Wire built with the
 * arguments 0, 8 and 16. It creates a Copper sensor for a byte it recognises and returns null
 * otherwise, so GenericSensor.Generate can go on to the next interfacer.
 */
using PrivaRex.Device.DataStructures;
using System;

namespace PrivaRex.Device.Sensors.Copper
{
    internal class CopperInterfacer : IInterfacer
    {
        internal static Wire Copper = new Wire(0, 8, 16);
        internal static Type SensorType = typeof(Copper);

        public static GenericSensor CreateSensor(eWireNumber wire)
        {
            return new Copper(wire);
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            if (sensor is Copper)
            {
                return Copper.GetByte((sensor as Copper).WireNumber);
            }

            // Only Copper instances are given a byte; any other sensor throws here.
            throw new Exception("Sensor type is not valid.");
        }


        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            eWireNumber wire;
            if (Copper.CanCreate(sensorByte, out wire))
            {
                return new Copper(device, wire);
            }

            return null;
        }


        public bool SupportsType(Type type)
        {
            // The type must match exactly, so a subclass of Copper would not be claimed here.
            return type.IsEquivalentTo(SensorType);
        }
    }
}

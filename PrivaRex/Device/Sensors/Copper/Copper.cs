/*
 * Copper temperature sensor on a given number of wires, with a fixed range of -75 to 150 in the
 * device's ambient unit. Its name is "Cu" followed by the wire name, e.g. "Cu 3W" for a wire count
 * of 3, its calibration file name is "COPPER", and its readings divider is 100. Serialization adds
 * nothing beyond the base fields. The temperature unit and range read DeviceConfiguration, so they
 * need a configuration assigned first.
 */
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.OpCodes.Helpers;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.Copper
{
    [Serializable]
    public class Copper : WireSensor, ITemperatureSesnor
    {
        private static string name = "Copper";
        public Copper(USD2Device device, eWireNumber wireNumber)
            : base(device, wireNumber)
        {

        }

        /// <summary>
        /// Leaves DeviceConfiguration null until ChangeDeviceConfiguration or Clone assigns one.
        /// </summary>
        public Copper(eWireNumber wireNumber)
            : this(null, wireNumber)
        {

        }

        public eAmbientUnit TemperatureUnit
        {
            get
            {
                return DeviceConfiguration.AmbientUnit;
            }
        }

        public override string Name
        {
            get
            {
                return string.Format("Cu {0}", base.Name);
            }
        }

        public override DataStructures.Range SensorRange
        {
            get
            {
                // A new range is built on every read, in whatever ambient unit the configuration
                // holds at that moment.
                return new DataStructures.Range(-75, 150, TemperatureUnit);
            }
        }

        internal override string CalibrationFileName
        {
            get
            {
                return name.ToUpper();
            }
        }

        internal override eSensorUnit SensorUnit
        {
            get
            {
                return eSensorUnit.Temperature;
            }
        }

        internal override short CurrentReadingsDevider
        {
            get
            {
                // GenericSensor passes this to the InputRange it creates during construction.
                return 100;
            }
        }

        public Copper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

/*
 * Abstract base for nickel temperature sensors. The concrete subtype passes its eNickelType, which
 * forms both the display name and the calibration file name, so each subtype only has to supply
 * its range. NickelType is serialized after the wire number and the ranges, and read back in the
 * same way.
 */
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.OpCodes.Helpers;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.Nickel
{
    [Serializable]
    public abstract class Nickel : WireSensor, ITemperatureSesnor
    {
        private static string name = "Ni";

        public Nickel(USD2Device device, eNickelType type, eWireNumber wire)
            : base(device, wire)
        {
            NickelType = type;
        }

        internal override eSensorUnit SensorUnit
        {
            get
            {
                return eSensorUnit.Temperature;
            }
        }

        public override string Name
        {
            get
            {
                // Puts a hyphen after "Ni" in the type name, e.g. Ni1000 with a wire count of 3
                // gives "Ni-1000 3W".
                return string.Format("{0} {1}", NickelType.ToString().Replace("Ni", "Ni-"), base.Name);
            }
        }

        internal override short CurrentReadingsDevider
        {
            get
            {
                return 100;
            }
        }

        internal override string CalibrationFileName
        {
            get
            {
                // E.g. NiFe gives "NIFE".
                return NickelType.ToString().ToUpper();
            }
        }

        public eNickelType NickelType { get; private set; }
        /// <summary>
        /// Reads DeviceConfiguration, so it throws while no configuration is assigned.
        /// </summary>
        public eAmbientUnit TemperatureUnit { get { return DeviceConfiguration.AmbientUnit; } }
        public Nickel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            NickelType = (eNickelType)info.GetValue("NickelType", typeof(eNickelType));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NickelType", NickelType);
        }
    }
}

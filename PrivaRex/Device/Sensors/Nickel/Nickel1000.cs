/*
 * Nickel sensor of type Ni1000 with a range of -50 to 160 in the device's ambient unit.
 * Serialization adds no fields beyond Nickel.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.Nickel
{
    [Serializable]
    public class Nickel1000 : Nickel
    {
        public Nickel1000(USD2Device device, eWireNumber wire)
            : base(device, eNickelType.Ni1000, wire)
        {

        }

        public Nickel1000(eWireNumber wire)
            : this(null, wire)
        {
        }

        public override DataStructures.Range SensorRange
        {
            get
            {
                // Reads DeviceConfiguration on every call, so a sensor made with the wire-only
                // constructor throws here until a configuration is assigned.
                return new DataStructures.Range(-50, 160, DeviceConfiguration.AmbientUnit);
            }
        }

        public Nickel1000(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

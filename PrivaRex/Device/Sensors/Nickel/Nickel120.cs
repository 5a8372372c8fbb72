/*
 * Nickel sensor of type Ni120 with a range of -80 to 260 in the device's ambient unit.
 * Serialization adds no fields beyond Nickel.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.Nickel
{
    [Serializable]
    public class Nickel120 : Nickel
    {
        public Nickel120(USD2Device device, eWireNumber wire)
            : base(device, eNickelType.Ni120, wire)
        {
        }

        public Nickel120(eWireNumber wire)
            : this(null, wire)
        {
        }

        public override DataStructures.Range SensorRange
        {
            get
            {
                // Built anew in the current ambient unit on every call; it needs
                // DeviceConfiguration assigned, or it throws.
                return new DataStructures.Range(-80, 260, DeviceConfiguration.AmbientUnit);
            }
        }

        public Nickel120(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

/*
 * Nickel sensor of type NiFe with the widest nickel range here, -200 to 260, in the device's
 * ambient unit. Serialization adds nothing beyond Nickel.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.Nickel
{
    [Serializable]
    public class NickelFe : Nickel
    {
        public NickelFe(USD2Device device, eWireNumber wire)
            : base(device, eNickelType.NiFe, wire)
        {

        }

        public NickelFe(eWireNumber wire)
            : this(null, wire)
        {
        }

        public override DataStructures.Range SensorRange
        {
            get
            {
                // Depends on DeviceConfiguration being assigned, which the wire-only constructor
                // does not do.
                return new DataStructures.Range(-200, 260, DeviceConfiguration.AmbientUnit);
            }
        }

        public NickelFe(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

/*
 * Adds a wire count to the generic sensor. The count forms the base name, such as "3W", which
 * subclasses prefix with their type, and ToString appends a Wires line. WireNumber is serialized
 * after the base fields and restored the same way.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors
{
    public abstract class WireSensor : GenericSensor, ISerializable
    {
        public WireSensor(USD2Device device, eWireNumber wireNumber)
            : base(device)
        {
            WireNumber = wireNumber;
        }

        public eWireNumber WireNumber { get; private set; }

        public override string Name
        {
            get
            {
                // The enum values are the wire counts.
                return string.Format("{0}W", (int)WireNumber);
            }
        }

        public override string ToString()
        {
            // Even when base.ToString returns empty after a failure, the result still holds the
            // Wires line.
            return string.Format("{0}Wires: {1}{2}", base.ToString(), (int)WireNumber, Environment.NewLine);
        }

        public WireSensor(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Read back under the same key that GetObjectData writes.
            WireNumber = (eWireNumber)info.GetValue("WireNumber", typeof(eWireNumber));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("WireNumber", WireNumber);
        }
    }
}

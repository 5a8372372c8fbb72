/*
 * A platinum resistance sensor built on PT with a PT100 element and the STD385 standard, whose
 * only own logic is a fixed measuring range.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.PT
{
    /// <summary>
    /// Platinum 100 sensor to the 385 standard.
    /// </summary>
    [Serializable]
    public class PT100385 : PT
    {
        /// <summary>
        /// The element and standard are fixed here; only the device and wire count come from the
        /// caller.
        /// </summary>
        public PT100385(USD2Device device, eWireNumber wire)
            : base(device, ePTType.PT100, eSTDType.STD385, wire)
        {
        }

        public PT100385(eWireNumber wire)
            : this(null, wire)
        {
        }

        public override DataStructures.Range SensorRange
        {
            get
            {
                // Platinum spans -200 to 850 (IEC 60751) in the device's ambient unit; it needs a
                // configuration.
                return new DataStructures.Range(-200, 850, TemperatureUnit);
            }
        }

        public PT100385(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// No state of its own is written, so the base's data alone restores the sensor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

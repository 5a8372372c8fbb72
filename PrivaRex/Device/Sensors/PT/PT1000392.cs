/*
 * A platinum resistance sensor that hands the PT base a PT1000 element and the STD392 standard and
 * gives the same fixed range as the STD385 variant; everything else is inherited.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.PT
{
    /// <summary>
    /// Platinum 1000 sensor to the 392 standard.
    /// </summary>
    [Serializable]
    public class PT1000392 : PT
    {
        public PT1000392(USD2Device device, eWireNumber wire)
            : base(device, ePTType.PT1000, eSTDType.STD392, wire)
        {
        }

        /// <summary>
        /// Device-less form: the base receives null for the device and the caller's wire count.
        /// </summary>
        public PT1000392(eWireNumber wire)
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

        public PT1000392(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// Delegates wholly to the base, matching the serialization constructor, which reads
        /// nothing extra.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

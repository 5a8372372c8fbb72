/*
 * A PT50 platinum sensor to the STD385 standard: PT does the work, and this class only fixes the
 * element, the standard and the measuring range.
 */
using PrivaRex.Device.DataStructures;
using System;
using System.Runtime.Serialization;

namespace PrivaRex.Device.Sensors.PT
{
    /// <summary>
    /// Platinum 50 sensor to the 385 standard.
    /// </summary>
    [Serializable]
    public class PT50385 : PT
    {
        public PT50385(USD2Device device, eWireNumber wire)
            : base(device, ePTType.PT50, eSTDType.STD385, wire)
        {
        }

        /// <summary>
        /// Chains to the main constructor with a null device.
        /// </summary>
        public PT50385(eWireNumber wire)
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

        /// <summary>
        /// Nothing of its own to read, as GetObjectData writes nothing beyond the base.
        /// </summary>
        public PT50385(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}

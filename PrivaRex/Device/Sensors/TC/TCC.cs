using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    /// <summary>
    /// Thermocouple of type C, adding only its fixed measuring range to the shared TC behaviour.
    /// </summary>
    [Serializable()]
    public class TCC : TC, ISerializable
    {
        #region Init

        public TCC(USD2Device device)
            : base(device, eTCType.C)
        {
        }

        public TCC()
            : this(null)
        {
        }

        #endregion

        #region Get Sensors Properties

        /// <summary>
        /// A new Range is built on each read, in the sensor's current temperature unit.
        /// </summary>
        public override Range SensorRange
        {
            get { return new Range(0F, 2320F, TemperatureUnit); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization constructor; TCC adds no state of its own, so the base restores
        /// everything.
        /// </summary>
        public TCC(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion
    }
}

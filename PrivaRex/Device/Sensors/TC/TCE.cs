using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    /// <summary>
    /// Thermocouple of type E, adding only its fixed measuring range to the shared TC behaviour.
    /// </summary>
    [Serializable()]
    public class TCE : TC, ISerializable
    {
        #region Init

        public TCE(USD2Device device)
            : base(device, eTCType.E)
        {
        }

        public TCE()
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
            get { return new Range(-270F, 1000F, TemperatureUnit); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization constructor; TCE adds no state of its own, so the base restores
        /// everything.
        /// </summary>
        public TCE(SerializationInfo info, StreamingContext context)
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

using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    /// <summary>
    /// Thermocouple of type R, adding only its fixed measuring range to the shared TC behaviour.
    /// </summary>
    [Serializable()]
    public class TCR : TC, ISerializable
    {
        #region Init

        public TCR(USD2Device device)
            : base(device, eTCType.R)
        {
        }

        public TCR()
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
            get { return new Range(-50F, 1768F, TemperatureUnit); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization constructor; TCR adds no state of its own, so the base restores
        /// everything.
        /// </summary>
        public TCR(SerializationInfo info, StreamingContext context)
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

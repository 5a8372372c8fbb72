using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    /// <summary>
    /// Thermocouple of type N, adding only its fixed measuring range to the shared TC behaviour.
    /// </summary>
    [Serializable()]
    public class TCN : TC, ISerializable
    {
        #region Init

        public TCN(USD2Device device)
            : base(device, eTCType.N)
        {
        }

        public TCN()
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
            get { return new Range(-270F, 1300F, TemperatureUnit); }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serialization constructor; TCN adds no state of its own, so the base restores
        /// everything.
        /// </summary>
        public TCN(SerializationInfo info, StreamingContext context)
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

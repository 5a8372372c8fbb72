/*
 * Thermocouple sensor for the W5 type, differing from the base only in the range it reports. Its
 * serialization constructor and GetObjectData just call the base.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    [Serializable()]
    public class TCW5 : TC, ISerializable
    {
        #region Init

        public TCW5(USD2Device device)
            : base(device, eTCType.W5)
        {
        }

        public TCW5()
            : this(null)
        {
        }

        #endregion

        #region Get Sensors Properties

        public override Range SensorRange
        {
            // Range 0 to 2325 in the base's TemperatureUnit, rebuilt on every read.
            get { return new Range(0F, 2325F, TemperatureUnit); }
        }

        #endregion

        #region Serialization

        public TCW5(SerializationInfo info, StreamingContext context)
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

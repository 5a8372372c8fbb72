/*
 * Thermocouple sensor for the W3 type, built with or without a device. Its only own behavior is
 * the range below; saving and loading go entirely through the TC base.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    [Serializable()]
    public class TCW3 : TC, ISerializable
    {
        #region Init

        public TCW3(USD2Device device)
            : base(device, eTCType.W3)
        {
        }

        public TCW3()
            : this(null)
        {
        }

        #endregion

        #region Get Sensors Properties

        public override Range SensorRange
        {
            // Range 0 to 2320 in the base's TemperatureUnit, rebuilt on every read.
            get { return new Range(0F, 2320F, TemperatureUnit); }
        }

        #endregion

        #region Serialization

        public TCW3(SerializationInfo info, StreamingContext context)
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

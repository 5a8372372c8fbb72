/*
 * Abstract base for thermocouple sensors, keyed by eTCType. The type drives the short Name, the
 * longer ToStringName and the calibration file name. The temperature unit is read from
 * DeviceConfiguration. The type is the one value this class adds to serialization.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.TC
{
    [Serializable]
    public abstract class TC : GenericSensor, ITemperatureSesnor
    {
        #region Constructor

        public TC(USD2Device device, eTCType type) : base(device) { TCType = type; }

        #endregion Constructor

        #region Properties

        internal override eSensorUnit SensorUnit
        {
            get { return eSensorUnit.Temperature; }
        }

        /// <summary>
        /// The C# literal holds a single backslash, so names read like T\C Type K.
        /// </summary>
        public static String NAME = "T\\C";

        public static String FULL_NAME = "Thermocouple";

        public override string Name
        {
            get { return String.Format("{0} Type {1}", NAME, TCType.ToString()); }
        }

        protected override String ToStringName
        {
            get { return String.Format("{0} Type {1}", FULL_NAME, TCType.ToString()); }
        }

        internal override short CurrentReadingsDevider
        {
            get { return 100; }
        }

        internal override String CalibrationFileName
        {
            // The bare enum name, for example "K" for eTCType.K.
            get { return TCType.ToString(); }
        }

        public eTCType TCType { get; private set; }

        #endregion Properties

        #region ITemperatureSensor

        public eAmbientUnit TemperatureUnit
        {
            get
            {
                // Not stored or serialized with the sensor; it is read from DeviceConfiguration on
                // each access.
                return DeviceConfiguration.AmbientUnit;
            }
        }

        #endregion

        #region ISerializable

        public TC(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the "TCType" entry written in GetObjectData.
            TCType = (eTCType)info.GetValue("TCType", typeof(eTCType));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("TCType", TCType);
        }

        #endregion
    }
}

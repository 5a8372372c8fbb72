/*
 * Abstract base for PT sensors that adds a PT type and an STD type to a wire sensor. From these
 * two values it derives the display name and the calibration file name. It reports readings as
 * temperature in the unit from DeviceConfiguration. It serializes both values alongside the base
 * data.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.PT
{
    [Serializable]
    public abstract class PT : WireSensor, ITemperatureSesnor
    {
        #region Constructor

        public PT(USD2Device device, ePTType type, eSTDType std, eWireNumber wire)
            : base(device, wire)
        {
            PTType = type;
            STDType = std;
        }

        #endregion

        #region Properties

        internal override eSensorUnit SensorUnit
        {
            get { return eSensorUnit.Temperature; }
        }

        public override string Name
        {

            // For PT100 with STD385 this gives "Pt-100 <base name> (385)": "PT" becomes "Pt-" and
            // "STD" is dropped.
            get { return String.Format("{0} {1} ({2})", PTType.ToString().Replace("PT", "Pt-"), base.Name, STDType.ToString().Replace("STD", "")); }
        }

        internal override short CurrentReadingsDevider
        {
            get { return 100; }
        }

        internal override string CalibrationFileName
        {
            // Substring(3) drops the first three characters of the STD name, so STD385 gives
            // "PT10385". The file depends only on the standard, not on PTType.
            get { return String.Format("PT10{0}", STDType.ToString().Substring(3)); }
        }

        public ePTType PTType { get; private set; }

        public eSTDType STDType { get; private set; }

        #endregion

        #region ITemperatureSensor

        public eAmbientUnit TemperatureUnit
        {
            get
            {
                // Not stored on the sensor and not serialized here; it is read from
                // DeviceConfiguration on each access.
                return DeviceConfiguration.AmbientUnit;
            }
        }

        #endregion

        #region ISerializable

        public PT(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The keys must match those written in GetObjectData. The base constructor restores
            // base state before these lines run.
            PTType = (ePTType)info.GetValue("PTType", typeof(ePTType));
            STDType = (eSTDType)info.GetValue("STDType", typeof(eSTDType));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("PTType", PTType);
            info.AddValue("STDType", STDType);
        }

        #endregion
    }
}

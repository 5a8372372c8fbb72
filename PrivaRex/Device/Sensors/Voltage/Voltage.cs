/*
 * Maps a sensor byte to a millivolt input sensor and back. VoltageInterfacer accepts a byte only
 * when it is a defined eVoltageType value and builds a Voltage from it, and GetSensorByte returns
 * that value. Voltage reports a fixed range, the mV unit, a divider of 1000 and its calibration
 * file name, and it serializes its voltage type.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.Voltage
{
    internal class VoltageInterfacer : IInterfacer
    {
        internal static Type SensorType = typeof(Voltage);

        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            // Enum.ToObject accepts any byte, so IsDefined is what rejects unknown codes, which
            // return null instead of throwing.
            var voltageType = (eVoltageType)Enum.ToObject(typeof(eVoltageType), sensorByte);

            if (Enum.IsDefined(typeof(eVoltageType), voltageType))
                return new Voltage(device, voltageType);
            else
                return null;
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            if (sensor is Voltage)
            {
                return (byte)(sensor as Voltage).VoltageType;
            }

            throw new Exception("Sensor type is not valid.");
        }

        public bool SupportsType(Type type)
        {
            // Matches Voltage itself; a type derived from Voltage is not equivalent and gives
            // false.
            return type.IsEquivalentTo(SensorType);
        }
    }

    [Serializable()]
    public class Voltage : GenericSensor, ISerializable
    {
        private static string name = "Voltage";

        #region Init

        public Voltage(USD2Device device, eVoltageType type)
            : base(device)
        {
            VoltageType = type;
        }

        public Voltage(eVoltageType type)
            : this(null, type)
        {
        }

        #endregion

        #region Get Sensors Properties

        public override string Name
        {
            get { return string.Format("{0} (mV)", name); }
        }

        public override Range SensorRange
        {
            // Range -145 to 145, built without a unit argument.
            get { return new Range(-145F, 145F); }
        }

        #endregion

        #region Get/Set

        public eVoltageType VoltageType { get; private set; }

        #endregion

        #region Private Properties

        internal override string CalibrationFileName
        {
            get { return "MV"; }
        }

        internal override eSensorUnit SensorUnit
        {
            get { return eSensorUnit.mV; }
        }

        internal override short CurrentReadingsDevider
        {
            get { return 1000; }
        }

        #endregion

        #region Serialization

        public Voltage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the same key GetObjectData writes, so renaming either side stops saved sensors
            // from loading.
            VoltageType = (eVoltageType)info.GetValue("VoltageType", typeof(eVoltageType));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("VoltageType", VoltageType);
        }

        #endregion
    }
}

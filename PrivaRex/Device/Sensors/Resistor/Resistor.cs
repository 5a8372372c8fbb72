/*
 * Resistor sensor holding only its eResistorType. It is measured in ohms over a fixed 0 to 2000
 * range and uses the calibration file "RES". The type is the single field it adds to
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.Resistor
{
    [Serializable]
    public class Resistor : GenericSensor, ISerializable
    {
        #region Constructor

        public Resistor(USD2Device device, eResistorType type) : base(device)
        {
            ResistorType = type;
        }

        public Resistor(eResistorType type) : this(null, type) { }

        #endregion Constructor

        public eResistorType ResistorType { get; private set; }

        public override string Name
        {
            // Strips "Res" from the type name, so a member named Res100 would show as "Resistor
            // 100W".
            get { return String.Format("{0} {1}W", name, this.ResistorType.ToString().Replace("Res","")); }
        }

        public override Range SensorRange
        {
            get { return new Range(0, 2000); }
        }

        internal override String CalibrationFileName
        {
            get { return "RES"; }
        }

        internal override eSensorUnit SensorUnit
        {
            get { return eSensorUnit.Ohm; }
        }

        internal override short CurrentReadingsDevider
        {
            get { return 100; }
        }
        #region Serializable

        public Resistor(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the same key that GetObjectData writes. The base constructor restores base
            // fields first.
            ResistorType = (eResistorType)info.GetValue("ResistorType", typeof(eResistorType));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ResistorType", ResistorType);
        }
        #endregion //Serializable
        #region Members
        private static string name = "Resistor";
        #endregion //Members
    }
}

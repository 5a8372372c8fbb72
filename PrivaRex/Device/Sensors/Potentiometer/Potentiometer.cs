/*
 * Potentiometer sensor whose only own state is its ePotentiometerType. It reports percent readings
 * over a fixed 0 to 100 range and uses the calibration file name "pot". The type is written by
 * GetObjectData and read back by the ISerializable constructor.
 */
using System;
using System.Runtime.Serialization;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors.Potentiometer
{
    [Serializable]
    public class Potentiometer : GenericSensor, ISerializable
    {
        #region Constructor

        public Potentiometer(USD2Device device, ePotentiometerType type) : base(device)
        {
            PotentiometerType = type;
        }

        /// <summary>
        /// Passes a null device to the main constructor.
        /// </summary>
        public Potentiometer(ePotentiometerType type) : this(null, type) { }

        #endregion Constructor
        #region Properties

        public override string Name
        {
            // Inserts a space after "Pot" and appends "W", so a member named Pot10 would show as
            // "Pot 10W".
            get { return String.Format("{0}W", this.PotentiometerType.ToString().Replace("Pot","Pot ")); }
        }

        public override Range SensorRange
        {
            get { return new Range(0, 100); }
        }

        public ePotentiometerType PotentiometerType { get; private set; }

        #endregion Properties
        internal override String CalibrationFileName
        {
            get { return "pot"; }
        }


        internal override short CurrentReadingsDevider
        {
            get { return 100; }
        }

        internal override eSensorUnit SensorUnit
        {
            get { return eSensorUnit.Percents; }
        }

        #region Overrides

        public override string ToString()
        {
            // Prints the type's numeric value plus 3, so a type with value 2 shows as "Pot: 5",
            // followed by a line break.
            return String.Format("{0}Pot: {1}{2}", base.ToString(), (int)PotentiometerType + 3, Environment.NewLine);
        }

        #endregion
        #region Members
        private static string name = "Potentiometer";
        #endregion //Members
        #region Serializable

        public Potentiometer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the "PotentiometerType" entry written by GetObjectData. The base
            // constructor restores base fields before this line runs.
            PotentiometerType = (ePotentiometerType)info.GetValue("PotentiometerType", typeof(ePotentiometerType));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("PotentiometerType", PotentiometerType);
        }
        #endregion //Serializable
    }
}

/*
 * Base of all sensors: holds the input range, the calibration factors and the device configuration
 * that decides the shown unit, plus a list of seven interfacers that convert between sensor bytes
 * and sensor objects. Generate turns a byte into a sensor by asking the interfacers in list order,
 * and GetByte goes the other way. Only InputRange and CalibrationFactors are serialized; the
 * configuration is not, so it has to be assigned again afterwards, as Clone does. ToString waits
 * on an event that assigning a configuration sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;

using PrivaRex.Device.OpCodes;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.Sensors.Copper;
using PrivaRex.Device.Sensors.Nickel;
using PrivaRex.Device.Sensors.Potentiometer;
using PrivaRex.Device.Sensors.PT;
using PrivaRex.Device.Sensors.Resistor;
using PrivaRex.Device.Sensors.TC;
using PrivaRex.Device.Sensors.Voltage;
using PrivaRex.Utility;

using System.Runtime.Serialization;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors
{
    [Serializable] 
    public abstract class GenericSensor : ISerializable, ICloneable
    {
        public static readonly string TemperatureUnitString = "°";

        private DataStructures.Configuration deviceConfiguration;
        /// <summary>
        /// Sentinel for an unset calibration factor; either factor equal to it makes
        /// CalibrationFactorsExists false.
        /// </summary>
        private static readonly int NotCalibrated = -8388607;

        /// <summary>
        /// Order matters: Generate returns the first interfacer that accepts a byte, so an earlier
        /// entry wins any byte that two of them accept.
        /// </summary>
        internal static List<IInterfacer> Interfacers = new List<IInterfacer>
        {
            new CopperInterfacer(),
            new NickelInterfacer(),
            new PotentiometerInterfacer(),
            new PTInterfacer(),
            new ResistorInterfacer(),
            new TCInterfacer(),
            new VoltageInterfacer()
        };

        public abstract string Name { get; }
        internal abstract string CalibrationFileName { get; }
        internal abstract short CurrentReadingsDevider { get; }
        internal abstract eSensorUnit SensorUnit { get; }
        public abstract DataStructures.Range SensorRange { get; }
        
        /// <summary>
        /// Lets ToString wait for a device configuration to be assigned.
        /// </summary>
        private ManualResetEventSlim mre = new ManualResetEventSlim();
        /// <summary>
        /// A null device leaves DeviceConfiguration null; Unit then throws unless the sensor's unit
        /// is Percents.
        /// </summary>
        internal GenericSensor(USD2Device device)
        {
            if (device != null)
            {
                DeviceConfiguration = device.InternalStatus;
            }

            // initialize calls the abstract CurrentReadingsDevider from this constructor, before
            // any subclass constructor body has run, so overrides must not depend on fields the
            // subclass sets.
            initialize();
        }

        private void initialize()
        {
            // The input range is built from the sensor's readings divider, e.g. 100 for copper and
            // nickel.
            InputRange = new DataStructures.Range(CurrentReadingsDevider);
            CalibrationFactors = new DataStructures.Range();
        }

        public string Unit
        {
            get
            {
                // Percent takes precedence over every other unit, whether the sensor itself reads
                // percent or the device input unit is set to percentage.
                if (SensorUnit == eSensorUnit.Percents || DeviceConfiguration.InputUnit == eInputUnit.Percentage)
                {
                    return "%";
                }

                switch (SensorUnit)
                {
                    case eSensorUnit.Temperature:
                        // The degree sign followed by the ambient unit enum's name.
                        return TemperatureUnitString + DeviceConfiguration.AmbientUnit.ToString();
                    default:
                        return SensorUnit.ToString();
                }
            }
        }

        internal DataStructures.Range CalibrationFactors { get; set; }
        internal bool CalibrationFactorsExists { get { return CalibrationFactors.Minimum != NotCalibrated && CalibrationFactors.Maximum != NotCalibrated; } }
        
        protected virtual string ToStringName
        {
            get
            {
                return Name;
            }
        }
        
        internal DataStructures.Configuration DeviceConfiguration 
        { 
            get
            {
                return deviceConfiguration;
            }
            set
            {
                deviceConfiguration = value;
                // Releases a ToString call blocked in Wait; a manual reset event stays set after
                // this.
                if (mre != null)
                {
                    mre.Set();
                }
            }
        }

        public DataStructures.Range InputRange { get; set; }

        public void ChangeDeviceConfiguration(DataStructures.Configuration configuration)
        {
            DeviceConfiguration = configuration;
        }

        /// <summary>
        /// Returns the first match in interfacer order; a byte that no interfacer accepts gives an
        /// Unidentified sensor, never null.
        /// </summary>
        internal static GenericSensor Generate(USD2Device device, byte sensorByte)
        {
            GenericSensor res;
            foreach (var item in Interfacers)
            {
                res = item.CanCreate(device, sensorByte);
                if (res != null)
                {
                    return res;
                }
            }

            return new Sensors.Unidentified(device);
        }

        internal byte GetByte()
        {
            // SingleOrDefault throws if two interfacers claim the type; if none do, GetSensorByte is
            // called on null and throws.
            return Interfacers.SingleOrDefault(item => item.SupportsType(this.GetType())).GetSensorByte(this);
        }

        /// <summary>
        /// Short-circuits: a failing minimum skips the maximum check and keeps its own message;
        /// when the minimum passes, errorMessage ends up as the maximum check's message, or empty.
        /// </summary>
        internal bool ValidateInputRange(out string errorMessage)
        {
            return ValidateInputMinimum(out errorMessage) && ValidateInputMaximum(out errorMessage);
        }

        internal bool ValidateInputMinimum(out string errorMessage)
        {
            bool res = true;
            errorMessage = string.Empty;

            // A value equal to SensorRange.Minimum passes; only values below it fail. SensorRange
            // is fetched again for the message.
            if (InputRange.Minimum < SensorRange.Minimum)
            {
                errorMessage = string.Format("Must be greater than: {0}", SensorRange.Minimum);
                res = false;
            }

            return res;
        }

        internal bool ValidateInputMaximum(out string errorMessage)
        {
            bool res = true;
            errorMessage = string.Empty;

            // A value equal to SensorRange.Maximum passes; only values above it fail.
            if (InputRange.Maximum > SensorRange.Maximum)
            {
                errorMessage = string.Format("Must be smaller than: {0}", SensorRange.Maximum);
                res = false;
            }

            return res;
        }

        public override string ToString()
        {
            try
            {
                if (DeviceConfiguration == null)
                {
                    // Blocks until DeviceConfiguration is set, for up to an op code's time out; with
                    // none set by then the unit cannot be shown and the result is empty.
                    mre.Wait(OpCode.TIME_OUT);
                    // A fresh, unset event replaces the old one, so a later call made while the
                    // configuration is still null waits again.
                    mre = new ManualResetEventSlim();
                }
                return string.Format("Name: {0}{1}Range: {2}{1}Unit: {3}{1}", ToStringName, Environment.NewLine, this.SensorRange, Unit);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sensors are compared by Name alone, so two sensors of the same type and wire count are
        /// equal even if their ranges differ; any object that is not a sensor falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GenericSensor)
            {
                return Equals((obj as GenericSensor).Name);
            }
            else
            {
                return base.Equals(obj);
            }
        }
        /// <summary>
        /// Only this overload compares with a name; a string passed as object goes to
        /// Equals(object) and gives false.
        /// </summary>
        public bool Equals(string name)
        {
            return Name.Equals(name);
        }

        /// <summary>
        /// DeviceConfiguration is not restored here and stays null until it is assigned again.
        /// </summary>
        public GenericSensor(SerializationInfo info, StreamingContext context)
        {
            InputRange = (DataStructures.Range)info.GetValue("InputRange", typeof(DataStructures.Range));
            CalibrationFactors = (DataStructures.Range)info.GetValue("CalibrationFactors", typeof(DataStructures.Range));
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InputRange", InputRange);
            info.AddValue("CalibrationFactors", CalibrationFactors);
        }

        /// <summary>
        /// The configuration is assigned after the deep clone, so the clone refers to the same
        /// configuration object as the original, and this also sets the clone's event.
        /// </summary>
        public object Clone()
        {
            GenericSensor res = this.DeepClone();
            res.DeviceConfiguration = this.DeviceConfiguration;

            return res;
        }
    }
}

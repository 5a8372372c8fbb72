/*
 * Adds a sensor to the base configuration for saving and loading setups. The Sensor setter links
 * the sensor back to this setup, and calibration tables are looked up by the sensor's calibration
 * file name. Input-range checks run ValidateMinMax before asking the sensor.
 */
namespace PrivaRex.Device.DataStructures
{
	using System;
	using System.Runtime.Serialization;
	using PrivaRex.Device.Sensors;
	using PrivaRex.Device.Calibration;

	/// <summary>
	/// Setup class, contain setup device information for saving or loading settings
	/// </summary>
	[Serializable]
	public class Setup : Configuration, ISerializable
	{
		#region Members

		private GenericSensor sensor;

		#endregion

		#region Constructors

		public Setup()
		{
		}

		#endregion

		#region Properties

		public GenericSensor Sensor
		{
			get
			{
				return sensor;
			}
			set
			{
				sensor = value;
				// Every assignment, including the one during deserialization, points the sensor's
				// DeviceConfiguration at this setup; a null value throws here.
				sensor.DeviceConfiguration = this;
			}
		}

		internal CalibrationFile Calibration
		{
			get
			{
				// The result is not stored; each access goes through the table cache, which builds
				// the file the first time a name is used.
				return Device.Calibration.CalibrationTables.GetFile(Sensor.CalibrationFileName);
			}
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Validated setup .
		/// </summary>
		/// <returns></returns>
		public override bool ValidateAndThrow()
		{
			try
			{
				string msg;
				// Any exception, such as the ValidationException for damping, becomes false, so
				// this never throws.
				return (base.ValidateAndThrow() && ValidateInputRange(this, out msg));
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region Methods

		public static bool ValidateInputRange(Setup setup, out string errorMessage)
		{
			// If the minimum is not below the maximum, the sensor is never asked; otherwise the
			// sensor's message replaces the min/max one.
			return ValidateMinMax(setup.Sensor.InputRange, out errorMessage) && setup.Sensor.ValidateInputRange(out errorMessage);
		}

		public static bool ValidateInputMinimum(Setup setup, out string errorMessage)
		{
			return ValidateMinMax(setup.Sensor.InputRange, out errorMessage) && setup.Sensor.ValidateInputMinimum(out errorMessage);
		}

		public static bool ValidateInputMinimum(Setup setup)
		{
			string errorMessage;
			return ValidateInputMinimum(setup, out errorMessage);
		}

		public static bool ValidateInputMaximum(Setup setup, out string errorMessage)
		{
			return ValidateMinMax(setup.Sensor.InputRange, out errorMessage) && setup.Sensor.ValidateInputMaximum(out errorMessage);
		}

		public static bool ValidateInputMaximum(Setup setup)
		{
			string errorMessage;
			return ValidateInputMaximum(setup, out errorMessage);
		}
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Check for configuration equality.
		/// </summary>
		/// <param name="obj">Another Configuration.</param>
		/// <returns>Returns true if device configurations are equal.</returns>
		public override bool Equals(object obj)
		{
			if (obj is Setup)
			{
				Setup setup = obj as Setup;
				// base.Equals also requires the other setup to pass Validate.
				return (base.Equals(obj) && Sensor.Equals(setup.Sensor));
			}
			else
				return base.Equals(obj);
		}

		#endregion

		#region Implement Interface ISerializable

		public Setup (SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The value is assigned through the property so the restored sensor is linked back to
			// this instance.
			Sensor = (GenericSensor)info.GetValue("Sensor", typeof(GenericSensor));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Sensor", this.Sensor);
			base.GetObjectData(info, context);
		}

		#endregion
	}
}

namespace PrivaRex.Device.DataStructures
{
	using System;
	using System.Runtime.Serialization;
	using PrivaRex.Utility;
	using PrivaRex.Device.Sensors;
	using System.Security;

	/// <summary>
	/// Readings struct
	/// </summary>
	[Serializable]
	public class Readings : ISerializable, ICloneable
	{
		#region Members

		/// <summary>
		/// The device reports this raw value when in burn-out instead of a reading.
		/// </summary>
		private static readonly int BURN_OUT = 8388607; //0x7FFFFF
		private static readonly int MINIMUM_NO_READINGS = 4194303; //0x3FFFFF
		private static readonly int MAXIMUM_NO_READINGS = 12582911; //0xBFFFFF
		/// <summary>
		/// Minimum is larger than maximum, which looks like initial values for a running min/max
		/// search.
		/// </summary>
		public static readonly int MINIMUM_VALUE = 19000;
		public static readonly int MAXIMUM_VALUE = -2000;

		private USD2Device device;
		private float current;
		private float ambient;
		private float minimum;
		private float maximum;

		#endregion

		#region Constructors

		internal Readings(USD2Device device)
		{
			this.device = device;
			BurnOut = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the readings Time Stamp.
		/// </summary>
		public DateTime TimeStamp { get; internal set; }

		/// <summary>
		/// Gets of sets whether the readings are vaild.
		/// </summary>
		public bool IsValid { get; internal set; }
		/// <summary>
		/// Gets or sets the Current device reading i mA*1000.
		/// </summary>
		public float Current
		{
			get
			{
				// During burn-out, Current returns 0 while the last good raw value is kept.
				if (BurnOut)
					return 0;

				return current / device.InternalSensor.CurrentReadingsDevider;
			}
			internal set
			{
				// Burn-out is detected on the truncated raw value before any scaling.
				if ((int)value == BURN_OUT)
				{
					BurnOut = true;
					return;
				}
				
				current = value;
				BurnOut = false;
			}
		}

		/// <summary>
		/// Gets a a bool value indicating whether the device is BurnOut.
		/// </summary>
		public bool BurnOut { get; internal set; }

		/// <summary>
		/// Gets or sets the internal temperature.
		/// </summary>
		public float Ambient
		{
			// The raw value is in hundredths of a degree, e.g. 2350 gives 23.5.
			get { return ambient / 100; }
			internal set { ambient = value; }
		}

		/// <summary>
		/// Gets the temperature unit.
		/// </summary>
		public string AmbientUnit
		{
			get { return string.Format("{0}{1}", GenericSensor.TemperatureUnitString, this.device.Properties.AmbientUnit); }
		}

		/// <summary>
		/// Gets or sets the miniimum reading since device measured.
		/// </summary>
		public float Minimum
		{
			get { return minimum / device.InternalSensor.CurrentReadingsDevider; }
			internal set { minimum = value; }
		}

		public bool MinimumNoReading
		{
			// Compares the raw stored value, so the sentinel must be set before any scaling.
			get { return minimum == MINIMUM_NO_READINGS; }
		}

		/// <summary>
		/// Gets or sets the maxinmum reading since device measured.
		/// </summary>
		public float Maximum
		{
			get { return maximum / device.InternalSensor.CurrentReadingsDevider; }
			internal set { maximum = value; }
		}

		public bool MaximumNoReading
		{
			get { return maximum == MAXIMUM_NO_READINGS; }
		}
		#endregion

		#region OVerriden Methods

		/// <summary>
		/// Returns readings value as formatted string.
		/// </summary>
		/// <returns>Readings as formatted string.</returns>
		public override string ToString()
		{
			return string.Format("Current: {0}, Min\\Max: {1}-{2}, Ambient: {3}", Current, Minimum, Maximum, Ambient);
		}

		public object Clone()
		{
			// The device is not serialized, so the clone is linked back to the same device by
			// hand.
			var clone = this.DeepClone<Readings>();
			clone.device = device;
			return clone;
		}

		#endregion

		#region Implement Interface ISerializable

		/// <summary>
		/// The device is not restored here; until it is set, Current, Minimum and Maximum throw on
		/// null.
		/// </summary>
		public Readings(SerializationInfo info, StreamingContext context)
		{
			current = (float)info.GetValue("current", typeof(float));
			ambient = (float)info.GetValue("ambient", typeof(float));
			minimum = (float)info.GetValue("minimum", typeof(float));
			maximum = (float)info.GetValue("maximum", typeof(float));
			BurnOut = (bool)info.GetValue("BurnOut", typeof(bool));
			IsValid = (bool)info.GetValue("IsValid", typeof(bool));
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("current", this.current);
			info.AddValue("ambient", this.ambient);
			info.AddValue("minimum", this.minimum);
			info.AddValue("maximum", this.maximum);
			info.AddValue("BurnOut", this.BurnOut);
			info.AddValue("IsValid", this.IsValid);
		}

		#endregion
	}
}

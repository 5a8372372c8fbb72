/*
 * Stores a minimum and a maximum as floats, and the public setters divide the given value by
 * Divider. With divider 10, setting 250 stores 25. Set and ChangeAmbientUnit write the fields
 * directly, and serialization keeps the divider and both stored values.
 */
namespace PrivaRex.Device.DataStructures
{
	using System;
	using System.Runtime.Serialization;
	using PrivaRex.Utility;

	/// <summary>
	/// A range structure for configuration
	/// </summary>
	[Serializable]
	public class Range : ISerializable
	{
		#region Members

		private float minimum;
		private float maximum;
		internal short Divider;
		
		#endregion

		#region Constructors

		public Range(short divider)
		{
			Divider = divider;
		}

		public Range(float minimum, float maximum)
			: this(1)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		public Range(float minimum, float maximum, eAmbientUnit temperatureUnit)
			: this(minimum, maximum)
		{
			// Minimum and maximum are taken as Celsius and are converted only when F is requested.
			if (temperatureUnit == eAmbientUnit.F)
				this.ChangeAmbientUnit(temperatureUnit);
		}

		public Range()
			: this(1)
		{
		}
		#endregion

		#region Properties
		public float Minimum
		{
			get { return minimum; }
			set
			{
				minimum = value / Divider;
			}
		}

		public float Maximum
		{
			get { return maximum; }
			set
			{
				maximum = value / Divider;
			}
		}

		public short MinimumAsShort
		{
			get { return (short)Minimum; }
			set
			{
				// Both operands are integral, so the division truncates: 25 with divider 10 stores
				// 2, whereas Minimum would store 2.5.
				minimum = (value / Divider);
			}
		}

		public short MaximumAsShort
		{
			get { return (short)Maximum; }
			set
			{
				maximum = (value / Divider);
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Skips Divider and stores the values as given.
		/// </summary>
		public void Set(float minimum, float maximum)
		{
			this.minimum = minimum;
			this.maximum = maximum;
		}

		internal void ChangeAmbientUnit(eAmbientUnit unit)
		{
			// Converts in place from the other unit, so calling it twice with the same unit
			// converts twice.
			switch (unit)
			{
				case eAmbientUnit.C:
					minimum = minimum.ConvertFahrenheitToCelsius();
					maximum = maximum.ConvertFahrenheitToCelsius();
					break;

				case eAmbientUnit.F:
					minimum = minimum.ConvertCelsiusToFahrenheit();
					maximum = maximum.ConvertCelsiusToFahrenheit();
					break;
			}
		}
		#endregion

		#region Implement Interface ISerializable

		public Range(SerializationInfo info, StreamingContext context)
		{
			Divider = (short)info.GetValue("divider", typeof(short));
			minimum = (float)info.GetValue("minimum", typeof(float));
			maximum = (float)info.GetValue("maximum", typeof(float));
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("divider", this.Divider);
			info.AddValue("minimum", this.minimum);
			info.AddValue("maximum", this.maximum);
		}

		#endregion

		public override string ToString()
		{
			return string.Format("{0} - {1}", Minimum, Maximum);
		}

		public override bool Equals(object obj)
		{
			if (obj is Range)
			{
				Range r = obj as Range;
				// Only the stored values are compared; Divider is not part of equality.
				return (r.minimum == minimum && r.maximum == maximum);
			}
			else
				return base.Equals(obj);

		}
	}
}

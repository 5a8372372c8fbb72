namespace PrivaRex.Device.DataStructures
{
	using System;
	using System.Runtime.Serialization;
	using PrivaRex.Utility;

	#region Declarations

	/// <summary>
	/// Configuration serialization
	/// </summary>
	[Serializable]
	public abstract class Configuration : ISerializable, ICloneable
	{
		#region Members

		/// <summary>
		/// Output limits in mA, matching the 4–20 mA loop.
		/// </summary>
		public static readonly float OUTPUT_RANGE_MINIMUM = 4;
		public static readonly float OUTPUT_RANGE_MAXIMUM = 20;
		public static readonly int MIN_DAMPING = 0;
		public static readonly int MAX_DAMPING = 12;
		public static readonly int SERIAL_NUMBER_LENGTH = 7;
		public static readonly int TAG_LENGTH = 19;

		#endregion

		#region Constructors
		public Configuration()
		{
			OutputRange = new Range();
			DisplayRange = new Range();
		}
		#endregion

		#region Properties
		public int SerialNumber { get; set; }
		public string Tag { get; set; }
		public eBurnOut BurnOut { get; set; }
		public eMode Mode { get; set; }
		public eAmbientUnit AmbientUnit { get; set; }
		public short Damping { get; set; }
		public Range OutputRange { get; set; }
		public Range DisplayRange { get; set; }
		internal eInputUnit InputUnit { get; set; }
		internal eOutputDirection OutputDirection { get; set; }
		internal eFreq Frequency { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Validates device configuration data.
		/// </summary>
		/// <returns>Returns true if data is valid.</returns>
		/// <exception cref="ValidationException">Throws an exception with details about the invalid field.</exception>
		public virtual bool ValidateAndThrow()
		{
			string msg;
			// Short-circuits at the first failure; ValidateDamping throws instead of returning
			// false, so this method can throw.
			return (ValidateSerialNumber(SerialNumber, out msg) && ValidateTag(Tag, out msg) && ValidateDamping(Damping)
				&& ValidateOutputRange(OutputRange, out msg));
		}

		/// <summary>
		/// Validates device configuration data.
		/// </summary>
		/// <returns>Returns true if data is valid otherwise returns false.</returns>
		public bool Validate()
		{
			try
			{
				return ValidateAndThrow();
			}
			catch
			{
				// Swallows every exception, including null-reference ones, as plain invalid.
				return false;
			}
		}

		/// <summary>
		/// Validate display range
		/// </summary>
		/// <param name="displayRange"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public bool ValidateDisplayRange(Range displayRange, out string errorMessage)
		{
			return ValidateMinMax(displayRange, out errorMessage);
		}

		/// <summary>
		/// Validate output range
		/// </summary>
		/// <param name="outputRange"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool ValidateOutputRange(Range outputRange, out string errorMessage)
		{
			bool isOk = true;
			errorMessage = string.Empty;

			// The message from whichever check failed first is the one returned.
			if (!ValidateOutputMinimum(outputRange.Minimum, out errorMessage) || !ValidateOutputMaximum(outputRange.Maximum, out errorMessage))
				isOk = false;

			return isOk;
		}

		/// <summary>
		/// Validate output minimum
		/// </summary>
		/// <param name="minimum"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool ValidateOutputMinimum(float minimum, out string errorMessage)
		{
			bool isOk = true;
			errorMessage = string.Empty;

			// The message always reports the bound, even when the failure was the 0.005 step.
			if (!ValidateAccuracy(minimum, out errorMessage) || !(minimum >= OUTPUT_RANGE_MINIMUM))
			{
				isOk = false;
				errorMessage = string.Format("Value must be greater than: {0}", OUTPUT_RANGE_MINIMUM.ToString("0.00"));
			}

			return isOk;
		}

		/// <summary>
		/// Validate output maximum
		/// </summary>
		/// <param name="maximum"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool ValidateOutputMaximum(float maximum, out string errorMessage)
		{
			bool isOk = true;
			errorMessage = string.Empty;

			if (!ValidateAccuracy(maximum, out errorMessage) || !(maximum <= OUTPUT_RANGE_MAXIMUM))
			{
				isOk = false;
				errorMessage = string.Format("Value must be smaller than: {0}", OUTPUT_RANGE_MAXIMUM.ToString("0.00"));
			}

			return isOk;
		}

		/// <summary>
		/// Validate damping
		/// </summary>
		/// <param name="damping"></param>
		/// <returns></returns>
		public static bool ValidateDamping(short damping)
		{
			if (damping >= Configuration.MIN_DAMPING && damping <= Configuration.MAX_DAMPING)
				return true;

			throw new ValidationException(string.Format("Value must be between: {0}-{1}", MIN_DAMPING, MAX_DAMPING));
		}

		/// <summary>
		/// Validate serial number
		/// </summary>
		/// <param name="sn"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool ValidateSerialNumber(int sn, out string errorMessage)
		{
			errorMessage = string.Empty;
			// Rejects zero and values over seven digits; negative numbers count the minus sign
			// toward the length.
			return (sn != 0 && sn.ToString().Length > 0 && !(sn.ToString().Length > SERIAL_NUMBER_LENGTH));
		}

		/// <summary>
		/// Validate tag
		/// </summary>
		/// <param name="tag"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public static bool ValidateTag(string tag, out string errorMessage)
		{
			bool isOk = true;
			errorMessage = string.Empty;

			if (tag == null || tag == string.Empty)
			{
				isOk = false;
				errorMessage = "Field can't be empty";
			}
			else if (tag.Length > TAG_LENGTH)
			{
				isOk = false;
				errorMessage = string.Format("Maximum length is: {0}", TAG_LENGTH);
			}

			return isOk;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Validate accuracy
		/// </summary>
		/// <param name="number"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		protected static bool ValidateAccuracy(float number, out string errorMessage)
		{
			bool isOk = true;
			errorMessage = string.Empty;

			// Rounds to three places before checking the step, e.g. 4.0049 becomes 4.005 and
			// passes, while 4.002 fails.
			string strNumber = number.ToString("0.000");
			int index = strNumber.IndexOf(".");
			if (index != -1)
			{
				// Reads the thousandths as an integer, e.g. "12.345" gives 345. Assumes a culture
				// using "." as the decimal mark.
				int decimalAccuracy = Convert.ToInt16(strNumber.Substring(index + 1));
				if (decimalAccuracy % 5 != 0)
				{
					errorMessage = "Value increment step is '0.005'";
					isOk = false;
				}
			}

			return isOk;
		}

		/// <summary>
		/// Validate min max
		/// </summary>
		/// <param name="range"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		protected static bool ValidateMinMax(Range range, out string errorMessage)
		{
			bool isOk = true;
			errorMessage = string.Empty;

			// Equal bounds count as invalid.
			if (range.Minimum >= range.Maximum)
			{
				isOk = false;
				errorMessage = "Minimum value must be smaller than Maximum value.";
			}

			return isOk;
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
			if (obj is Configuration)
			{
				Configuration conf = obj as Configuration;
				// Only the compared object is validated, not this one, so the result is not
				// symmetric. InputUnit, OutputDirection and Frequency are not compared.
				// GetHashCode is not overridden to match.
				return (conf.Validate() && conf.AmbientUnit == AmbientUnit && conf.BurnOut == BurnOut && conf.Mode == Mode && conf.SerialNumber == SerialNumber
					&& conf.Tag == Tag && Damping == conf.Damping && DisplayRange.Equals(conf.DisplayRange) && OutputRange.Equals(conf.OutputRange));
			}
			else
				return base.Equals(obj);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Create a clone of the Configuration.
		/// </summary>
		/// <returns>A clone of the configuration.</returns>
		public object Clone()
		{
			// DeepClone copies through serialization, which writes only the fields of GetObjectData,
			// so the output direction and frequency are copied after it.
			Configuration clone = this.DeepClone<Configuration>();
			clone.OutputDirection = OutputDirection;
			clone.Frequency = Frequency;
			return clone;
		}

		#endregion

		#region Implement Interface ISerializable

		public Configuration (SerializationInfo info, StreamingContext context)
		{
			// Key names must match GetObjectData exactly; OutputDirection and Frequency are not
			// stored and come back as defaults (Clone copies them).
			SerialNumber = (int)info.GetValue("SerialNumber", typeof(int));
			Tag = (string)info.GetValue("Tag", typeof(string));
			BurnOut = (eBurnOut)info.GetValue("BurnOut", typeof(eBurnOut));
			Mode = (eMode)info.GetValue("Mode", typeof(eMode));
			AmbientUnit = (eAmbientUnit)info.GetValue("AmbientUnit", typeof(eAmbientUnit));
			InputUnit = (eInputUnit)info.GetValue("InputUnit", typeof(eInputUnit));
			Damping = (short)info.GetValue("Damping", typeof(short));
			OutputRange = (Range)info.GetValue("OutputRange", typeof(Range));
			DisplayRange = (Range)info.GetValue("DisplayRange", typeof(Range));
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("SerialNumber", this.SerialNumber);
			info.AddValue("Tag", this.Tag);
			info.AddValue("BurnOut", this.BurnOut);
			info.AddValue("Mode", this.Mode);
			info.AddValue("AmbientUnit", this.AmbientUnit);
			info.AddValue("InputUnit", this.InputUnit);
			info.AddValue("Damping", this.Damping);
			info.AddValue("OutputRange", this.OutputRange);
			info.AddValue("DisplayRange", this.DisplayRange);
		}

		#endregion
	}

	#endregion
}

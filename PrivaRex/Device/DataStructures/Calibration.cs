/*
 * Holds a linear calibration, value = a·reading + b, built either as an offset or from two points.
 * A and B report these values as integers scaled by the attached device's sensor type and firmware
 * version.
 */
namespace PrivaRex.Device.DataStructures
{
	using System;
	using PrivaRex.Device.Sensors.Voltage;

	public class Calibration
	{
		#region Members

		private USD2Device device;
		private float a;
		private float b;
		private bool isSlope;

		#endregion

		#region Constructors

		private Calibration(float offset)
		{
			a = 1;
			b = offset;
		}

		private Calibration(float A, float B)
		{
			a = A;
			b = B;
			isSlope = true;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets A as int, in 4 places accuracy.
		/// </summary>
		public int A
		{
			get { return (int)(a * 10000); }
		}

		/// <summary>
		/// Gets B as int, in 4 places accuracy.
		/// </summary>
		public int B
		{
			get
			{
				// The scale is 10000 for voltage sensors, two-point calibrations or firmware above
				// 7.3, and 100 otherwise. For example, an offset of 0.25 gives 25 on older
				// firmware. SetDevice must be called first.
				if (device.Sensor is Voltage || (isSlope || IsDeviceFirmwareVersionLatest))
					return (int)(b * 10000);
				else
					return (int)(b * 100);
			}
		}

		private bool IsDeviceFirmwareVersionLatest
		{
			get
			{
				return device.Properties.FirmwareVersion > new Version("7.3");
			}
		}

		internal int Low
		{
			get { return (int)device.Sensor.CalibrationFactors.Minimum; }
		}

		internal int High
		{
			get { return (int)device.Sensor.CalibrationFactors.Maximum; }
		}
		#endregion

		#region Methods

		public static Calibration CalculateOffset(float Offset, float OffsetReading)
		{
			return new Calibration(Offset - OffsetReading);
		}

		public static Calibration CalculateTwoPoint(float high, float low, float lowReading, float highReading)
		{
			// For example, points 0 and 100 read as 10 and 60 give a = 100/50 = 2 and b = 0 - 10·2
			// = -20, so A is 20000 and B is -200000.
			float a = (high - low) / (highReading - lowReading);
			float b = low - lowReading * a;

			return new Calibration(a, b);
		}

		#endregion

		internal void SetDevice(USD2Device device)
		{
			this.device = device;
		}
	}
}

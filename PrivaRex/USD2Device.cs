/*
 * Holds one device's state and the managers that act on it: an OpCodesManager over the given
 * IDeviceIO and a FunctionManager that queues work against it. Status and sensor are handed out as
 * clones, and equality is by port, by setup contents or by display name.
 */
using System;
using Communication;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.Functions;
using PrivaRex.Device.OpCodes;
using PrivaRex.Device.Sensors;
using PrivaRex.Settings;



namespace PrivaRex
{
	public class USD2Device : IDisposable
	{
		internal OpCodesManager OpCodeManager;
		internal Status InternalStatus;
		internal GenericSensor InternalSensor;
		internal Readings CurrentReadings;
		volatile bool isInitialized = false;

		internal USD2Device(IDeviceIO deviceIO)
		{
			this.IsInitialized = false;
			InternalStatus = new Status();
			CurrentReadings = new Readings(this);
			OpCodeManager = new OpCodesManager(this, deviceIO);
			// Built last, and its queue listener starts at once.
			Functions = new FunctionManager(this);
		}

		#region Properties


		public Status Properties
		{
			get
			{
				return (Status)InternalStatus.Clone();
			}
		}

		public GenericSensor Sensor
		{
			get
			{
				return (GenericSensor)InternalSensor.Clone();
			}
		}

	    public virtual FunctionManager Functions { get; protected set; }

		public Readings LastReadings
		{
			get;
			internal set;
		}

		public bool IsInitialized
		{
			get
			{
				return this.isInitialized;
			}

			internal set
			{
				this.isInitialized = value;
			}
		}



		#endregion


		#region Public Functions

		public void Dispose()
		{
			OpCodeManager.Dispose();
			Functions.Dispose();
		}

		public override string ToString()
		{
			string name = string.Empty;
			// A nonzero serial gives the configured device name plus the serial; zero, as after
			// handleDisconnection, falls back to the IO's own string.
			if (Properties.SerialNumber != 0)
			{
				name = String.Format("{0} S\\N: {1}", Settings.Settings.Current.DeviceName, Properties.SerialNumber);
			}
			else
			{
				name = OpCodeManager.DeviceIO.ToString();
			}

			return name;
		}

		public override bool Equals(object obj)
		{
			if (obj is USD2Device)
			{
				USD2Device device = obj as USD2Device;
				return device.OpCodeManager.DeviceIO.Port == this.OpCodeManager.DeviceIO.Port;
			}
			else if (obj is Setup)
			{
				Setup setup = obj as Setup;
				// A setup matches only when status, sensor and the sensor's input range all
				// compare equal.
				return this.Properties.Equals(setup) && this.Sensor.Equals(setup.Sensor) && setup.Sensor.InputRange.Equals(this.Sensor.InputRange);

			}
			else if (obj is string)
			{
				return this.ToString().Equals(obj);
			}
			else
			{
				return base.Equals(obj);
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}

namespace PrivaRex.Device.DataStructures
{
	using System;
	using System.Runtime.Serialization;
	using PrivaRex.Utility;

	/// <summary>
	/// Represents the full status of the device, including all configuration, calibration, readings and device info.
	/// </summary>
	[Serializable]
	public class Status : Configuration, ISerializable
	{
		#region Constructors
		internal Status()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Null until set internally; a saved status with no version restores as null.
		/// </summary>
		public Version FirmwareVersion { get; internal set; }
		#endregion

		#region Implement Interface ISerializable

		public Status(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			FirmwareVersion = (Version)info.GetValue("FirmwareVersion", typeof(Version));
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is written first, then the firmware version under its own key.
			base.GetObjectData(info, context);

			info.AddValue("FirmwareVersion", this.FirmwareVersion);
		}
		#endregion
		
	}
}

/*
 * IDeviceIO that does nothing: Send discards data, OnDataArrived is never raised and Port is a
 * fixed name.
 */
using Communication;

namespace PrivaRex.Device.Mock
{
	public class MockDeviceIO : IDeviceIO
	{
		#region IDeviceIO Members

		public event DataArrivedDelegate OnDataArrived;

		public void Dispose()
		{
		}

		public string Port
		{
			get { return "Mock Port"; }
		}

		public void Send(byte[] data, int bytesToReceive)
		{
		}

		#endregion
	}
}

/*
 * Test device over MockDeviceIO that replaces the base FunctionManager with MockFunctions and
 * presets LastReadings with fixed values; its Functions property returns null if another manager
 * type is set.
 */
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.Functions;

namespace PrivaRex.Device.Mock
{
	public class MockDevice : USD2Device
	{
		public MockDevice() : base(new MockDeviceIO())
		{
			Functions = new MockFunctions(this);

			LastReadings = new Readings(this)
			               	{
			               		Ambient = 1234.4321f,
			               		Current = 4321.1235f,
			               		Minimum = 1234.4321f,
			               		Maximum = 4321.1235f
			               	};
		}

		public new MockFunctions Functions
		{
			get
			{
				return base.Functions as MockFunctions;
			}
			protected set { base.Functions = value; }
		}
	}
}

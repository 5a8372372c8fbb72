/*
 * Checks the device that Program.AddMockDevice provides: both OnDeviceConnection subscribers get
 * the same instance, it reports a tag, a voltage sensor and samples, accepts a voltage setup
 * through SendConfiguration, and is disposed with the program. It reuses Wait and Run from
 * DeviceTests, so every wait is bounded.
 */
using System;
using System.Collections.Concurrent;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.Sensors.Voltage;
using Xunit;

namespace PrivaRex.Tests
{
    public class MockDeviceTests
    {
        [Fact]
        public void MockDeviceConnectsSamplesAndAcceptsSetup()
        {
            using (var program = new Program())
            {
                var connections = new BlockingCollection<USD2Device>();
                var alsoConnected = new BlockingCollection<USD2Device>();
                program.OnDeviceConnection += (status, device) => connections.Add(device);
                program.OnDeviceConnection += (status, device) => alsoConnected.Add(device);

                program.AddMockDevice();

                USD2Device mock = DeviceTests.Wait(connections, device => true);
                // Both handlers receive the one device object, not a separate one each.
                Assert.Same(mock, DeviceTests.Wait(alsoConnected, device => true));
                Assert.Equal("Mock Device", mock.Properties.Tag);
                Assert.Equal("Voltage (mV)", mock.Sensor.Name);
                var readings = new BlockingCollection<Readings>();
                mock.Functions.OnNewSample += readings.Add;
                Readings sample = DeviceTests.Wait(readings, r => true);
                // The first sample already carries Current 0.01 and Ambient 0.23, so no input has
                // to be driven.
                Assert.Equal(0.01f, sample.Current);
                Assert.Equal(0.23f, sample.Ambient);

                var setup = new Setup
                {
                    SerialNumber = 1234567,
                    Tag = "Mock setup",
                    OutputRange = new Range(4, 20),
                    DisplayRange = new Range(0, 100),
                    Sensor = new Voltage(eVoltageType.Voltage)
                };
                setup.Sensor.InputRange.Set(0, 10);
                Assert.True(DeviceTests.Run(callback => mock.Functions.SendConfiguration(setup, callback)).IsOK);

                // Disposing here, inside the using block, lets the test check the mock's disposal
                // before the block ends.
                program.Dispose();
                Assert.True(mock.Functions.IsDisposed);
            }
        }
    }
}

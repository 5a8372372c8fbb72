/*
 * Drives a DevicesManager built on a Program with SimulatedDevice ports and checks what reaches
 * the caller: connection events, device properties, samples, configuration writes, calibration,
 * and disconnect and removal handling. Each test first connects a port through connect, which
 * waits for the Connected event raised by Program.OnDeviceConnection and returns the USD2Device it
 * carries. Asynchronous jobs are caught by Run, which turns a callback into a BlockingCollection
 * and waits on it with Wait. Every wait is bounded by Timeout, so a device that does not answer
 * fails the test instead of hanging it, and most tests dispose the manager in finally so its ports
 * stop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using PrivaRex.Device;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.PT;
using Stubs;
using Xunit;

namespace PrivaRex.Tests
{
    /// <summary>
    /// The jobs on a connected device, joined as UsbListerner's event joins it, against the
    /// simulated USD2.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// Upper bound for every wait here and in the other test classes that call Wait and Run; it
        /// is the longest any single event, sample or job result is awaited before the test fails.
        /// </summary>
        internal static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        private readonly Program program = new Program();
        private readonly DevicesManager manager;
        /// <summary>
        /// Collects each (status, device) pair from Program.OnDeviceConnection in arrival order, so
        /// an event raised before anyone is waiting is kept until connect or the removal test takes
        /// it.
        /// </summary>
        private readonly BlockingCollection<Tuple<eConnectionStatus, USD2Device>> events = new BlockingCollection<Tuple<eConnectionStatus, USD2Device>>();

        public DeviceTests()
        {
            manager = new DevicesManager(program);
            // Subscribing here, before any port is added, means the Connected event of the first
            // AddDeviceIO call lands in events.
            program.OnDeviceConnection += (status, device) => events.Add(Tuple.Create(status, device));
        }

        private USD2Device connect(SimulatedDevice simulated)
        {
            // The device is only usable once its Connected event arrives, so this fails if the
            // first event is anything else or does not come within Timeout.
            manager.AddDeviceIO(simulated);
            Tuple<eConnectionStatus, USD2Device> connection;
            Assert.True(events.TryTake(out connection, Timeout));
            Assert.Equal(eConnectionStatus.Connected, connection.Item1);
            return connection.Item2;
        }

        internal static T Wait<T>(BlockingCollection<T> collection, Func<T, bool> condition)
        {
            // The deadline is fixed once, so items that arrive but do not match use up the same
            // time budget instead of restarting the clock.
            DateTime end = DateTime.Now + Timeout;
            T item;
            TimeSpan left;
            // Each TryTake gets only the time left; items that fail the condition are taken and
            // dropped, so a caller cannot read them afterwards.
            while ((left = end - DateTime.Now) > TimeSpan.Zero && collection.TryTake(out item, left))
            {
                if (condition(item))
                    return item;
            }
            throw new TimeoutException("No matching item arrived.");
        }

        internal static FunctionResult Run(Action<Device.Functions.CallbackFunctionDelegate> job)
        {
            // The job reports through a callback, possibly on another thread; handing it
            // results.Add lets the test block until a FunctionResult arrives.
            var results = new BlockingCollection<FunctionResult>();
            job(results.Add);
            // Any result ends the wait, so the first callback is the one returned and later ones
            // stay unread in the collection.
            return Wait(results, result => true);
        }

        private static BlockingCollection<Readings> samples(USD2Device device)
        {
            var collection = new BlockingCollection<Readings>();
            // Subscribed after connecting, so samples raised before this line are not collected.
            device.Functions.OnNewSample += collection.Add;
            return collection;
        }

        [Fact]
        public void ConnectShowsWhatTheDeviceHolds()
        {
            // Firmware 0xA4 is expected back as version 10.4, one version part per hex digit, and
            // DisplayMinimum -10 becomes the lower end of DisplayRange.
            var simulated = new SimulatedDevice("sim-connect", 1234567) { Tag = "Boiler 1", Damping = 3, DisplayMinimum = -10, Firmware = 0xA4, Flags = 0xA0 };
            try
            {
                USD2Device device = connect(simulated);

                Assert.Equal(1234567, device.Properties.SerialNumber);
                Assert.Equal("Boiler 1", device.Properties.Tag);
                Assert.Equal(3, device.Properties.Damping);
                Assert.Equal(new Version(10, 4), device.Properties.FirmwareVersion);
                Assert.Equal(eOutputDirection.Regular, device.Properties.OutputDirection);
                Assert.Equal(eFreq.Sixty, device.Properties.Frequency);
                Assert.Equal(new Range(4, 20), device.Properties.OutputRange);
                Assert.Equal(new Range(-10, 100), device.Properties.DisplayRange);
                Assert.Equal("Pt-100 4W (385)", device.Sensor.Name);
                Assert.Equal("°C", device.Sensor.Unit);
                Assert.Equal(0, device.Sensor.InputRange.Minimum);
                Assert.Equal(100, device.Sensor.InputRange.Maximum);
                Assert.Equal("USD2 S\\N: 1234567", device.ToString());
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void PortThatNeverAnswersIsDisposedWithoutConnecting()
        {
            // With IsConnected false the port does not answer, so no device is built for it.
            var simulated = new SimulatedDevice("sim-silent", 1234567) { IsConnected = false };

            manager.AddDeviceIO(simulated);

            Tuple<eConnectionStatus, USD2Device> connection;
            // A short wait is enough for this negative check; by its end the manager must already
            // have given up on the port and disposed it.
            Assert.False(events.TryTake(out connection, TimeSpan.FromMilliseconds(200)));
            Assert.True(simulated.IsDisposed);
        }

        [Fact]
        public void SamplesCarryTheReadingsScaledBySensor()
        {
            var simulated = new SimulatedDevice("sim-readings", 1234567);
            try
            {
                USD2Device device = connect(simulated);
                var readings = samples(device);

                // Raw values are in hundredths: Ambient 2350 reads as 23.5, and Current 2512 then
                // 2490 read as 25.12 and 24.9.
                simulated.Ambient = 2350;
                simulated.Current = 2512;
                simulated.Current = 2490;
                // Waiting for the second current value means both writes were seen, so Minimum and
                // Maximum hold 24.9 and 25.12.
                Readings sample = Wait(readings, r => r.Current == 24.9f && r.Ambient == 23.5f);
                Assert.Equal(24.9f, sample.Minimum);
                Assert.Equal(25.12f, sample.Maximum);
                Assert.True(sample.IsValid);
                Assert.False(sample.BurnOut);

                // The raw value 0x7FFFFF is reported as burn-out, with Current set to 0 instead of
                // being scaled.
                simulated.Current = 0x7FFFFF;
                sample = Wait(readings, r => r.BurnOut);
                Assert.Equal(0, sample.Current);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void SendConfigurationWritesTheSetupAndReadsItBack()
        {
            var simulated = new SimulatedDevice("sim-setup", 7654321);
            try
            {
                USD2Device device = connect(simulated);
                var setup = new Setup
                {
                    SerialNumber = 7654321,
                    Tag = "",
                    Damping = 5,
                    AmbientUnit = eAmbientUnit.F,
                    OutputRange = new Range(4, 20),
                    DisplayRange = new Range(-20, 120),
                    Sensor = new PT1000392(eWireNumber.Four)
                };
                setup.Sensor.InputRange.Set(-20, 120);

                // An empty Tag fails validation before anything is sent: the call returns a failed
                // result directly and no write is recorded.
                FunctionResult refused = device.Functions.SendConfiguration(setup, result => { });
                Assert.False(refused.IsOK);
                Assert.Equal("Setup configuration is not valid.", refused.ErrorMessage);
                Assert.Null(simulated.Written(1, 0x01, 0x00));

                setup.Tag = "Boiler 3";
                FunctionResult accepted = null;
                // Both the value the job returns and the result passed to its callback must be OK.
                Assert.True(Run(callback => accepted = device.Functions.SendConfiguration(setup, callback)).IsOK);
                Assert.True(accepted.IsOK);

                // 87 is the sensor byte of PT1000392, the pairing SensorTests also checks.
                Assert.Equal(87, simulated.SensorByte);
                // Input range values are stored in hundredths (-20 as -2000, 120 as 12000) and
                // output range values in thousandths (4 as 4000, 20 as 20000).
                Assert.Equal(-2000, simulated.InputMinimum);
                Assert.Equal(12000, simulated.InputMaximum);
                Assert.Equal(0x08, simulated.Flags);
                Assert.Equal(5, simulated.Damping);
                Assert.Equal(4000, simulated.OutputMinimum);
                Assert.Equal(20000, simulated.OutputMaximum);
                // The tag is stored space-padded to 19 characters, the maximum
                // Configuration.ValidateTag accepts.
                Assert.Equal("Boiler 3".PadRight(19), simulated.Tag);
                Assert.Equal(-20, simulated.DisplayMinimum);
                Assert.Equal(120, simulated.DisplayMaximum);
                Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF }, simulated.Written(1, 0x31, 0x30));
                Assert.Equal(new byte[9], simulated.Written(2, 0x01, 0x00));
                Assert.Equal(new byte[8], simulated.Written(2, 0xD1, 0xD0));

                // After the write the device state equals the setup, and the sensor unit follows
                // the Fahrenheit ambient unit.
                Assert.True(device.Equals(setup));
                Assert.Equal("°F", device.Sensor.Unit);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void ResetMinMaxSetsBothToTheCurrentReading()
        {
            var simulated = new SimulatedDevice("sim-reset", 1234567);
            try
            {
                USD2Device device = connect(simulated);
                // After 3000 then 2600 the current raw reading is 2600, so the reset must set both
                // stored extremes to it rather than keep 3000 as the maximum.
                simulated.Current = 3000;
                simulated.Current = 2600;

                Assert.True(Run(callback => device.Functions.ResetMinMaxReadings(callback)).IsOK);

                Assert.Equal(2600, simulated.Minimum);
                Assert.Equal(2600, simulated.Maximum);

                // A port that fails to write fails the job, and the next one runs once it writes again.
                simulated.FailsToWrite = true;
                Assert.False(Run(callback => device.Functions.ResetMinMaxReadings(callback)).IsOK);
                simulated.FailsToWrite = false;
                Assert.True(Run(callback => device.Functions.ResetMinMaxReadings(callback)).IsOK);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void CalibrationIsSentAndReset()
        {
            var simulated = new SimulatedDevice("sim-calibration", 1234567);
            try
            {
                USD2Device device = connect(simulated);

                Assert.True(Run(callback => device.Functions.SetCalibration(Calibration.CalculateTwoPoint(210, 10, 0, 100), callback)).IsOK);
                Assert.Equal(20000, simulated.CalibrationA);
                Assert.Equal(100000, simulated.CalibrationB);

                // A later calibration replaces the earlier one entirely; this offset calibration
                // puts A back to 10000.
                Assert.True(Run(callback => device.Functions.SetCalibration(Calibration.CalculateOffset(1.5f, 1f), callback)).IsOK);
                Assert.Equal(10000, simulated.CalibrationA);
                Assert.Equal(5000, simulated.CalibrationB);

                Assert.True(Run(callback => device.Functions.ResetCalibration(callback)).IsOK);
                Assert.Equal(10000, simulated.CalibrationA);
                Assert.Equal(0, simulated.CalibrationB);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void OffsetIsInHundredthsUpToFirmware73()
        {
            var simulated = new SimulatedDevice("sim-old-firmware", 1234567) { Firmware = 0x73 };
            try
            {
                USD2Device device = connect(simulated);

                // At firmware 0x73 the same offset that newer firmware stores as 5000 is written
                // as 50, a factor of 100 smaller.
                Assert.True(Run(callback => device.Functions.SetCalibration(Calibration.CalculateOffset(1.5f, 1f), callback)).IsOK);
                Assert.Equal(50, simulated.CalibrationB);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void SilentDeviceIsDisconnectedAndReconnects()
        {
            var simulated = new SimulatedDevice("sim-unplug", 1234567);
            try
            {
                USD2Device device = connect(simulated);
                var readings = samples(device);
                var disconnected = new ManualResetEventSlim();
                var names = new BlockingCollection<Tuple<bool, string, string>>();
                device.Functions.OnDisconnection += d => disconnected.Set();
                device.Functions.OnDisconnectionDeviceName += (state, oldName, newName) => names.Add(Tuple.Create(state, oldName, newName));

                // The port stops answering; the device object is kept and marked disconnected, not
                // removed.
                simulated.IsConnected = false;
                Assert.True(disconnected.Wait(Timeout));
                Assert.True(device.Functions.IsDisconnected);
                // While disconnected the device is named by its port; the event carries false with
                // the old and new names.
                Assert.Equal(Tuple.Create(false, "USD2 S\\N: 1234567", "Port: sim-unplug"), Wait(names, n => true));

                simulated.IsConnected = true;
                // When the port answers again the same device object reconnects and takes back its
                // serial-number name.
                Assert.Equal(Tuple.Create(true, "Port: sim-unplug", "USD2 S\\N: 1234567"), Wait(names, n => true));
                Assert.False(device.Functions.IsDisconnected);
                simulated.Current = 2700;
                // The sample handler attached before the disconnect still receives readings, so
                // subscribers need not re-attach.
                Assert.Equal(27f, Wait(readings, r => r.Current == 27f).Current);
            }
            finally
            {
                manager.Dispose();
            }
        }

        [Fact]
        public void RemovedPortDisconnectsAndDisposesTheDevice()
        {
            var simulated = new SimulatedDevice("sim-remove", 1234567);
            USD2Device device = connect(simulated);

            // Unlike a silent port, removing the port by name ends the device: a Disconnected
            // event carries the same instance, and both the device functions and the port are
            // disposed.
            manager.RemoveDeviceIO("sim-remove");

            Tuple<eConnectionStatus, USD2Device> disconnection;
            Assert.True(events.TryTake(out disconnection, Timeout));
            Assert.Equal(eConnectionStatus.Disconnected, disconnection.Item1);
            Assert.Same(device, disconnection.Item2);
            Assert.True(device.Functions.IsDisposed);
            Assert.True(simulated.IsDisposed);
        }
    }
}

/*
 * Connects a mock device through Program, prints its properties, reads three samples, sends a
 * voltage-sensor configuration and resets the minimum and maximum readings. Each device answer
 * arrives through an event or a callback that feeds a BlockingCollection, and the main thread
 * waits on it for at most ten seconds. A missing connection ends the run with exit code 1, while a
 * missing sample or result is just skipped. The Program is disposed when the using block ends, on
 * either return path.
 */
using System;
using System.Collections.Concurrent;
using PrivaRex;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.Sensors.Voltage;

namespace Example
{
    /// <summary>
    /// Does the desktop program's part with the mock device: Run() is not called, since it opens
    /// the machine's own serial ports.
    /// </summary>
    public static class Example
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        public static int Main(string[] args)
        {
            using (var program = new Program())
            {
                var connections = new BlockingCollection<USD2Device>();
                // Only Connected events are queued; any other status is ignored, so a failed
                // connection shows up only as the timeout below.
                program.OnDeviceConnection += (status, device) =>
                {
                    if (status == eConnectionStatus.Connected)
                        connections.Add(device);
                };
                program.AddMockDevice();

                USD2Device mock;
                // Waits at most Timeout for the first connected device; without one the program
                // exits with 1.
                if (!connections.TryTake(out mock, Timeout))
                {
                    Console.WriteLine("No device connected.");
                    return 1;
                }

                Status properties = mock.Properties;
                Console.WriteLine("Connected: {0}", mock);
                Console.WriteLine("Tag: {0}, firmware {1}, damping {2}", properties.Tag, properties.FirmwareVersion, properties.Damping);
                Console.WriteLine("Sensor: {0}, input {1} {2}", mock.Sensor.Name, mock.Sensor.InputRange, mock.Sensor.Unit);
                Console.WriteLine("Output: {0} mA, display: {1}", properties.OutputRange, properties.DisplayRange);

                var samples = new BlockingCollection<Readings>();
                mock.Functions.OnNewSample += samples.Add;
                // Takes up to three samples; each one that does not arrive within Timeout is
                // skipped silently, so the loop can take thirty seconds.
                for (int i = 0; i < 3; i++)
                {
                    Readings sample;
                    if (samples.TryTake(out sample, Timeout))
                        Console.WriteLine("Sample: {0}", sample);
                }

                var setup = new Setup
                {
                    SerialNumber = properties.SerialNumber,
                    Tag = args.Length > 0 ? args[0] : "Example",
                    OutputRange = new Range(4, 20),
                    DisplayRange = new Range(0, 100),
                    Sensor = new Voltage(eVoltageType.Voltage)
                };
                setup.Sensor.InputRange.Set(0, 10);

                var results = new BlockingCollection<FunctionResult>();
                FunctionResult sent = mock.Functions.SendConfiguration(setup, results.Add);
                Console.WriteLine("SendConfiguration: {0}", sent);
                FunctionResult result;
                // The callback result is awaited only when SendConfiguration reported OK up front.
                if (sent.IsOK && results.TryTake(out result, Timeout))
                    Console.WriteLine("Configuration sent: {0}", result);

                mock.Functions.ResetMinMaxReadings(results.Add);
                if (results.TryTake(out result, Timeout))
                    Console.WriteLine("Min\\max reset: {0}", result);
            }
            // Returns 0 even when samples or results timed out.
            return 0;
        }
    }
}

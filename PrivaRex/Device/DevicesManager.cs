/*
 * Keeps the devices currently attached, keyed by port. AddDeviceIO wraps an IO channel in a
 * device, or in a mock device when the channel is null, and runs its supported-device check. A
 * supported device is stored and announced as Connected through the owning Program; an unsupported
 * one is logged and disposed. RemoveDeviceIO reverses this for one port, and Dispose releases
 * every stored device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using PrivaRex.Device.OpCodes.Helpers;
using Communication;

namespace PrivaRex.Device
{
    class DevicesManager : IDisposable
    {
        private static readonly string NAME = "Devices Manager";

        private Program parent;
        /// <summary>
        /// Keyed by the IO channel's port, so at most one device is held per port.
        /// </summary>
        private ConcurrentDictionary<string, USD2Device> connectedDevices;

        #region Ctor

        public DevicesManager(Program program)
        {
            parent = program;
            connectedDevices = new ConcurrentDictionary<string, USD2Device>();
            Log.Log.Write(NAME, "started.");
        }

        #endregion

        #region Public Methods

        internal void AddDeviceIO(IDeviceIO deviceIO)
        {
            USD2Device device = deviceIO == null ? new Mock.MockDevice() : new USD2Device(deviceIO);

            // Blocks the calling thread on the check's Task until it completes.
            FunctionResult result = device.Functions.CheckForSupportedDevice().Result;
            if (result.IsOK)
            {
                // TryAdd ignores a second device on a port already present, so no duplicate
                // Connected event is raised; that device is disposed.
                if (connectedDevices.TryAdd(device.OpCodeManager.DeviceIO.Port, device))
                    parent.invokeOnDeviceConnection(eConnectionStatus.Connected, device);
                else
                    device.Dispose();
            }
            else
                handleRecognitationProblems(device);
        }

        internal void RemoveDeviceIO(string port)
        {
            USD2Device disconnectedDevice;

            // An unknown port, or one already removed, fails TryRemove and nothing happens.
            if (connectedDevices.TryRemove(port, out disconnectedDevice))
            {
                // Disconnected is raised before Dispose, so handlers receive a device that is not
                // yet disposed.
                parent.invokeOnDeviceConnection(eConnectionStatus.Disconnected, disconnectedDevice);
                disconnectedDevice.Dispose();
            }
        }

        #endregion

        #region Private Methods

        private void handleRecognitationProblems(USD2Device device)
        {
            Log.Log.Write(device, NAME, "is unsupported.");
            device.Dispose();
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Devices are disposed without raising Disconnected and are left in the dictionary.
            foreach (USD2Device device in connectedDevices.Values)
                device.Dispose();
        }

        #endregion
    }
}

namespace PrivaRex
{
    using System;

    using Communication;

    using PrivaRex.Device;

    /// <summary>
    /// The program class.
    /// </summary>
    public class Program : IDisposable
    {
        #region Constants and Fields

        /// <summary>
        /// The name.
        /// </summary>
        private static readonly string NAME = "Program";

        /// <summary>
        /// The locker.
        /// </summary>
        private readonly object locker = new object();

        #endregion

        #region Fields

        /// <summary>
        /// The usb-rs485 converter listerner.
        /// </summary>
        private UsbListerner usbListerner;

        /// <summary>
        /// The device manager.
        /// </summary>
        private DevicesManager deviceManager;

        #endregion

        #region Events

        /// <summary>
        /// The on device connection anonymous delegate was registered.
        /// </summary>
        public event DeviceConnectionDelegate OnDeviceConnection;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Program"/> class.
        /// </summary>
        public Program()
        {
            Log.Log.Write(NAME, "Velvevik has started.");
            deviceManager = new DevicesManager(this);
            usbListerner = new UsbListerner();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether velvevik is running.
        /// </summary>
        public bool IsRunning { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Runs the program.
        /// </summary>
        public void Run()
        {
            lock (locker)
            {
                if (IsRunning)
                {
                    return;
                }

                subscribeUsbListernerEvents();

                // Starts to scan for devices.
                usbListerner.Scan();
                IsRunning = true;
            }
        }

        /// <summary>
        /// Stops the program.
        /// </summary>
        public void Stop()
        {
            lock (locker)
            {
                if (!IsRunning)
                {
                    return;
                }

                // Unsubscribes from the events.
                unsubscribeUsbListernerEvents();

                // Stops the usb listener from scanning all the ports.
                usbListerner.StopScanning();
                IsRunning = false;
            }
        }

        /// <summary>
        /// Adds a mock device.
        /// </summary>
        public void AddMockDevice()
        {
            deviceManager.AddDeviceIO(null);
        }
        #endregion
        

        #region Methods

        /// <summary>
        /// Subscribes the usb listerner events.
        /// </summary>
        private void subscribeUsbListernerEvents()
        {
            usbListerner.OnDeviceConnected += this.usbListerner_OnDeviceConnected;
            usbListerner.OnDeviceDisconnected += this.usbListerner_OnDeviceDisconnected;
        }

        /// <summary>
        /// Unsubscribes the usb listerner events.
        /// </summary>
        private void unsubscribeUsbListernerEvents()
        {
            usbListerner.OnDeviceConnected -= this.usbListerner_OnDeviceConnected;
            usbListerner.OnDeviceDisconnected -= this.usbListerner_OnDeviceDisconnected;
        }

        /// <summary>
        /// Handles the OnDeviceConnected event of the UsbListerner.
        /// </summary>
        /// <param name="device">The device.</param>
        private void usbListerner_OnDeviceConnected(IDeviceIO device)
        {
            deviceManager.AddDeviceIO(device);
        }

        /// <summary>
        /// Handles the OnDeviceDisconnected event of the UsbListerner.
        /// </summary>
        /// <param name="port">The port.</param>
        private void usbListerner_OnDeviceDisconnected(string port)
        {
            deviceManager.RemoveDeviceIO(port);
        }

        /// <summary>
        /// Invokes the device connection event.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="device">The device.</param>
        internal void invokeOnDeviceConnection(eConnectionStatus status, USD2Device device)
        {
            Log.Log.Write(device, NAME, string.Format("Invoking device event: {0}", status));
            if (OnDeviceConnection != null)
            {
                // Each handler is invoked on its own, since BeginInvoke takes a single target.
                foreach (DeviceConnectionDelegate handler in OnDeviceConnection.GetInvocationList())
                {
                    handler.BeginInvoke(status, device, null, null);
                }
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the program.
        /// </summary>
        public void Dispose()
        {
            Log.Log.Write(NAME, "Disposing Velvevik program.");
            Stop();
            deviceManager.Dispose();
        }

        #endregion
    }
}

/*
 * Polls the serial port names once a second on a long-running background task and keeps the names
 * it has accepted in connectedPorts. A new name is opened as a DeviceIO and, if it is open,
 * announced through OnDeviceConnected. A name that disappears is dropped and announced through
 * OnDeviceDisconnected with only its port name. Scan starts the loop only when it is not already
 * scanning. StopScanning clears the flag, and the loop ends after its current pass and sleep.
 * Handlers are started without waiting, so they can run alongside the loop and each other.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Log;

namespace Communication
{
    public delegate void DeviceIOConnectedDelegate(IDeviceIO device);
    public delegate void DeviceIODisconnectedDelegate(string port);

    public class UsbListerner
    {
        private static readonly string NAME = "USB Listener";
        public event DeviceIOConnectedDelegate OnDeviceConnected;
        public event DeviceIODisconnectedDelegate OnDeviceDisconnected;

        /// <summary>
        /// Port names treated as connected. A name whose open attempt failed is removed again, so
        /// it is retried on the next pass.
        /// </summary>
        private List<string> connectedPorts;

        public UsbListerner()
        {
            this.IsScanning = false;
            connectedPorts = new List<string>();

            Log.Log.Write(NAME, "started.");
        }

        public bool IsScanning { get; private set; }

        public void Scan()
        {
            // A second call while a loop is running returns at once.
            if (this.IsScanning)
                return;

            this.IsScanning = true;
            Log.Log.Write(NAME, "Started scanning for devices.");
            Task.Factory.StartNew(() =>
            {
                while(IsScanning)
                {
                    try
                    {
                        List<string> allPorts = getAllPorts();

                        foreach (string port in allPorts)
                        {
                            // Example: if the previous pass kept {COM3} and now COM3 and COM4 are
                            // listed, only COM4 is opened. If a later pass lists only COM4, COM3
                            // is reported disconnected and dropped.
                            if (!connectedPorts.Contains(port))
                            {                                
                                Log.Log.Write(NAME, string.Format("New Device connected on port {0}.", port));
                                // Added before opening so a failure is removed again in
                                // handleNewPort, also when the constructor throws.
                                connectedPorts.Add(port);
                                handleNewPort(port);                                
                            }
                        }

                        List<string> removeList = new List<string>();
                        foreach (string port in connectedPorts)
                        {
                            if (!allPorts.Contains(port))
                            {
                                Log.Log.Write(NAME, string.Format("Device disconnected from port {0}.", port));
                                removeList.Add(port);
                                // Only the name is passed on. This class keeps no reference to the
                                // DeviceIO opened for it, so closing that object is left to
                                // whoever received OnDeviceConnected.
                                invokeOnDeviceDisconnected(port);
                            }
                        }
                        //verwijder devices, na de loop -> geen conflict met loop
                        foreach (string port in removeList)
                        {
                            connectedPorts.Remove(port);
                        }
                    }
                    catch { }
                    finally
                    {
                        // Exceptions in a pass are swallowed and the sleep still runs, so the next
                        // pass starts one second later.
                        Thread.Sleep(1000);
                    }
                }                                
            }, TaskCreationOptions.LongRunning);            
        }

        public void StopScanning()
        {
            if (!this.IsScanning)
                return;

            // The running loop sees this at its next check, after finishing the current pass and
            // up to one second of sleep.
            this.IsScanning = false;
            Log.Log.Write(NAME, "Stopped scanning for devices.");                    
        }

        private void handleNewPort(string port)
        {
            DeviceIO deviceIO;
            try
            {
                deviceIO = new DeviceIO(port);
            }
            catch (Exception ex)
            {
                // A busy or missing port is tried again on the next pass.
                Log.Log.Write(NAME, ex);
                connectedPorts.Remove(port);
                return;
            }
            // If the port is not open, the name is removed and the object disposed, so the next
            // pass tries again.
            if (deviceIO.IsOpen)
            {
                //Port OPEN                
                invokeOnDeviceConnected(deviceIO);
            }
            else
            {
                //Port niet toegangkelijk
                connectedPorts.Remove(port);
                deviceIO.Dispose();
            }
        }

        private List<string> getAllPorts()
        {
            List<string> portAsStrings = new List<string>();

            // Copied into a List so that both loops in Scan can call Contains on it.
            foreach (string port in SerialPort.GetPortNames())
            {
                portAsStrings.Add(port);
            }

            return portAsStrings;
        }

       

        private void invokeOnDeviceConnected(DeviceIO device)
        {
            // BeginInvoke runs handlers on the thread pool, so the scan loop does not wait; it
            // takes a single target, so each handler is invoked on its own.
            if (OnDeviceConnected != null)
                foreach (DeviceIOConnectedDelegate handler in OnDeviceConnected.GetInvocationList())
                    handler.BeginInvoke(device, null, null);
        }

        private void invokeOnDeviceDisconnected(string port)
        {
            // Mirrors invokeOnDeviceConnected: each handler is started separately on the thread
            // pool with the port name.
            if (OnDeviceDisconnected != null)
                foreach (DeviceIODisconnectedDelegate handler in OnDeviceDisconnected.GetInvocationList())
                    handler.BeginInvoke(port, null, null);
        }
    }    
}

/*
 * Wraps one serial port, opens it in the constructor with fixed settings (even parity, 9600 baud,
 * 8 data bits, one stop bit), writes raw bytes and raises OnDataArrived with a reply of a known
 * length. Send records how many bytes the reply should have. The SerialPort DataReceived handler
 * compares that count with what is buffered, drains the whole buffer once enough has arrived, and
 * passes on only the trailing bytes. Equality and hash code depend on the port name alone. Dispose
 * releases the port and clears the open flag.
 */
using System;
using System.IO.Ports;
using Log;

namespace Communication
{
    public delegate void DataArrivedDelegate(byte[] data);
    
    public class DeviceIO : IDeviceIO
    {
        private static readonly string NAME = "Device I/O";
        public event DataArrivedDelegate OnDataArrived;

        private SerialPort serialPort;
        private bool isOpen;
        private bool writeToLog = true;
        /// <summary>
        /// Expected reply length, written by Send and read by the DataReceived handler. It is zero
        /// until Send is first called, so any input before that is drained and reported as an empty
        /// array.
        /// </summary>
        private int bytesToReceive;

        internal DeviceIO(string port)
        {
            this.Port = port;
            serialPort = new SerialPort(port);
            //COMPORT settings are custom made!
            serialPort.Parity = Parity.Even;
            serialPort.BaudRate = 9600;
            serialPort.DataBits = 8;
            serialPort.StopBits = StopBits.One;

            // A newly created SerialPort is not open, so this branch runs. Open throws for a busy
            // or missing port, and that exception leaves the constructor.
            if (serialPort.IsOpen == false)
            {
                if (writeToLog)
                    Log.Log.Write(this.Port, NAME, "Device I/O is opening the serial port.");

                serialPort.Open();
                //COMPORT cache leegmaken
                serialPort.ReadExisting();
                // The handler is attached only after the buffer has been emptied, so input left
                // over from before opening is not reported.
                serialPort.DataReceived += serialPort_DataReceived;
                isOpen = true;
                if (writeToLog)
                    Log.Log.Write(this.Port, NAME, "Device I/O - serial port is open.");
            }
        }

        public string Port { get; private set; }

        public bool IsOpen
        {
            // Only true when the port object exists, the port reports open, and Dispose has not
            // cleared the flag.
            get { return serialPort != null && serialPort.IsOpen && isOpen; }
        }

        public void Send(byte[] data, int bytesToReceive)
        {
            // The count is stored before writing, so a reply that arrives at once is checked
            // against the new count.
            this.bytesToReceive = bytesToReceive;
            if (writeToLog)
                Log.Log.Write(this.Port, NAME, string.Format("Device I/O is sending {0} bytes, expected input: {1} bytes.", data.Length, bytesToReceive));
            serialPort.Write(data, 0, data.Length);
        }

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (writeToLog)
                Log.Log.Write(this.Port, NAME, string.Format("Device I/O received {0}/{1} bytes.", serialPort.BytesToRead, this.bytesToReceive));

            // For example, with 5 bytes waiting and 3 expected, all 5 are read and bytes 2 to 4
            // are passed on. With fewer than expected, nothing is read and the next DataReceived
            // event checks again.
            if (serialPort.BytesToRead >= bytesToReceive)
            {
                int bytesToRead = serialPort.BytesToRead;
                int bytesLeft = bytesToRead;
                byte[] dataArray = new byte[bytesToRead];
                // If the port closes partway through, the loop stops and the unread entries stay
                // zero.
                while (serialPort.IsOpen && bytesLeft > 0)
                {
                    // Fills from index 0 upwards, since bytesLeft counts down from bytesToRead.
                    dataArray[dataArray.Length - bytesLeft] = (byte)serialPort.ReadByte();
                    bytesLeft--;
                }
                //InvokeOnDataArrived
                invokeOnDataArrived(SubArray<byte>(dataArray, bytesToRead - bytesToReceive, bytesToReceive));
            }
        }

        private void invokeOnDataArrived(byte[] data)
        {
            // Handlers run on the thread that raised DataReceived, not on the caller of Send.
            if (OnDataArrived != null)
                OnDataArrived(data);
        }

        public override bool Equals(object obj)
        {
            bool value = false;
            // Null and any object that is not a DeviceIO compare unequal. Port names are compared
            // case-sensitively.
            if (obj is DeviceIO)
            {
                DeviceIO deviceIO = obj as DeviceIO;
                if (this.Port.Equals(deviceIO.Port))
                {
                    value = true;
                }
            }
            return value;
        }

        public override string ToString()
        {
            return String.Format("Port: {0}", this.Port);
        }

        public override int GetHashCode()
        {
            // Uses only the port name, so it stays consistent with Equals.
            return this.Port == null ? 0 : this.Port.GetHashCode();
        }

        /// <summary>
        /// Copies length elements starting at index. Array.Copy throws if index plus length runs
        /// past the end of the source.
        /// </summary>
        public static T[] SubArray<T>(T[] data, int index, int length)
        {
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }


        public void Dispose()
        {
            if ((serialPort != null))
            {
                // Exceptions from disposing are swallowed, and isOpen is cleared either way.
                try
                {
                    serialPort.Dispose();
                }
                catch { }
                this.isOpen = false;
            }
        }
    }
}

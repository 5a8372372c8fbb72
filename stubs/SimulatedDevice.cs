// Stand-in for a USD2 transmitter behind its USB-RS485 serial link, for the tests: the device
// and the link are not here, and Mono's SerialPort never raises DataReceived. It answers the
// op code protocol from its own state, each answer delivered on another thread as the link
// delivers it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Communication;

namespace Stubs
{
    /// <summary>
    /// A simulated USD2: reads return its state, bank writes change it once their checksum is right.
    /// </summary>
    public class SimulatedDevice : IDeviceIO
    {
        private readonly object locker = new object();
        private readonly BlockingCollection<byte[]> answers = new BlockingCollection<byte[]>();
        private readonly Dictionary<Tuple<int, byte, byte>, byte[]> banks = new Dictionary<Tuple<int, byte, byte>, byte[]>();
        private int openBank;
        private int current;

        public event DataArrivedDelegate OnDataArrived;

        public SimulatedDevice(string port, int serialNumber)
        {
            Port = port;
            SerialNumber = serialNumber;
            IsConnected = true;
            Firmware = 0x74;
            SensorByte = 81;
            Tag = "USD2";
            InputMaximum = 10000;
            OutputMinimum = 4000;
            OutputMaximum = 20000;
            DisplayMaximum = 100;
            Current = Minimum = Maximum = 2500;
            Ambient = 2300;
            CalibrationA = 10000;
            new Thread(deliver) { IsBackground = true }.Start();
        }

        #region Device state

        public string Port { get; private set; }
        /// <summary>
        /// While false nothing is answered, as by an unplugged device.
        /// </summary>
        public bool IsConnected { get; set; }
        /// <summary>
        /// While true Send throws, as a serial port does when its adapter is pulled.
        /// </summary>
        public bool FailsToWrite { get; set; }
        public bool IsDisposed { get; private set; }
        public int SerialNumber { get; set; }
        public byte Firmware { get; set; }
        public byte SensorByte { get; set; }
        public string Tag { get; set; }
        public byte Flags { get; set; }
        public byte Damping { get; set; }
        public int InputMinimum { get; set; }
        public int InputMaximum { get; set; }
        /// <summary>
        /// Output range in thousandths of mA.
        /// </summary>
        public int OutputMinimum { get; set; }
        public int OutputMaximum { get; set; }
        public short DisplayMinimum { get; set; }
        public short DisplayMaximum { get; set; }
        public int Ambient { get; set; }
        public int Minimum { get; private set; }
        public int Maximum { get; private set; }
        public int CalibrationA { get; private set; }
        public int CalibrationB { get; private set; }

        /// <summary>
        /// The present raw reading; Minimum and Maximum follow it until the next reset.
        /// </summary>
        public int Current
        {
            get { return current; }
            set
            {
                lock (locker)
                {
                    current = value;
                    Minimum = Math.Min(Minimum, value);
                    Maximum = Math.Max(Maximum, value);
                }
            }
        }

        /// <summary>
        /// The data of the last accepted write to this bank and address, or null.
        /// </summary>
        public byte[] Written(int bank, byte address1, byte address2)
        {
            lock (locker)
            {
                byte[] data;
                return banks.TryGetValue(Tuple.Create(bank, address1, address2), out data) ? data : null;
            }
        }

        #endregion

        #region IDeviceIO

        public void Send(byte[] data, int bytesToReceive)
        {
            if (FailsToWrite)
                throw new System.IO.IOException("The port cannot be written.");
            if (!IsConnected || IsDisposed)
                return;

            byte[] answer;
            lock (locker)
            {
                answer = answerTo(data);
            }
            if (answer != null)
                answers.Add(answer);
        }

        public override string ToString()
        {
            return String.Format("Port: {0}", Port);
        }

        public void Dispose()
        {
            IsDisposed = true;
            answers.CompleteAdding();
        }

        #endregion

        #region Protocol

        private byte[] answerTo(byte[] packet)
        {
            if (openBank != 0)
            {
                int bank = openBank;
                openBank = 0;
                return bankWrite(bank, packet) ? new byte[] { 0xA5 } : null;
            }

            byte op = packet[0];
            switch (op)
            {
                case 1:
                case 2:
                    if (packet.Length != 1)
                        return null;
                    openBank = op;
                    return new byte[] { op };
                case 115:
                    return answer(op, (byte)(SerialNumber / 100000), (byte)(SerialNumber / 1000 % 100), (byte)(SerialNumber / 100 % 10), (byte)(SerialNumber % 100));
                case 116:
                    return answer(op, SensorByte);
                case 0x70:
                    return answer(op, Encoding.UTF8.GetBytes(Tag.PadRight(19)));
                case 0x71:
                    return answer(op, Flags);
                case 0x39:
                    return answer(op, Damping);
                case 0x43:
                    return answer(op, Firmware);
                case 0x76:
                    return answer(op, three(InputMinimum));
                case 0x78:
                    return answer(op, three(InputMaximum));
                case 0x38:
                    return answer(op, three(Current));
                case 0x72:
                    return answer(op, three(Ambient));
                case 0x7A:
                    return answer(op, three(Minimum));
                case 0x79:
                    return answer(op, three(Maximum));
                case 0x34:
                    return answer(op, two(OutputMinimum));
                case 0x35:
                    return answer(op, two(OutputMaximum));
                case 0x42:
                    return answer(op, two(DisplayMinimum).Concat(two(DisplayMaximum)).ToArray());
                case 0x5A:
                    return new byte[] { op };
                case 0x41:
                    DisplayMinimum = (short)(packet[1] << 8 | packet[2]);
                    DisplayMaximum = (short)(packet[3] << 8 | packet[4]);
                    return new byte[] { op };
                case 0x44:
                    SerialNumber = packet[1] * 100000 + packet[2] * 1000 + packet[3] * 100 + packet[4];
                    return new byte[] { op };
                default:
                    return null;
            }
        }

        /// <summary>
        /// [size, 0x80 on the last; address 1; address 2; data; checksum]: kept only when the bank
        /// number and all the bytes sum to 0 mod 256.
        /// </summary>
        private bool bankWrite(int bank, byte[] packet)
        {
            int size = packet[0] & 0x7F;
            if (packet.Length != size + 4 || (bank + packet.Sum(b => b)) % 256 != 0)
                return false;

            byte address1 = packet[1], address2 = packet[2];
            byte[] data = packet.Skip(3).Take(size).ToArray();
            banks[Tuple.Create(bank, address1, address2)] = data;

            if (bank == 1 && address1 == 0x01 && address2 == 0x00 && size == 32)
            {
                SensorByte = data[0];
                InputMaximum = fromThree(data, 1);
                InputMinimum = fromThree(data, 4);
                Flags = data[7];
                Damping = data[8];
                OutputMinimum = fromTwo(data, 9);
                OutputMaximum = fromTwo(data, 11);
                Tag = Encoding.UTF8.GetString(data, 13, 19);
            }
            else if (bank == 1 && address2 == 0xFF && (address1 == 0xE0 || address1 == 0xE4 || address1 == 0xE8 || address1 == 0xEC))
            {
                Minimum = Maximum = current;
            }
            else if (bank == 1 && address1 == 0x22 && address2 == 0xFF)
            {
                CalibrationA = 10000;
                CalibrationB = 0;
            }
            else if (bank == 1 && address1 == 0x23 && address2 == 0x22 && size == 12)
            {
                CalibrationA = fromThree(data, 0);
                CalibrationB = fromThree(data, 3);
            }
            return true;
        }

        private static byte[] answer(byte op, params byte[] data)
        {
            return new[] { op }.Concat(data).ToArray();
        }

        /// <summary>
        /// Three bytes, big-endian magnitude with the sign in the top bit.
        /// </summary>
        private static byte[] three(int value)
        {
            int magnitude = Math.Abs(value);
            byte first = (byte)(magnitude >> 16 & 0x7F);
            return new[] { value < 0 ? (byte)(first | 0x80) : first, (byte)(magnitude >> 8), (byte)magnitude };
        }

        private static byte[] two(int value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        private static int fromThree(byte[] data, int index)
        {
            int magnitude = (data[index] & 0x7F) << 16 | data[index + 1] << 8 | data[index + 2];
            return (data[index] & 0x80) != 0 ? -magnitude : magnitude;
        }

        private static int fromTwo(byte[] data, int index)
        {
            int magnitude = (data[index] & 0x7F) << 8 | data[index + 1];
            return (data[index] & 0x80) != 0 ? -magnitude : magnitude;
        }

        private void deliver()
        {
            foreach (byte[] answer in answers.GetConsumingEnumerable())
            {
                DataArrivedDelegate handler = OnDataArrived;
                if (handler != null && IsConnected)
                    handler(answer);
            }
        }

        #endregion
    }
}

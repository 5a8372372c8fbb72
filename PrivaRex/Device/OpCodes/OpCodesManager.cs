/*
 * Owns every op code of one device and routes the device's replies to them. The constructor
 * creates one instance per op-code field by reflection, subscribes to the IO channel's data event
 * and starts a background listener. Incoming bytes are wrapped as InReport objects and queued; the
 * listener takes them one at a time and hands each to the first running op code whose byte matches
 * the report's first byte. Dispose closes the channel, ends the queue and disposes the op codes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.OpCodes.Types.Actions;
using PrivaRex.Device.OpCodes.Types.Calibration;
using PrivaRex.Device.OpCodes.Types.Readings;
using PrivaRex.Device.OpCodes.Types.Setup;
using PrivaRex.Device.OpCodes.Types.Status;
using Communication;

namespace PrivaRex.Device.OpCodes
{
    class OpCodesManager : IDisposable
    {
        /// <summary>
        /// Carries reports from the data event to the listener task, so the event handler only
        /// enqueues and returns.
        /// </summary>
        private BlockingCollection<InReport> ReportsQueue;

        #region Init
        
        public OpCodesManager(USD2Device device, IDeviceIO deviceIO)
        {
            this.ReportsQueue = new BlockingCollection<InReport>();

            // Runs before Device and DeviceIO are assigned, so op-code constructors still see both
            // as null.
            initializeSupportedOpCodes();

            Device = device;
            this.DeviceIO = deviceIO;

            registerIOEvents();
            startListener();
        }

        /// <summary>
        /// Filled on the first read of OpCodes and reused from then on.
        /// </summary>
        private List<OpCode> opCodes;

        #region Operation Codes

        /// <summary>
        /// When set, the next SendData replays these bytes as the device's answer without touching
        /// DeviceIO, then clears them.
        /// </summary>
        internal byte[] Mock;

        #region Reading Operation Codes

        /// <summary>
        /// Every field of an OpCode subtype in this class is found by reflection, created in
        /// initializeSupportedOpCodes and listed in OpCodes. Adding such a field registers a new op
        /// code, and its type needs a constructor taking an OpCodesManager.
        /// </summary>
        internal GetOutputMinimum GetOutputMinimum;
        internal GetOutputMaximum GetOutputMaximum;
        internal GetCalibrationLow GetCalibrationLow;
        internal GetCalibrationHigh GetCalibrationHigh;
        internal GetDisplayRange GetDisplayRange;
        internal GetDamping GetDamping;
        internal GetFWVersion GetFWVersion;
        internal GetFlags GetFlags;
        internal GetInputMaximum GetInputMaximum;
        internal GetInputMinimum GetInputMinimum;
        internal GetSensorType GetSensorType;
        internal GetSerialNumber GetSerialNumber;
        internal GetTag GetTag;
        internal GetCurrentReading GetCurrentReading;
        internal GetAmbientReading GetAmbientReading;
        internal GetMaximumReading GetMaximumReading;
        internal GetMinimumReading GetMinimumReading;

        #endregion

        #region Action Operation Codes

        internal UpdateControl UpdateControl;
        internal ResetRadingsMinMax ResetRadingsMinMax;
        internal StartSendingConfiguration StartSendingConfiguration;

        #endregion

        #region Setup Operation Codes

        internal SendConfiguration SendConfiguration;
        internal PrivaRex.Device.OpCodes.Types.Setup.Tables.SendBounds SendBounds;
        internal PrivaRex.Device.OpCodes.Types.Setup.Tables.SendTable1 SendTable1;
        internal PrivaRex.Device.OpCodes.Types.Setup.Tables.SendTable2 SendTable2;
        internal SetDisplayRange SetDisplayRange;
        internal SetSerialNumber SetSerialNumber;

        #endregion

        #region Calibration Operation Codes

        internal StartSettingCalibration StartSettingCalibration;
        internal SetCalibration SetCalibration;

        #endregion

        #endregion

        #region Utility

        private void initializeSupportedOpCodes()
        {
            foreach (var field in opCodeFields)
            {
                // Activator passes this manager as the only constructor argument.
                field.SetValue(this, Activator.CreateInstance(field.FieldType, this));
            }
        }

        private void registerIOEvents()
        {
            // With no IO channel no data event is wired, so only Mock bytes reach the queue.
            if (this.DeviceIO != null)
                this.DeviceIO.OnDataArrived += DeviceIO_OnDataArrived;
        }

        #endregion

        #endregion

        #region Events, Delegates

        internal event OpCodeBusyStateDelegate OnOpCodeBusyStateChange;

        #endregion

        #region Get/Set

        internal USD2Device Device { get; private set; }

        internal IDeviceIO DeviceIO { get; private set; }

        public bool IsDisposed { get; private set; }

        public bool IsBusy
        {
            // True while at least one op code reports IsRunning.
            get { return OpCodes.Exists(item => item.IsRunning); }
        }

        #endregion

        #region Internal/Private Methods

        internal void SendData(OutReport outgoingReport, int bytesToReceive)
        {
            if (this.Mock == null)
            {
                // The expected reply size goes to the channel with the packet; with no channel the
                // send is skipped.
                if (DeviceIO != null) DeviceIO.Send(outgoingReport.Packet, bytesToReceive);
            }
            else
            {
                // The mock reply is queued like real data and used only once.
                DeviceIO_OnDataArrived(this.Mock);
                this.Mock = null;
            }
        }

        /// <summary>
        /// Long-running consumer. Take blocks, so IsDisposed is checked only after a report
        /// arrives; once the queue is completed on Dispose, Take throws and ends the task. A
        /// report that fails to process is logged and the next one is taken.
        /// </summary>
        private void startListener()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                while (!IsDisposed)
                {
                    InReport incomingreport = ReportsQueue.Take();
                    try
                    {
                        proccessReport(incomingreport);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.Write("Op Codes Manager", Device, ex);
                    }
                }
            }, System.Threading.Tasks.TaskCreationOptions.LongRunning);
        }

        private void DeviceIO_OnDataArrived(byte[] data)
        {
            // Only wraps and enqueues; parsing and dispatch happen on the listener task.
            ReportsQueue.TryAdd(new InReport(data));
        }

        private void proccessReport(InReport report)
        {
            foreach (OpCode opCode in OpCodes)
            {
                // Only the first matching running op code gets the report; a report matching no
                // running op code is dropped.
                if (opCode.OpCodeByte.Equals(report.OpCode) && opCode.IsRunning)
                {
                    opCode.ProccessInReport(report);
                    break;
                }
            }
        }

        internal List<OpCode> OpCodes
        {
            get
            {
                if (opCodes == null)
                    opCodes = opCodeFields.Select(field => field.GetValue(this) as OpCode).ToList();

                return opCodes;
            }
        }

        private IEnumerable<System.Reflection.FieldInfo> opCodeFields
        {
            get
            {
                // Non-public instance fields include the internal op-code fields; Mock and any
                // other field whose type is not an OpCode subclass are filtered out.
                return this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Where(field => field.FieldType.IsSubclassOf(typeof(OpCode)));
            }
        }

        private void invokeOnOpCodeBusyStateChange(bool val)
        {
            // BeginInvoke raises the event asynchronously, so the caller does not wait for
            // handlers.
            if (OnOpCodeBusyStateChange != null)
                OnOpCodeBusyStateChange.BeginInvoke(val, null, null);
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Completing the queue on the first Dispose wakes the listener if it waits in Take.
            bool completeQueue = !IsDisposed;
            // Set before anything is released, so the listener loop stops after the report it is
            // handling.
            IsDisposed = true;
            if (this.DeviceIO != null)
                this.DeviceIO.Dispose();
            if (completeQueue)
                this.ReportsQueue.CompleteAdding();
            this.ReportsQueue.Dispose();
            // Op codes are disposed last, after the queue has stopped accepting reports.
            foreach (OpCode opCode in this.OpCodes)
            {
                opCode.Dispose();
            }
        }

        #endregion
    }
}

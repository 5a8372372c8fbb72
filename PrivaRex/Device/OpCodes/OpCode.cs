/*
 * Base for one command exchange with the device. Invoke resets the per-run state, checks
 * parameters, runs Initialize, fills an OutReport through PopulateOutReport, trims it to
 * OutReportSize and passes it to the manager's SendData. It then blocks on an ack event and/or an
 * answer event, each for up to TIME_OUT. ProccessInReport takes incoming reports, records the ack
 * or answer result and releases those waits. For a MockDevice both waits are skipped. EndInvoke
 * runs after every completed Invoke with the final result, and subclasses use it to clear state or
 * chain further sends.
 */
using System;
using System.Threading;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Utility;
using PrivaRex.Device.Mock;
using eResult = PrivaRex.Device.OpCodes.Helpers.eResult;
using PrivaRex.Device.Functions;

namespace PrivaRex.Device.OpCodes
{
    internal abstract class OpCode : IDisposable, IOpCode
    {
        #region Static

        private static readonly string NAME = "Op Code";
        /// <summary>
        /// The wait is 2.5 seconds. Ack and answer each get their own wait, so a command that
        /// expects both can block for up to 5 seconds.
        /// </summary>
        public static readonly TimeSpan TIME_OUT = new TimeSpan(0, 0, 0, 2, 500);

        #endregion

        #region Properties

        internal USD2Device Device { get { return parent.Device; } }
        protected OpCodesManager parent;
        private bool isMock { get { return parent.Device is MockDevice; } }

        private ManualResetEventSlim AckWaiter;
        private ManualResetEventSlim AnswerWaiter;

        private FunctionResult AckResult;
        private FunctionResult AnswerResult;

        /// <summary>
        /// The constructor defaults to waiting for an answer but not for an ack, and subclasses
        /// change these two flags.
        /// </summary>
        protected bool SupportsAck;
        protected bool SupportsAnswer;
        private bool writeToLog = true;
        internal bool UseOpCodeInOutReport = true;
        #endregion
        
        #region Constructors

        public OpCode(OpCodesManager manager)
        {
            parent = manager;
            SupportsAck = false;
            SupportsAnswer = true;

            IsDisposed = false;
            IsAcked = false;
            IsRunning = false;
        }

        #endregion
        
        #region BaseOpCode

        protected virtual FunctionResult ProcessInReport(InReport report)
        {
            return FunctionResult.OK;
        }

        protected virtual FunctionResult ProcessAck(InReport report)
        {
            return FunctionResult.OK;
        }

        protected virtual FunctionResult PopulateOutReport(OutReport report)
        {
            return FunctionResult.OK;
        }

        protected virtual FunctionResult CheckParametersExists()
        {
            return FunctionResult.OK;
        }

        protected virtual FunctionResult Initialize()
        {
            return FunctionResult.OK;
        }

        protected virtual void EndInvoke(FunctionResult result)
        { }

        public abstract byte OpCodeByte { get; }
        public abstract int OutReportSize { get; }
        public abstract int InReportRawDataSize { get; }

        public virtual string Name { get { return NAME + ": " + GetType().Name; } }

        #endregion

        #region IOpCode

        public bool IsRunning { get; private set; }
        public bool IsAcked { get; private set; }
        public bool IsDisposed { get; private set; }

        public virtual FunctionResult Invoke(object param = null)
        {
            // The result is still reported as Disposed if disposal happens while the command is
            // waiting. A failure to send comes back as an error result, so IsRunning is cleared
            // and EndInvoke runs.
            FunctionResult result;
            try
            {
                // Only OpCodeException is caught here. Any other exception leaves Invoke without
                // clearing IsRunning or calling EndInvoke.
                result = invoke();
            }
            catch (OpCodeException ex)
            {
                result = new FunctionResult(eResult.ERROR) { ErrorMessage = ex.Message };
            }

            if (this.IsDisposed)
                result = FunctionResult.Disposed;
            if (writeToLog)
                Log.Log.Write(Device.ToString(), Name, string.Format("finished invoked with result: {0}.", result));
            // IsRunning is cleared before EndInvoke, so a subclass that re-invokes from EndInvoke
            // sees the previous run as finished.
            IsRunning = false;
            EndInvoke(result);
            return result;
        }

        #endregion

        #region Proccessing

        private FunctionResult invoke()
        {
            // This check comes before initialize so that no new wait handles are created on a
            // disposed command.
            if (IsDisposed)
                return FunctionResult.Disposed;

            // New wait handles and OK results must exist before the send, because a reply can
            // reach ProccessInReport as soon as the report goes out.
            initialize();

            FunctionResult res;

            // Each step assigns res and stops at the first result that is not OK, so later steps
            // never run after a failure.
            if (!(res = CheckParametersExists()).IsOK)
                return res;

            if (!(res = Initialize()).IsOK)
                return res;

            // Any failure while sending surfaces as OpCodeException, which Invoke turns into a result.
            if (!(res = generateAndSend()).IsOK)
                return res;

            bool isTimeOut = false;

            if (SupportsAck && !isMock)
            {
                // Wait returns false on timeout, which is why the value is negated.
                isTimeOut = !AckWaiter.Wait(TIME_OUT);

                if (isTimeOut)
                    return handleTimeOut();

                // AckResult is whatever ProcessAck returned for the report that released the wait.
                if (!AckResult.IsOK)
                    return AckResult;
            }

            isTimeOut = false;

            if (SupportsAnswer && !isMock)
            {
                isTimeOut = !AnswerWaiter.Wait(TIME_OUT);

                if (isTimeOut)
                    return handleTimeOut();

                // AnswerResult holds either the parser's result or the size or exception error
                // recorded in ProccessInReport.
                if (!AnswerResult.IsOK)
                    return AnswerResult;
            }
            return FunctionResult.OK;
        }

        public void ProccessInReport(InReport report)
        {
            // The first report is the ack; once acked, the next one is parsed as the answer.
            if (SupportsAck && !IsAcked)
            {
                AckResult = ProcessAck(report);
                IsAcked = true;

                if (writeToLog)
                    Log.Log.Write(Device.ToString(), Name, "acked.");

                AckWaiter.Set();
                return;
            }

            if (SupportsAnswer)
            {
                if (writeToLog)
                    Log.Log.Write(Device, Name, "parssing in report.");
                // The raw length must match exactly. For example, GetCalibrationHigh accepts only
                // 3 bytes, and any other length becomes an error without parsing.
                if (report.RawDataLength != InReportRawDataSize)
                    AnswerResult = new FunctionResult(eResult.ERROR)
                              {
                                  ErrorMessage = "In report message size error"
                              };
                else
                {
                    try
                    {
                        // Parser exceptions are caught so that AnswerWaiter is still set below.
                        // Otherwise Invoke would wait out the full timeout and report TimeOut
                        // instead of the error.
                        AnswerResult = ProcessInReport(report);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.Write(Name, Device, ex);
                        AnswerResult = new FunctionResult(eResult.ERROR)
                                  {
                                      ErrorMessage = ex.Message
                                  };
                    }
                }
                AnswerWaiter.Set();
            }
        }

        private void initialize()
        {
            if (writeToLog)
                Log.Log.Write(Device, Name, "invoked.");
            IsRunning = true;
            IsAcked = false;

            // Fresh handles for each run stop a Set left over from an earlier run from releasing
            // this run's waits.
            AckWaiter = new ManualResetEventSlim(false);
            AnswerWaiter = new ManualResetEventSlim(false);

            // Both results start as OK, so a command that skips one of the waits still passes that
            // check in invoke.
            AckResult = FunctionResult.OK;
            AnswerResult = FunctionResult.OK;
        }

        private FunctionResult generateAndSend()
        {
            FunctionResult result;
            try
            {
                OutReport report = new OutReport(this);
                // A report that could not be populated is not sent.
                if (!(result = PopulateOutReport(report)).IsOK)
                    return result;
                // OutReportSize is read after PopulateOutReport, so subclasses can compute it
                // while filling the report, as the table senders do.
                report.Trim(OutReportSize);
                parent.SendData(report, (InReportRawDataSize + 1));

                if (writeToLog)
                    Log.Log.Write(Device, Name, "sent report.");
            }
            catch (Exception ex)
            {
                throw new OpCodeException("error sending report to device", ex);
            }
            return result;
        }

        private FunctionResult handleTimeOut()
        {
            if (writeToLog)
                Log.Log.Write(Device, Name, "TIME OUT.");
            return FunctionResult.TimeOut;
        }

        #endregion

        public void Dispose()
        {
            // Only the first Dispose call disposes the wait handles. Later calls do nothing.
            if (!IsDisposed)
            {
                IsDisposed = true;

                if (AckWaiter != null)
                    AckWaiter.Dispose();
                if (AnswerWaiter != null)
                    AnswerWaiter.Dispose();
            }
        }
    }
}

/*
 * Runs all device work for one USD2Device through a single background consumer. Operations are
 * wrapped in unstarted tasks and added to a blocking queue, and a long-running listener starts
 * each one and waits for it before taking the next. A timer queues a readings task every two
 * seconds. Operations that change the device stop the timer first and queue a restart task behind
 * themselves. Each operation is a fixed sequence of opcode calls, each tried up to twice, and a
 * TIME_OUT result from a queued task marks the device disconnected and starts a reconnect loop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Timers;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.OpCodes;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Settings;
using PrivaRex.Utility;
using Log;


namespace PrivaRex.Device.Functions
{
	public class FunctionManager
	{
		#region Consts

		/// <summary>
		/// Attempts per opcode in runFunction, counting the first try, so 2 means one retry.
		/// </summary>
		private static readonly int RETREIS_NUMBER = 2;
		/// <summary>
		/// Interval in milliseconds; each elapse queues one readings task.
		/// </summary>
		private static readonly double RADINGS_INTERVAL = 2000;

		#endregion

		#region Data Members

		/// <summary>
		/// Lets repeated start or stop calls do nothing; volatile because the listener, the timer
		/// thread and callers all touch it.
		/// </summary>
		private volatile bool readingTimerIsRunning = false;

		/// <summary>
		/// Holds cold tasks; only the listener starts them, so queued opcode sequences run one
		/// after another.
		/// </summary>
		private readonly BlockingCollection<Task<FunctionResult>> queue = new BlockingCollection<Task<FunctionResult>>();
		private bool writeToLog = true;
		private bool getCurrentReadings = true;

		/// <summary>
		/// System.Timers.Timer repeats by default, so once started it keeps firing until stopped.
		/// </summary>
		private readonly Timer readingTimer = new Timer(RADINGS_INTERVAL);

		#endregion

		/// <summary>
		/// Starts the queue listener at once but not the readings timer, which starts after
		/// CheckForSupportedDevice succeeds or a queued startReadingsTimerTask runs.
		/// </summary>
		internal FunctionManager(USD2Device device)
		{
			this.IsDisconnected = false;
			this.IsBusy = false;
			this.IsDisposed = false;

			this.Device = device;

			readingTimer.Elapsed += readingTimer_Elapsed;

			startQueueListener();
		}


		#region Delegates

		public event NewSampleDelegate OnNewSample;
		public event NewConfigurationDelegate OnNewConfiguration;
		public event DisconnectionDelegate OnDisconnection;
		/// <summary>
		/// Raised with false when the device is lost and with true when the reconnect loop finds it
		/// again, each time with a name taken earlier and the current name.
		/// </summary>
		public event ConnectionDeviceNameDelegate OnDisconnectionDeviceName;
		public event NewSerialNumberDelegate OnNewSerialNumber;

		#endregion

		#region Properties

		internal OpCodesManager OpCodeManager
		{
			get
			{
				return this.Device.OpCodeManager;
			}
		}

		internal USD2Device Device
		{
			get;
			set;
		}
		public bool IsBusy
		{
			get;
			private set;
		}
		public bool IsDisposed
		{
			get;
			private set;
		}
		public bool IsDisconnected
		{
			get;
			private set;
		}
		
		#endregion

		#region Public Functions

		/// <summary>
		/// Runs on the thread pool rather than through the queue, so it still works after the
		/// listener has exited on disconnection. A failed serial read, a failed configuration read
		/// or any exception gives UnSupportedDevice. A Busy or Disposed IO state is returned as is,
		/// and the timer starts only on full success.
		/// </summary>
		internal virtual Task<FunctionResult> CheckForSupportedDevice()
		{
			return Task.Factory.StartNew(() =>
			                             	{
			                             		try
			                             		{
			                             			FunctionResult functionResult = this.IsIOAvailable();

			                             			if (writeToLog)
			                             			{
			                             				Log.Log.Write(this.Device, "Function Manager", "Gettings S\\N.");
			                             			}

			                             			if (functionResult.IsOK)
			                             			{
			                             				runFunction(OpCodeManager.GetSerialNumber);
			                             				if (!this.getConfigurationMethod().IsOK)
			                             				{
			                             					return FunctionResult.UnSupportedDevice;
			                             				}
			                             				startReadingsTimer();
			                             			}
			                             			return functionResult;
			                             		}
			                             		catch
			                             		{
			                             			return FunctionResult.UnSupportedDevice;
			                             		}
			                             	});
		}
		internal void GetConfiguration()
		{
			addToQueue(getConfiguration());
		}

		private Task<FunctionResult> getConfiguration()
		{
			return new Task<FunctionResult>(() =>
			                                	{
			                                		return this.getConfigurationMethod();
			                                	});
		}

		/// <summary>
		/// Reads the configuration values in a fixed order. The first opcode that fails both
		/// attempts throws, so the later values are skipped, OnNewConfiguration is not raised and
		/// the result is Error.
		/// </summary>
		protected virtual FunctionResult getConfigurationMethod()
		{
			FunctionResult functionResult;

			try
			{
				functionResult = this.IsIOAvailable();

				if (functionResult.IsOK)
				{
					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Gettings configuration.");
					}

					// The serial number is read here only in Production mode, the same mode in
					// which sendConfigurationMethod writes it.
					if (Settings.Settings.Current.Mode == eProgramMode.Production)
					{
						runFunction(this.OpCodeManager.GetSerialNumber);
					}

					this.runFunction(this.OpCodeManager.GetSensorType);
					this.runFunction(this.OpCodeManager.GetTag);
					this.runFunction(this.OpCodeManager.GetFlags);
					this.runFunction(this.OpCodeManager.GetDamping);
					this.runFunction(this.OpCodeManager.GetFWVersion);
					this.runFunction(this.OpCodeManager.GetInputMinimum);
					this.runFunction(this.OpCodeManager.GetInputMaximum);
					this.runFunction(this.OpCodeManager.GetOutputMinimum);
					this.runFunction(this.OpCodeManager.GetOutputMaximum);
					this.runFunction(this.OpCodeManager.GetDisplayRange);

					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Finished gettings configuration successfully.");
					}

					invokeOnNewConfiguration();
				}
			}
			catch (Exception e)
			{
				Log.Log.Write("GetStatus()", this, e);
				functionResult = FunctionResult.Error;
			}

			return functionResult;
		}

		/// <summary>
		/// Each timer elapse queues one of these, whether or not an earlier readings task is still
		/// waiting.
		/// </summary>
		internal void GetReadings()
		{
			addToQueue(getReadings());
		}

		private Task<FunctionResult> getReadings()
		{
			return new Task<FunctionResult>(() =>
			                                	{
			                                		return this.getReadingsMethod();
			                                	});
		}

		protected virtual FunctionResult getReadingsMethod()
		{
			FunctionResult functionResult;

			try
			{
				// Readings tasks still in the queue when an operation stops the timer are dropped
				// with Busy instead of running before that operation.
				if (!readingTimer.Enabled)
				{
					return FunctionResult.Busy;
				}

				functionResult = this.IsIOAvailable();

				if (functionResult.IsOK)
				{
					runFunction(this.OpCodeManager.GetSerialNumber);
					this.runFunction(this.OpCodeManager.GetMinimumReading);
					this.runFunction(this.OpCodeManager.GetMaximumReading);
					this.runFunction(this.OpCodeManager.GetCurrentReading);
					this.runFunction(this.OpCodeManager.GetAmbientReading);

					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", String.Format("New readings: {0}", this.Device.CurrentReadings));
					}

					invokeOnNewReadings();
				}
			}
			catch(OpCodeException ce)
			{
				// Passes on the failing opcode's own result. Every other queued operation turns
				// exceptions into Error, so this is how a TIME_OUT reaches the listener and
				// triggers handleDisconnection; the timer keeps running.
				return ce.Result;
			}
			catch (Exception e)
			{
				functionResult = FunctionResult.Error;
				Log.Log.Write("GetReadings()", this, e);
				// Any other failure stops sampling until a later operation or a reconnect restarts
				// the timer.
				stopReadingsTimer();
			}

			return functionResult;
		}

		/// <summary>
		/// OK means only that the work was queued; the device's real outcome goes to callback. An
		/// invalid setup queues nothing and leaves the timer running.
		/// </summary>
		public FunctionResult SendConfiguration(Setup setup, CallbackFunctionDelegate callback = null)
		{
			if (setup.Validate()) //run only if this is a valid configuration
			{
				// Stopping the timer before queuing and queuing the restart after keeps sampling
				// out of the sequence and resumes it once the sequence has run, whatever its
				// result.
				stopReadingsTimer();
				addToQueue(sendConfiguration(setup, callback));
				addToQueue(startReadingsTimerTask());

				return FunctionResult.OK;
			}
			else
				return new FunctionResult(eResult.ERROR) { ErrorMessage = "Setup configuration is not valid." };
		}

		/// <summary>
		/// The task is unstarted and does nothing until addToQueue has handed it to the listener.
		/// </summary>
		public Task<FunctionResult> sendConfiguration(Setup setup, CallbackFunctionDelegate callback)
		{
			return new Task<FunctionResult>(() =>
			                                	{
			                                		return sendConfigurationMethod(setup, callback);
			                                	});
		}

		protected virtual FunctionResult sendConfigurationMethod(Setup setup, CallbackFunctionDelegate callback)
		{
			FunctionResult functionResult = this.IsIOAvailable();
			Setup setupClone = null;

			try
			{
				if (functionResult.IsOK)
				{
					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Sendings Configuration.");
					}

					// Tells sample listeners the last readings are not valid while the
					// configuration changes.
					invokeOnNewReadings(false);

					// The opcodes get a clone, not the caller's object.
					setupClone = (Setup)setup.Clone();

					runFunction(this.OpCodeManager.SendConfiguration, setupClone);
					runFunction(this.OpCodeManager.SendBounds);
					runFunction(this.OpCodeManager.SendTable1);
					runFunction(this.OpCodeManager.SendTable2);

					// The fixed 250 ms pauses add 750 ms to the sequence, or 1000 ms in Production
					// mode.
					System.Threading.Thread.Sleep(250);

					// Its result is not checked, so a Busy or failed reset does not end the
					// sequence.
					this.resetMinMaxReadingsMethod();

					System.Threading.Thread.Sleep(250);

					runFunction(this.OpCodeManager.SetDisplayRange);

					System.Threading.Thread.Sleep(250);

					if (Settings.Settings.Current.Mode == eProgramMode.Production)
					{
						runFunction(this.OpCodeManager.SetSerialNumber, setupClone);
                        System.Threading.Thread.Sleep(250);
					}

					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Finished sending configuration successfully.");
					}

					// Reads back what the device now holds, sets IsInitialized and raises
					// OnNewConfiguration; its result does not change the one returned.
					getConfigurationMethod();
				}
			}
			catch (Exception e)
			{
				functionResult = FunctionResult.Error;
				Log.Log.Write("SendConfiguration()", this, e);
			}

			// BeginInvoke runs the callback on another thread, so the listener moves to the next
			// task without waiting for it.
			if (callback != null)
			{
				callback.BeginInvoke(functionResult, null, null);
			}

			return functionResult;
		}

		public void ResetMinMaxReadings(CallbackFunctionDelegate callback = null)
		{
			stopReadingsTimer();
			addToQueue(resetMinMaxReadings(callback));
			addToQueue(startReadingsTimerTask());
		}

		private Task<FunctionResult> resetMinMaxReadings(CallbackFunctionDelegate callback)
		{
			return new Task<FunctionResult>(() =>
			                                	{
			                                		return resetMinMaxReadingsMethod(callback);
			                                	});
		}

		/// <summary>
		/// Shared by the queued reset and by sendConfigurationMethod; the reset opcode is followed
		/// by two UpdateControl writes.
		/// </summary>
		private FunctionResult resetMinMaxReadingsMethod(CallbackFunctionDelegate callback = null)
		{
			FunctionResult functionResult = this.IsIOAvailable();

			try
			{
				if (functionResult.IsOK)
				{
					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Resettings min\\max readings.");
					}


					runFunction(this.OpCodeManager.ResetRadingsMinMax);
					runFunction(this.OpCodeManager.UpdateControl);
					runFunction(this.OpCodeManager.UpdateControl);

					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Finished resetting min\\max readings successfully.");
					}
				}
			}
			catch (Exception e)
			{
				functionResult = FunctionResult.Error;
				Log.Log.Write("resetMinMaxReadings()", this, e);
			}

			if (callback != null)
			{
				callback.BeginInvoke(functionResult, null, null);
			}

			return functionResult;
		}

		public void ResetCalibration(CallbackFunctionDelegate callback)
		{
			stopReadingsTimer();
			addToQueue(resetCalibration(callback));
			addToQueue(startReadingsTimerTask());
		}

		private Task<FunctionResult> resetCalibration(CallbackFunctionDelegate callback)
		{
			return new Task<FunctionResult>(() =>
			                                	{
			                                		return resetCalibrationMethod(callback);
			                                	});
		}

		/// <summary>
		/// Marks readings invalid, then starts calibration setting and sends two UpdateControl
		/// writes with no calibration data; setCalibration runs this before writing new values.
		/// </summary>
		private FunctionResult resetCalibrationMethod(CallbackFunctionDelegate callback = null)
		{
			FunctionResult functionResult = this.IsIOAvailable();

			try
			{
				if (functionResult.IsOK)
				{
					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Resetting calibration.");
					}

					invokeOnNewReadings(false);
					runFunction(this.OpCodeManager.StartSettingCalibration);
					runFunction(this.OpCodeManager.UpdateControl);
					runFunction(this.OpCodeManager.UpdateControl);

					System.Threading.Thread.Sleep(250);

					if (writeToLog)
					{
						Log.Log.Write(this.Device, "Function Manager", "Finished resetting calibration successfully.");
					}
				}
			}
			catch (Exception e)
			{
				functionResult = FunctionResult.Error;
				Log.Log.Write("resetCalibration()", this, e);
			}

			if (callback != null)
			{
				callback.BeginInvoke(functionResult, null, null);
			}

			return functionResult;
		}

	

		public void SetCalibration(DataStructures.Calibration calibration, CallbackFunctionDelegate callback)
		{
			stopReadingsTimer();
			addToQueue(setCalibration(calibration, callback));
			addToQueue(startReadingsTimerTask());
		}

		private Task<FunctionResult> setCalibration(DataStructures.Calibration calibration, CallbackFunctionDelegate callback)
		{
			return new Task<FunctionResult>( () =>
										   		{
		                              				FunctionResult functionResult = this.IsIOAvailable();

		                              				try
		                              				{
		                              					if (functionResult.IsOK)
		                              					{
		                              						if (writeToLog)
		                              						{
		                              							Log.Log.Write(this.Device, "Function Manager", "Sending calibration.");
		                              						}

		                              						// Passing null keeps the inner reset from calling
		                              						// back, and a failed reset throws so that no
		                              						// calibration values are written.
		                              						FunctionResult resetCalibrationResult = this.resetCalibrationMethod(null);
		                              						if (!resetCalibrationResult.IsOK)
		                              						{
		                              							throw new OpCodeException(resetCalibrationResult);
		                              						}

		                              						runFunction(this.OpCodeManager.StartSettingCalibration);
		                              						runFunction(this.OpCodeManager.SetCalibration, calibration);
		                              						runFunction(this.OpCodeManager.UpdateControl);
		                              						runFunction(this.OpCodeManager.UpdateControl);

		                              						System.Threading.Thread.Sleep(250);

		                              						if (writeToLog)
		                              						{
		                              							Log.Log.Write(this.Device, "Function Manager", "Finished sending calibration successfully.");
		                              						}
		                              					}
		                              				}
		                              				catch (Exception e)
		                              				{
		                              					functionResult = FunctionResult.Error;
		                              					Log.Log.Write("setCalibration()", this, e);
		                              				}

		                              				if (callback != null)
		                              				{
		                              					callback.BeginInvoke(functionResult, null, null);
		                              				}

		                              				return functionResult;
		                              			});

		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Ends on disposal or disconnection, and startSearchingTimer starts a new loop after
		/// reconnecting; calling this while a loop is still running would give two consumers.
		/// </summary>
		private void startQueueListener()
		{
			Task.Factory.StartNew(() =>
			                      	{
			                      		try
			                      		{
			                      			while ((!this.IsDisposed) && (!this.IsDisconnected))
													
			                      			{
			                      				Task<FunctionResult> task;
			                      				// Waits up to 50 ms for a task, so the loop does not
			                      				// spin and still sees IsDisconnected and IsDisposed.
			                      				if (queue.TryTake(out task, 50))
			                      				{
			                      					try
			                      					{
			                      						try
			                      						{
			                      							task.Start();
			                      							Task.WaitAll(task);
			                      							// Only TIME_OUT counts as disconnection, and
			                      							// handleDisconnection sets IsDisconnected, so this
			                      							// loop exits at its next check. Faults from the task
			                      							// are swallowed.
			                      							if (task.Result.Result == eResult.TIME_OUT)
			                      							{
			                      								this.handleDisconnection();
			                      							}
			                      						}
			                      						catch
			                      						{
			                      						}
			                      					}
			                      					finally
			                      					{
			                      						// A 20 ms gap follows every task, whatever its
			                      						// outcome.
			                      						System.Threading.Thread.Sleep(20);
			                      					}
			                      				}
			                      			}
			                      		}
			                      		catch {    }
			                      	}, TaskCreationOptions.LongRunning);
		}

		/// <summary>
		/// After Dispose tasks are dropped, so their callbacks never run; an Add that races with
		/// disposal is swallowed.
		/// </summary>
		private void addToQueue(Task<FunctionResult> task)
		{
			try
			{
				if (!this.IsDisposed)
				{
					queue.Add(task);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Looks only at the OpCodesManager's state; Busy is reported before Disposed if both hold.
		/// </summary>
		private FunctionResult IsIOAvailable()
		{
			var functionResult = FunctionResult.OK;

			if (this.OpCodeManager.IsBusy)
			{
				functionResult = FunctionResult.Busy;
			}
			else if (this.OpCodeManager.IsDisposed)
			{
				functionResult = FunctionResult.Disposed;
			}

			return functionResult;
		}

		/// <summary>
		/// Queued behind each device-changing operation so the timer restarts only after that
		/// operation has run; always returns OK.
		/// </summary>
		private Task<FunctionResult> startReadingsTimerTask()
		{
			return new Task<FunctionResult>(() =>
			                                	{
			                                		this.startReadingsTimer();
			                                		return FunctionResult.OK;
			                                	});
		}

		protected void startReadingsTimer()
		{
			if (!readingTimerIsRunning && getCurrentReadings)
			{
				Log.Log.Write(this.Device, "FunctionManager", "Starting reading timer.");
				this.readingTimerIsRunning = true;
				readingTimer.Start();
			}
		}

		private void stopReadingsTimer()
		{
			if (readingTimerIsRunning)
			{
				Log.Log.Write(this.Device, "FunctionManager", "Stopping reading timer.");
				readingTimerIsRunning = false;
				readingTimer.Stop();
			}

		}

		/// <summary>
		/// Runs on a timer thread and only queues work, so no opcode is sent from here.
		/// </summary>
		private void readingTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.GetReadings();
		}

		/// <summary>
		/// Calls CheckForSupportedDevice back to back, each call blocking on Result, until one
		/// succeeds or the manager is disposed. deviceName is captured after the serial number was
		/// zeroed, so it is the port-based name.
		/// </summary>
		private void startSearchingTimer()
		{
			Task.Factory.StartNew(() =>
			                      	{
			                      		var deviceName = Device.ToString();
			                      		while (IsDisconnected && !IsDisposed)
			                      		{
			                      			var result = CheckForSupportedDevice().Result;

			                      			if (result.IsOK)
			                      			{
			                      				//in order to force the GUI to know we are reconnected, we are invokeing.
			                      				IsDisconnected = false;

			                      				if (OnDisconnectionDeviceName != null)
			                      				{
			                      					foreach (ConnectionDeviceNameDelegate cb in OnDisconnectionDeviceName.GetInvocationList())
			                      					{
			                      						cb.BeginInvoke(true, deviceName, Device.ToString(), null, null);
			                      					}
			                      				}

			                      				// The old listener exited on disconnection, so
			                      				// queued work runs again only after this;
			                      				// CheckForSupportedDevice has already restarted the
			                      				// timer.
			                      				this.startQueueListener();
			                      			}
			                      		}
			                      	});
		}

		/// <summary>
		/// Returns after the first OK result, pausing 20 ms. If the first call fails and the second
		/// returns OK, it returns; if both fail, it throws OpCodeException with the second result,
		/// for example TIME_OUT. If the manager is already disposed, it throws with Error without
		/// calling the opcode.
		/// </summary>
		private void runFunction(IOpCode function, object param = null)
		{
			int retries = RETREIS_NUMBER;
			FunctionResult result = FunctionResult.Error;
			for (; retries > 0 && !IsDisposed; retries--)
			{
				result = function.Invoke(param);
				if (result.IsOK)
				{
					System.Threading.Thread.Sleep(20);
					return;
				}
			}
			throw new OpCodeException(result);
		}

		/// <summary>
		/// Called on the listener thread. The name is taken before the serial number is zeroed, so
		/// with serial 1234 the handler gets the name containing 1234 first and the port-based name
		/// second.
		/// </summary>
		private void handleDisconnection()
		{
			string deviceName = this.Device.ToString();

			this.IsDisconnected = true;
			this.Device.IsInitialized = false;
			this.Device.InternalStatus.SerialNumber = 0;
			this.stopReadingsTimer();
			this.startSearchingTimer();
			
			// Each handler is invoked on its own, since BeginInvoke takes a single target.
			if (OnDisconnection != null)
			{
				foreach (DisconnectionDelegate cb in OnDisconnection.GetInvocationList())
				{
					cb.BeginInvoke(this.Device, null, null);
				}
			}
			if (OnDisconnectionDeviceName != null)
			{
				foreach (ConnectionDeviceNameDelegate cb in OnDisconnectionDeviceName.GetInvocationList())
				{
					cb.BeginInvoke(false, deviceName, Device.ToString(), null, null);
				}
			}
		}

		/// <summary>
		/// Handlers get a clone stored in LastReadings and flagged by isValid, not the object the
		/// opcodes update; a BeginInvoke that throws is skipped so the others are still notified.
		/// </summary>
		protected void invokeOnNewReadings(bool isValid = true)
		{
			this.Device.LastReadings = (Readings)this.Device.CurrentReadings.Clone();
			this.Device.LastReadings.IsValid = isValid;

			if (this.OnNewSample != null)
			{
				Delegate[] cblist = this.OnNewSample.GetInvocationList();
				foreach (NewSampleDelegate cb in cblist)
				{
					try
					{
						cb.BeginInvoke(this.Device.LastReadings, null, null);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Each handler gets its own copy, since Device.Properties clones the status on every read.
		/// </summary>
		protected void invokeOnNewConfiguration()
		{
			this.Device.IsInitialized = true;

			if (this.OnNewConfiguration != null)
			{
				Delegate[] cblist = this.OnNewConfiguration.GetInvocationList();
				foreach (NewConfigurationDelegate cb in cblist)
				{
					try
					{
						cb.BeginInvoke(this.Device.Properties, null, null);
					}
					catch (Exception e)
					{
						Log.Log.Write("Function Manager", e);
					}
				}
			}
		}

		internal void InvokeOnDeviceNameChanged(string oldName, string newName)
		{
			if (this.OnNewSerialNumber != null)
			{
				Delegate[] cblist = this.OnNewSerialNumber.GetInvocationList();
				foreach (NewSerialNumberDelegate cb in cblist)
				{
					try
					{
						cb.BeginInvoke(oldName, newName, null, null);
					}
					catch (Exception e)
					{
						Log.Log.Write("Function Manager", e);
					}
				}
			}
		}

		/// <summary>
		/// Setting IsDisposed first stops the listener loop, runFunction retries and further
		/// queuing; repeat calls do nothing.
		/// </summary>
		internal void Dispose()
		{
			if (!this.IsDisposed)
			{
				IsDisposed = true;
				stopReadingsTimer();
				queue.Dispose();
			}
		}

		#endregion



	}
}

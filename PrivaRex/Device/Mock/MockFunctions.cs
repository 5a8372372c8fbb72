/*
 * Stands in for a real device's function manager by filling the device state with fixed values
 * instead of talking to hardware. CheckForSupportedDevice runs the configuration fill on a
 * background task and always reports OK. The configuration fill sets the status fields, builds a
 * sensor, raises the new-configuration notification and then calls startReadingsTimer. Sending a
 * configuration runs the same op-code sequence as other managers, in a fixed order. Readings are a
 * constant set stamped with the current time.
 */
using System;
using System.Threading.Tasks;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.Functions;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.Sensors;

namespace PrivaRex.Device.Mock
{
    public class MockFunctions : FunctionManager
    {
        internal MockFunctions(USD2Device device) : base(device) { }

        internal override Task<FunctionResult> CheckForSupportedDevice()
        {
            // Wrapping the work in a task gives callers the same Task-based shape as a real device
            // check, even though nothing here can fail.
            return Task<FunctionResult>.Factory.StartNew(() =>
            {
                getConfigurationMethod();
                return FunctionResult.OK;
            });
        }

        protected override FunctionResult getConfigurationMethod()
        {
            Device.InternalStatus.SerialNumber = 1234567;
            Device.InternalStatus.AmbientUnit = eAmbientUnit.F;
            Device.InternalStatus.BurnOut = eBurnOut.DownScale;
            Device.InternalStatus.Frequency = eFreq.Fify;
            Device.InternalStatus.InputUnit = eInputUnit.Percentage;
            Device.InternalStatus.Mode = eMode.Single;
            Device.InternalStatus.OutputDirection = eOutputDirection.Oppsite;
            Device.InternalStatus.Tag = "Mock Device";
            Device.InternalStatus.FirmwareVersion = new Version(1, 2);
            Device.InternalStatus.Damping = 10;
            Device.InternalStatus.DisplayRange = new Range(11, 99);
            Device.InternalStatus.OutputRange = new Range(5, 19);

            // InputRange belongs to the sensor, so the sensor must exist before the next line can
            // set it.
            Device.InternalSensor = GenericSensor.Generate(Device, 160);
            Device.InternalSensor.InputRange.Set(0, 10);

            // The notification is raised only after the status fields and the sensor are filled,
            // so listeners read a complete configuration.
            invokeOnNewConfiguration();

            startReadingsTimer();
            return FunctionResult.OK;
        }

        protected override FunctionResult sendConfigurationMethod(Setup setup, CallbackFunctionDelegate callback)
        {
            FunctionResult result = FunctionResult.OK;

            try
            {
                if (result.IsOK)
                {
                    // SendConfiguration goes first because SendBounds, the table senders and
                    // SetDisplayRange all read their data from parent.SendConfiguration.SetupFile.
                    OpCodeManager.SendConfiguration.Invoke(setup.Clone());
                    OpCodeManager.SendBounds.Invoke();
                    // The FunctionResult returned by each Invoke is not checked, so only an
                    // exception turns the result into Error.
                    OpCodeManager.SendTable1.Invoke();
                    OpCodeManager.SendTable2.Invoke();

                    OpCodeManager.SetDisplayRange.Invoke();
                }
            }
            catch (Exception ex)
            {
                Log.Log.Write("SendConfiguration()", this, ex);
                result = FunctionResult.Error;
            }
            if (callback != null)
                callback.BeginInvoke(result, null, null);
            return result;
        }

        protected override FunctionResult getReadingsMethod()
        {
            Device.CurrentReadings = new Readings(Device)
                                      {
                                          Ambient = 23F,
                                          Current = 10F,
                                          Minimum = 5.123F,
                                          Maximum = 10.321F,
                                          TimeStamp = DateTime.Now
                                      };
            invokeOnNewReadings(true);
            return FunctionResult.OK;
        }
    }
}

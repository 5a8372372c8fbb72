/*
 * Checks GenericSensor.Generate, which turns a sensor byte into a sensor object, and how a
 * sensor's unit and range follow the Setup attached to it. Each byte in the theory must produce
 * the listed type and name and give the same byte back from GetByte, while byte 255 gives
 * Unidentified.
 */
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.Copper;
using PrivaRex.Device.Sensors.Nickel;
using PrivaRex.Device.Sensors.Potentiometer;
using PrivaRex.Device.Sensors.PT;
using PrivaRex.Device.Sensors.Resistor;
using PrivaRex.Device.Sensors.TC;
using PrivaRex.Device.Sensors.Voltage;
using Xunit;

namespace PrivaRex.Tests
{
    public class SensorTests
    {
        [Theory]
        [InlineData(16, typeof(Copper), "Cu 4W")]
        [InlineData(41, typeof(Nickel1000), "Ni-1000 3W")]
        [InlineData(208, typeof(Potentiometer), "Pot 4W")]
        [InlineData(87, typeof(PT1000392), "Pt-1000 4W (392)")]
        [InlineData(136, typeof(Resistor), "Resistor 3W")]
        [InlineData(97, typeof(TCK), "T\\C Type K")]
        [InlineData(160, typeof(Voltage), "Voltage (mV)")]
        public void SensorByteMakesItsSensorAndBack(byte sensorByte, System.Type type, string name)
        {
            // The first argument is null throughout, so only the byte decides the sensor.
            GenericSensor sensor = GenericSensor.Generate(null, sensorByte);

            Assert.IsType(type, sensor);
            Assert.Equal(name, sensor.Name);
            Assert.Equal(sensorByte, sensor.GetByte());
        }

        [Fact]
        public void UnknownByteIsUnidentified()
        {
            Assert.IsType<Unidentified>(GenericSensor.Generate(null, 255));
        }

        [Fact]
        public void UnitAndRangeFollowTheConfiguration()
        {
            var configuration = new Setup { AmbientUnit = eAmbientUnit.C };
            GenericSensor pt = new PT100385(eWireNumber.Three);
            // The sensor keeps the configuration object itself, so later changes to it show up in
            // Unit and SensorRange without calling this again.
            pt.ChangeDeviceConfiguration(configuration);

            Assert.Equal("°C", pt.Unit);
            Assert.Equal(new Range(-200, 850), pt.SensorRange);

            configuration.AmbientUnit = eAmbientUnit.F;
            Assert.Equal("°F", pt.Unit);
            // The Celsius range converted: -200 × 1.8 + 32 = -328 and 850 × 1.8 + 32 = 1562.
            Assert.Equal(new Range(-328, 1562), pt.SensorRange);

            configuration.InputUnit = eInputUnit.Percentage;
            // A percentage input unit takes precedence over the ambient unit.
            Assert.Equal("%", pt.Unit);

            Assert.Contains("Wires: 3", pt.ToString());

            GenericSensor resistor = new Resistor(eResistorType.Res2);
            resistor.ChangeDeviceConfiguration(new Setup());
            Assert.Equal("Ohm", resistor.Unit);
        }

        [Fact]
        public void ToStringWithoutAConfigurationDoesNotWaitForever()
        {
            GenericSensor pt = new PT100385(eWireNumber.Two);

            // Running ToString on a task with a bounded wait turns a hang into a failed assertion
            // instead of a stuck test run.
            Assert.True(System.Threading.Tasks.Task.Run(() => pt.ToString()).Wait(System.TimeSpan.FromSeconds(10)));
        }
    }
}

/*
 * Checks Setup and Configuration validation, the Serializer file round trip, the LastUsedFiles
 * history and the platinum calibration tables. ValidSetup builds one setup that passes every
 * check, and each negative case starts from a fresh copy and breaks a single field, so a failure
 * points at that field. File tests write to temporary locations and delete them in finally; the
 * history test also switches the process working directory and restores it.
 */
using System;
using System.IO;
using System.Linq;
using PrivaRex.Device.Calibration;
using PrivaRex.Device.DataStructures;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.PT;
using PrivaRex.Utility;
using Xunit;

namespace PrivaRex.Tests
{
    public class SetupTests
    {
        /// <summary>
        /// Input range -20 to 120 sits inside the Pt-100 limits of -200 to 850 checked below, and
        /// tag, damping and ranges are each within their validators' bounds.
        /// </summary>
        internal static Setup ValidSetup()
        {
            var setup = new Setup
            {
                SerialNumber = 1234567,
                Tag = "Boiler 3",
                Damping = 5,
                AmbientUnit = eAmbientUnit.C,
                OutputRange = new Range(4, 20),
                DisplayRange = new Range(0, 100),
                Sensor = new PT100385(eWireNumber.Four)
            };
            setup.Sensor.InputRange.Set(-20, 120);
            return setup;
        }

        [Fact]
        public void ValidateAcceptsAValidSetupAndRejectsEachBadField()
        {
            Assert.True(ValidSetup().Validate());

            // A fresh setup for each case, since every case mutates the one it gets.
            Setup setup = ValidSetup();
            setup.Tag = "";
            Assert.False(setup.Validate());

            setup = ValidSetup();
            // Damping must be 0-12; on Setup, ValidateAndThrow returns false for 13, while the
            // Status case below throws with the range message.
            setup.Damping = 13;
            Assert.False(setup.ValidateAndThrow());

            setup = ValidSetup();
            setup.OutputRange = new Range(4, 20.002f);
            Assert.False(setup.Validate());

            setup = ValidSetup();
            // -250 is below the sensor's -200 floor; the next case reverses minimum and maximum.
            setup.Sensor.InputRange.Set(-250, 120);
            Assert.False(setup.Validate());

            setup = ValidSetup();
            setup.Sensor.InputRange.Set(120, -20);
            Assert.False(setup.Validate());

            var status = new Status { SerialNumber = 1, Tag = "t", Damping = 13 };
            Assert.Equal("Value must be between: 0-12", Assert.Throws<ValidationException>(() => status.ValidateAndThrow()).Message);
        }

        [Fact]
        public void FieldValidatorsGiveTheirMessages()
        {
            string msg;
            Assert.False(Configuration.ValidateTag("", out msg));
            Assert.Equal("Field can't be empty", msg);
            // Tags are 1 to 19 characters, the width the device pads to.
            Assert.False(Configuration.ValidateTag(new string('x', 20), out msg));
            Assert.Equal("Maximum length is: 19", msg);
            Assert.True(Configuration.ValidateTag(new string('x', 19), out msg));

            Assert.True(Configuration.ValidateDamping(12));
            Assert.Throws<ValidationException>(() => Configuration.ValidateDamping(-1));

            Assert.True(Configuration.ValidateOutputMinimum(4.005f, out msg));
            Assert.False(Configuration.ValidateOutputMinimum(3.995f, out msg));
            Assert.Equal("Value must be greater than: 4.00", msg);
            Assert.False(Configuration.ValidateOutputMinimum(4.002f, out msg));
            Assert.False(Configuration.ValidateOutputMaximum(20.005f, out msg));
            Assert.Equal("Value must be smaller than: 20.00", msg);

            Setup setup = ValidSetup();
            // A range out of bounds at both ends gives both input messages, quoting the PT100385
            // limits.
            setup.Sensor.InputRange.Set(-250, 900);
            Assert.False(Setup.ValidateInputMinimum(setup, out msg));
            Assert.Equal("Must be greater than: -200", msg);
            Assert.False(Setup.ValidateInputMaximum(setup, out msg));
            Assert.Equal("Must be smaller than: 850", msg);

            Assert.False(setup.ValidateDisplayRange(new Range(5, 5), out msg));
            Assert.Equal("Minimum value must be smaller than Maximum value.", msg);

            // Serial numbers are accepted from 1 to 9999999, seven digits at most.
            Assert.True(Configuration.ValidateSerialNumber(1, out msg));
            Assert.True(Configuration.ValidateSerialNumber(9999999, out msg));
            Assert.False(Configuration.ValidateSerialNumber(0, out msg));
            Assert.False(Configuration.ValidateSerialNumber(10000000, out msg));
        }

        [Fact]
        public void SetupFileRoundTripsAndOtherFilesGiveNull()
        {
            string file = Path.GetTempFileName();
            try
            {
                Setup setup = ValidSetup();
                Serializer.CryptoSerializeObject(file, setup);
                Setup loaded = Serializer.CryptoDeSerializeObject<Setup>(file);

                // The loaded setup equals the saved one, including sensor type and input range.
                Assert.Equal(setup, loaded);
                Assert.Equal("Pt-100 4W (385)", loaded.Sensor.Name);
                Assert.Equal(setup.Sensor.InputRange, loaded.Sensor.InputRange);

                File.WriteAllText(file, "not a setup");
                // A file not in the serializer's format gives null rather than an exception.
                Assert.Null(Serializer.CryptoDeSerializeObject<Setup>(file));

                // A valid file holding another type also gives null, and Loaded staying false
                // shows no Marker finished deserializing while reading it.
                Serializer.CryptoSerializeObject(file, new Marker());
                Assert.Null(Serializer.CryptoDeSerializeObject<Setup>(file));
                Assert.False(Marker.Loaded);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A type that no setup file holds; it tells whether a file made the formatter load it.
        /// </summary>
        [Serializable]
        private class Marker
        {
            internal static bool Loaded;

            [System.Runtime.Serialization.OnDeserialized]
            private void onDeserialized(System.Runtime.Serialization.StreamingContext context)
            {
                Loaded = true;
            }
        }

        [Fact]
        public void LastUsedFilesKeepsTheLastFourInItsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string previous = Environment.CurrentDirectory;
            try
            {
                // Six setup files 0.set to 5.set; file 1 is then deleted while still listed in the
                // saved history.
                string[] files = Enumerable.Range(0, 6).Select(i => Path.Combine(folder, i + ".set")).ToArray();
                foreach (string file in files)
                    Serializer.CryptoSerializeObject(file, ValidSetup());
                File.Delete(files[1]);
                var saved = new SlidingBuffer<string>(4);
                saved.Add(files[0]);
                saved.Add(files[1]);
                // LastUsedFiles reads and writes settings.con in the current directory, hence the
                // directory switch below.
                Serializer.CryptoSerializeObject(Path.Combine(folder, "settings.con"), saved);
                Environment.CurrentDirectory = folder;

                // The missing file 1 is dropped when the history is loaded, leaving only file 0.
                Assert.Equal(new[] { files[0] }, LastUsedFiles.List);

                foreach (string file in files.Skip(2))
                    LastUsedFiles.AddFile(file);
                LastUsedFiles.AddFile(files[3]);
                // Adding 2, 3, 4 and 5 overflows the four slots and pushes out file 0; adding 3
                // again moves it to the end instead of storing it twice, giving 2, 4, 5, 3.
                Assert.Equal(new[] { files[2], files[4], files[5], files[3] }, LastUsedFiles.List);

                LastUsedFiles.RemoveFile(files[4]);
                Assert.Equal(new[] { files[2], files[5], files[3] }, LastUsedFiles.List);
                // Each change is saved right away, so the file holds the same list.
                Assert.Equal(LastUsedFiles.List, Serializer.CryptoDeSerializeObject<SlidingBuffer<string>>(Path.Combine(folder, "settings.con")));
            }
            finally
            {
                // The working directory is process-wide, so it is restored before the folder is
                // deleted.
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PlatinumCalibrationHasTheEndRowAndTheVoidTable()
        {
            CalibrationFile calibration = ValidSetup().Calibration;

            // The Pt-100 (385) setup selects this calibration file; its first table ends with the
            // asserted row and its second is a single all-zero row.
            Assert.Equal("PT10385", calibration.FileName);
            Assert.Equal(16777215, calibration.GetTable1().Last()[0]);
            Assert.Equal(new[] { new[] { 0, 0, 0, 0 } }, calibration.GetTable2());
        }
    }
}

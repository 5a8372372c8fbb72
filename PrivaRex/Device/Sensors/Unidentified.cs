/*
 * Placeholder sensor with an empty name and calibration file name, a default Range and an Unset
 * unit.
 */
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.Sensors
{
    public class Unidentified : GenericSensor
    {
        #region Init

        public Unidentified(USD2Device device)
            : base(device)
        {
        }

        #endregion

        #region Get Sensors Properties

        public override string Name
        {
            get { return string.Empty; }
        }

        public override Range SensorRange
        {
            // Built with Range's parameterless constructor, so no bounds are given here.
            get { return new Range(); }
        }

        internal override string CalibrationFileName
        {
            get { return string.Empty; }
        }

        internal override eSensorUnit SensorUnit
        {
            get { return eSensorUnit.Unset; }
        }

        internal override short CurrentReadingsDevider
        {
            // A divider of 1 leaves any reading divided by it unchanged.
            get { return 1; }
        }

        #endregion
    }
}

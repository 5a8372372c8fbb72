/*
 * Translates between PT sensors and one-byte sensor codes, using one static Wire table for each
 * pairing of PT size (50, 100, 500, 1000) with standard (385, 392). CanCreate decodes a code by
 * probing the eight tables in a fixed order, then builds the matching concrete class with the
 * decoded wire number. GetSensorByte goes the other way: it picks the table from the sensor's
 * PTType and STDType and asks it for the code of the sensor's wire number. CreateSensor builds a
 * sensor without a device. SupportsType accepts only classes derived from PT.
 */
using System;
using PrivaRex.Device.Sensors;
using PrivaRex.Device.Sensors.PT;

namespace PrivaRex.Device.Sensors.PT
{
    public class PTInterfacer : IInterfacer
    {
        #region Interface Methods

        /// <summary>
        /// Each size selects a 385 or a 392 class. Any STD other than STD385 takes the default
        /// branch and gives the 392 class, so STD392 is never tested explicitly here.
        /// </summary>
        public static GenericSensor CreateSensor(ePTType type, eSTDType STD, eWireNumber wire)
        {
            switch (type)
            {
                case ePTType.PT50:
                    switch (STD)
                    {
                        case eSTDType.STD385: return new PT50385(wire);
                        default: return new PT50392(wire);
                    }
                case ePTType.PT100:
                    switch (STD)
                    {
                        case eSTDType.STD385: return new PT100385(wire);
                        default: return new PT100392(wire);
                    }
                case ePTType.PT500:
                    switch (STD)
                    {
                        case eSTDType.STD385: return new PT500385(wire);
                        default: return new PT500392(wire);
                    }
                case ePTType.PT1000:
                    switch (STD)
                    {
                        case eSTDType.STD385: return new PT1000385(wire);
                        default: return new PT1000392(wire);
                    }
            }
            // Reached only when type matches none of the four sizes.
            return null;
        }

        public GenericSensor CanCreate(USD2Device device, byte sensorByte)
        {
            eWireNumber wire;
            // The first table that claims the byte wins, so the order matters only if two tables
            // share a code. wire receives the wire number decoded by the matching table.
            if (Pt50385.CanCreate(sensorByte, out wire))
            {
                return new PT50385(device, wire);
            }
            if (Pt50392.CanCreate(sensorByte, out wire))
            {
                return new PT50392(device, wire);
            }
            if (Pt100385.CanCreate(sensorByte, out wire))
            {
                return new PT100385(device, wire);
            }
            if (Pt100392.CanCreate(sensorByte, out wire))
            {
                return new PT100392(device, wire);
            }
            if (Pt500385.CanCreate(sensorByte, out wire))
            {
                return new PT500385(device, wire);
            }
            if (Pt500392.CanCreate(sensorByte, out wire))
            {
                return new PT500392(device, wire);
            }
            if (Pt1000385.CanCreate(sensorByte, out wire))
            {
                return new PT1000385(device, wire);
            }
            if (Pt1000392.CanCreate(sensorByte, out wire))
            {
                return new PT1000392(device, wire);
            }
            return null;
        }

        public byte GetSensorByte(GenericSensor sensor)
        {
            // Non-PT sensors throw. A PT whose type or standard has no case breaks out of the
            // switch and encodes as 0.
            if (sensor is PT)
            {
                var pt = sensor as PT;
                switch (pt.PTType)
                {
                    case ePTType.PT50:
                        switch (pt.STDType)
                        {
                            case eSTDType.STD385: return Pt50385.GetByte(pt.WireNumber);
                            case eSTDType.STD392: return Pt50392.GetByte(pt.WireNumber);
                        }
                        break;
                    case ePTType.PT100:
                        switch (pt.STDType)
                        {
                            case eSTDType.STD385: return Pt100385.GetByte(pt.WireNumber);
                            case eSTDType.STD392: return Pt100392.GetByte(pt.WireNumber);
                        }
                        break;
                    case ePTType.PT500:
                        switch (pt.STDType)
                        {
                            case eSTDType.STD385: return Pt500385.GetByte(pt.WireNumber);
                            case eSTDType.STD392: return Pt500392.GetByte(pt.WireNumber);
                        }
                        break;
                    case ePTType.PT1000:
                        switch (pt.STDType)
                        {
                            case eSTDType.STD385: return Pt1000385.GetByte(pt.WireNumber);
                            case eSTDType.STD392: return Pt1000392.GetByte(pt.WireNumber);
                        }
                        break;
                }
                return 0;
            }
            throw new Exception("Sensor type is not valid.");
        }

        public bool SupportsType(Type type)
        {
            // IsSubclassOf is false for PT itself, so only derived types are accepted, at any
            // depth.
            return type.IsSubclassOf(SensorType);
        }

        #endregion Interface Methods

        #region Members

        internal static Type SensorType = typeof(PT);
        /// <summary>
        /// Each line gives three codes for one size and standard pair. The same instance decodes in
        /// CanCreate and encodes in GetSensorByte, so a change here affects both directions
        /// together.
        /// </summary>
        internal static Wire Pt50385 = new Wire(64, 72, 80);
        internal static Wire Pt50392 = new Wire(68, 76, 84);
        internal static Wire Pt100385 = new Wire(65, 73, 81);
        internal static Wire Pt100392 = new Wire(69, 77, 85);
        internal static Wire Pt500385 = new Wire(66, 74, 82);
        internal static Wire Pt500392 = new Wire(70, 78, 86);
        internal static Wire Pt1000385 = new Wire(67, 75, 83);
        internal static Wire Pt1000392 = new Wire(71, 79, 87);

        #endregion Members
    }
}

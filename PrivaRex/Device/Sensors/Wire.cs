/*
 * Holds the three sensor byte codes for two-, three- and four-wire connections and converts
 * between a code and its wire count in both directions.
 */
using System;

namespace PrivaRex.Device.Sensors
{
    public class Wire
    {
        private byte two, three, four;

        public Wire(byte two, byte three, byte four)
        {
            this.two = two;
            this.three = three;
            this.four = four;
        }

        public bool CanCreate(byte sensorByte, out eWireNumber wireNumber)
        {
            bool created = false;
            wireNumber = 0;

            // Checked in the order two, three, four, so if two codes are equal the lower wire
            // count wins. With codes 10, 11 and 12, byte 11 gives Three; an unknown byte returns
            // false with wire number 0.
            if (two.Equals(sensorByte))
            {
                created = true;
                wireNumber = eWireNumber.Two;
            }
            else if (three.Equals(sensorByte))
            {
                created = true;
                wireNumber = eWireNumber.Three;
            }
            else if (four.Equals(sensorByte))
            {
                created = true;
                wireNumber = eWireNumber.Four;
            }

            return created;
        }

        public byte GetByte(eWireNumber wire)
        {
            switch (wire)
            {
                case eWireNumber.Two:
                    return two;

                case eWireNumber.Three:
                    return three;

                case eWireNumber.Four:
                    return four;

                default:
                    throw new Exception("Wire number is not exists.");
            }
        }
    }
}

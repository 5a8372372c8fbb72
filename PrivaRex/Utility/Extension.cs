/*
 * General helpers for array slicing with byte order, case-insensitive enum parsing, Celsius and
 * Fahrenheit conversion, and deep copying through binary serialization.
 */
using System;
using System.Linq;
using PrivaRex.Device.OpCodes.Helpers;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PrivaRex.Utility
{
    public static class Extension
    {
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            T[] result = new T[length];
            // Array.Copy throws when index plus length runs past the source, so callers get an
            // exception rather than a short result.
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        public static byte[] GetBytes(this byte[] source, int startIndex, int length, Endianness endianness = Endianness.Little)
        {
            bool isLittleEndian = endianness == Endianness.Little;
            byte[] sourceBytes = source.SubArray(startIndex, length);

            // Reverses only when the requested order differs from the machine's: asking for Big on
            // a little-endian machine reverses, and asking for Little leaves the bytes as they
            // are.
            if (isLittleEndian ^ BitConverter.IsLittleEndian)
                Array.Reverse(sourceBytes);

            return sourceBytes;
        }

        public static T ParseEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static float ConvertCelsiusToFahrenheit(this float celsius)
        {
            return (celsius * 1.8f) + 32F;
        }

        public static float ConvertFahrenheitToCelsius(this float fahrenheit)
        {
            return ((fahrenheit - 32F) * 5F) / 9F;
        }

        /// <summary>
        /// These short overloads are not extension methods, so call them through the class.
        /// Convert.ToInt16 rounds the result: 21 °C gives 69.8 and so 70.
        /// </summary>
        public static short ConvertCelsiusToFahrenheit(short celsius)
        {
            return Convert.ToInt16((celsius * 1.8F) + 32F);
        }

        public static short ConvertFahrenheitToCelsius(short fahrenheit)
        {
            return Convert.ToInt16(((fahrenheit - 32) * 5F) / 9F);
        }

        public static T DeepClone<T>(this T source)
        {
            // T is checked before the null test, so a null of a non-serializable type still
            // throws.
            if (!typeof(T).IsSerializable)
                throw new ArgumentException("The type must be serializable.", "source");

            if (ReferenceEquals(source, null))
                return default(T);

            var formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}

namespace PrivaRex.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Security.Cryptography;

    /// <summary>
    /// Serializer class helper.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Serializes an object to a file.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="filename">Name of the file.</param>
        /// <param name="objectToSerialize">The object to serialize.</param>
        public static void CryptoSerializeObject<T>(string filename, T objectToSerialize)
        {
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                CryptoStream cryptoStream = new CryptoStream(stream, des.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(cryptoStream, objectToSerialize);
                cryptoStream.FlushFinalBlock();
            }
        }

        /// <summary>
        /// Des Serializes an object from a file.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="filename">Name of the file.</param>
        /// <returns>Deserialized object.</returns>
        public static T CryptoDeSerializeObject<T>(string filename)
        {
            try
            {
                T objectToSerialize;
                using (Stream stream = File.Open(filename, FileMode.Open))
                {
                    CryptoStream cryptoStream = new CryptoStream(stream, des.CreateDecryptor(key, iv), CryptoStreamMode.Read);
                    BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new FileTypesBinder() };
                    objectToSerialize = (T)binaryFormatter.Deserialize(cryptoStream);
                }

                return objectToSerialize;
            }
            catch
            {
                return default(T);
            }
        }

        // ReSharper disable once InconsistentNaming
        private static DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        private static byte[] key = { 0x08, 0x1E, 0x0B, 0x73, 0x60, 0x05, 0x40, 0x24 };
        private static byte[] iv = { 2, 3, 8, 4, 6, 5, 7, 1 };


        /// <summary>
        /// Serializes an object to a file.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="filename">Name of the file.</param>
        /// <param name="objectToSerialize">The object to serialize.</param>
        public static void SerializeObject<T>(string filename, T objectToSerialize)
        {
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToSerialize);
            }
        }

        /// <summary>
        /// De serializes an object.
        /// </summary>
        /// <typeparam name="T">The object type.</typeparam>
        /// <param name="filename">Name of the file.</param>
        /// <returns>Deserialized object.</returns>
        public static T DeSerializeObject<T>(string filename)
        {
            T objectToSerialize;
            using (Stream stream = File.Open(filename, FileMode.Open))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new FileTypesBinder() };
                objectToSerialize = (T)binaryFormatter.Deserialize(stream);
            }

            return objectToSerialize;
        }

        /// <summary>
        /// Binds only the types that setup and settings files hold: this library's own types and
        /// the framework's queue that the sliding buffer keeps. Any other type stops the load.
        /// </summary>
        private sealed class FileTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName), false);
                if (type == null || !isFileType(type))
                    throw new SerializationException(string.Format("Type {0} is not allowed in this file.", typeName));
                return type;
            }

            private static bool isFileType(Type type)
            {
                if (type.IsGenericType && !type.GetGenericArguments().All(argument => argument == typeof(string) || isFileType(argument)))
                    return false;
                return type.Assembly == typeof(Serializer).Assembly || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Queue<>));
            }
        }
    }
}

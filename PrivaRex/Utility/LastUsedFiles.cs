namespace PrivaRex.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using PrivaRex.Device.DataStructures;

    /// <summary>
    /// The last used files class.
    /// </summary>
    public static class LastUsedFiles
    {
        #region Constants and Fields

        /// <summary>
        /// The size of the sliding buffer.
        /// </summary>
        private static readonly int MAX = 4;

        /// <summary>
        /// The file name.
        /// </summary>
        private static readonly string FILE_NAME = "settings.con";

        /// <summary>
        /// The locker object.
        /// </summary>
        private static object locker = new object();

        #endregion

        #region Static Fields

        /// <summary>
        /// The sliding buffer.
        /// </summary>
        private static SlidingBuffer<string> list;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="LastUsedFiles"/> class.
        /// </summary>
        static LastUsedFiles()
        {
            // If there is a settings file.
            if (File.Exists(SettingsFilePath))
            {
                // Any failure while loading or pruning the saved list lands in the catch below.
                // That includes a failure in clearNonExistFiles, which reads each listed file.
                try
                {
                    // Loads it.
                    list = Serializer.CryptoDeSerializeObject<SlidingBuffer<string>>(SettingsFilePath);

                    // Cleans the non exist files.
                    clearNonExistFiles();
                }
                catch
                {
                    // Otherwise creates it.
                    try
                    {
                        // The unreadable settings file is removed. A failed delete is ignored, and
                        // the empty buffer below is used either way.
                        File.Delete(SettingsFilePath);
                    }
                    catch
                    {
                    }

                    // Capacity is MAX, so at most 4 recent files are kept.
                    list = new SlidingBuffer<string>(MAX);
                }
            }
            else
            {
                // Otherwise creates it.
                list = new SlidingBuffer<string>(MAX);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the list.
        /// </summary>
        public static List<string> List
        {
            get
            {
                // ToList returns a new list, so callers cannot change the buffer through it.
                return list.ToList();
            }
        }

        /// <summary>
        /// Gets the settings file path.
        /// </summary>
        private static string SettingsFilePath
        {
            get
            {
                // The path follows the current working directory, so a changed directory points to
                // a different settings file.
                return Path.Combine(Environment.CurrentDirectory, FILE_NAME);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Adds the file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        public static void AddFile(string fileName)
        {
            list.Add(fileName);
            // Every change is written to disk at once.
            saveSettingsFile();
        }

        /// <summary>
        /// Removes the file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        public static void RemoveFile(string fileName)
        {
            list.Remove(fileName);
            saveSettingsFile();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the settings file.
        /// </summary>
        private static void saveSettingsFile()
        {
            lock (locker)
            {
                try
                {
                    // The buffer is written encrypted, in the same form the static constructor
                    // reads back.
                    Serializer.CryptoSerializeObject(SettingsFilePath, list);
                }
                catch (Exception ex)
                {
                    // Save errors are only logged, so the file can fall behind the list in memory.
                    Log.Log.Write("LastUsedFiles.saveSettingsFile()", ex);
                }
            }
        }

        /// <summary>
        /// Clears the non exist files.
        /// </summary>
        private static void clearNonExistFiles()
        {
            // A path counts as dead when the file is missing or deserializes to null as a Setup.
            var deadFiles = list.Where(filePath => !File.Exists(filePath) || null == Serializer.CryptoDeSerializeObject<Setup>(filePath));
            if (null != deadFiles)
            {
                foreach (var deadFile in deadFiles)
                {
                    list.Remove(deadFile);
                }
            }

            // Re-saves the file.
            saveSettingsFile();
        }

        #endregion
    }
}

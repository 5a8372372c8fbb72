/*
 * Builds CalibrationFile objects from embedded .DAT text resources and caches them by name. A new
 * file gets table 1 from the P-prefixed resource and table 2 from the L-prefixed one, with LVOID
 * used when no L resource exists. fillTable turns each space-separated line into integers and
 * hands it to the file's add method.
 */
namespace PrivaRex.Device.Calibration
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;

	static class CalibrationTables
	{
		private static Dictionary<string, CalibrationFile> dictionary;

		static CalibrationTables()
		{
			dictionary = new Dictionary<string, CalibrationFile>();
		}

		public static CalibrationFile GetFile(string fileName)
		{
			CalibrationFile file;
			// The cache is keyed on the exact name, so later requests for that name return the
			// same instance.
			if (dictionary.TryGetValue(fileName, out file))
			{
				return file;
			}
			else
			{
				file = convertFromDatFile(fileName);
				if (file != null)
					dictionary.Add(fileName, file);

				return file;
			}
		}

		private static CalibrationFile convertFromDatFile(string fileName)
		{
			CalibrationFile file = new CalibrationFile(fileName);
			addTable1(fileName, file);
			addTable2(fileName, file);
			return file;
		}

		private static void addTable1(string fileName, CalibrationFile file)
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			string resource = string.Format(@"PrivaRex.Device.Calibration.Files.P{0}.DAT", fileName);

			fillTable(file.AddTable1Row, asm, resource);	
		}

		private static void addTable2(string fileName, CalibrationFile file)
		{
			Assembly asm = Assembly.GetExecutingAssembly();

			string resource = string.Format(@"PrivaRex.Device.Calibration.Files.L{0}.DAT", fileName);

			// Only table 2 has this fallback; the table 1 resource is opened without a check.
			if (!asm.GetManifestResourceNames().Contains(resource))
				resource = (@"PrivaRex.Device.Calibration.Files.LVOID.DAT");

			fillTable(file.AddTable2Row, asm, resource);
		}

		private static void fillTable(Action<int[]> calibrationAction, Assembly assembly, string resource)
		{
			using (Stream stream = assembly.GetManifestResourceStream(resource))
			{
				using (StreamReader str = new StreamReader(stream))
				{
					string line;
					while ((line = str.ReadLine()) != null)
					{
						int[] splittedArray = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
						calibrationAction(splittedArray);
						// Reading stops after the row whose first value is 16777215. That row has
						// already been passed on, so it is kept if it has four values.
						if (splittedArray[0] == 16777215)
							break;
					}
				}
			}
		}
	}
}

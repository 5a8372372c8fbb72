/*
 * Keeps two in-memory tables of four-integer rows, which CalibrationTables fills from embedded
 * resources in read order and which callers get back as arrays.
 */
namespace PrivaRex.Device.Calibration
{
	using System.Collections.Generic;

	class CalibrationFile
	{
		private List<int[]> table1 = new List<int[]>();
		private List<int[]> table2 = new List<int[]>();
		public static readonly int ROW_SIZE = 4;

		public CalibrationFile(string fileName)
		{
			FileName = fileName;
		}

		public string FileName { get; private set; }

		public int Table1Length
		{
			get { return table1.Count; }
		}

		public int Table2Length
		{
			get { return table2.Count; }
		}

		/// <summary>
		/// A row whose length is not ROW_SIZE is dropped without notice.
		/// </summary>
		internal void AddTable1Row(int[] arr)
		{
			if (arr.Length == ROW_SIZE)
				table1.Add(arr);
		}

		internal void AddTable2Row(int[] arr)
		{
			if (arr.Length == ROW_SIZE)
				table2.Add(arr);
		}

		/// <summary>
		/// ToArray copies the list but not the rows, so the returned int arrays are the stored
		/// ones.
		/// </summary>
		public int[][] GetTable1()
		{
			return table1.ToArray();
		}

		public int[][] GetTable2()
		{
			return table2.ToArray();
		}
	}
}

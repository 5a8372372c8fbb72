/*
 * Holds three commands that stream calibration tables from the setup held by SendConfiguration
 * into device banks. The abstract base pairs a table with an address cursor. Each report carries a
 * size byte, two address bytes, the values from offset 3 and a checksum. Subclasses choose the
 * bank, value width, row shape and start address, and how one value is read from the table.
 * SendBounds sends column 0 of table 1 to bank 1, SendTable1 sends columns 1–3 of table 1 to bank
 * 2, and SendTable2 sends four columns of table 2 to bank 2 in two-byte fields.
 */
using System;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.OpCodes.Helpers.Addresses;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.OpCodes.Types.Setup.Tables
{
    /// <summary>
    /// Sends a table in chunks of up to MaximumValuesInSession values per report. EndInvoke
    /// re-invokes until every value is sent, then state is cleared; Invoke returns the first
    /// failure of any chunk.
    /// </summary>
    internal abstract class SendTableConfiguration : OpCode
    {
        /// <summary>
        /// Computed in PopulateOutReport for each chunk, before the base trims the report to
        /// OutReportSize.
        /// </summary>
        protected int outReportSize;
        protected DataStructures.Setup SetupFile
        {
            get { return parent.SendConfiguration.SetupFile; }
        }
        protected int[][] Table { get; set; }
        protected BaseAddresses Addresses { get; set; }
        private FunctionResult chainResult;

        protected abstract byte Bank { get; }
        protected abstract byte ValueSize { get; }
        protected abstract int NumberOfValuesInRow { get; }
        protected virtual int MaximumValuesInSession { get { return 21; } }

        protected abstract void PopulateValue(OutReport report);
        protected abstract void InitializeTableAndAddresses();

        public override byte OpCodeByte
        {
            get { return 0xA5; }
        }
        public override int OutReportSize
        {
            get { return outReportSize; }
        }
        public override int InReportRawDataSize
        {
            get { return 0; }
        }

        public SendTableConfiguration(OpCodesManager manager)
            : base(manager)
        {
            SupportsAck = true;
            SupportsAnswer = false;
            UseOpCodeInOutReport = false;
        }

        public override FunctionResult Invoke(object param = null)
        {
            FunctionResult result = parent.StartSendingConfiguration.Invoke(Bank);
            if (result.IsOK)
            {
                chainResult = FunctionResult.OK;
                result = base.Invoke();
                return result.IsOK ? chainResult : result;
            }
            // A failed bank start clears the state too, so the next send starts the table again.
            EndInvoke(result);
            return result;
        }

        /// <summary>
        /// The table and cursor are built only for the first chunk. Later chunks keep walking the
        /// same Addresses until EndInvoke clears it.
        /// </summary>
        protected override FunctionResult CheckParametersExists()
        {
            if (Addresses == null)
                InitializeTableAndAddresses();
            return FunctionResult.OK;
        }

        protected override void EndInvoke(FunctionResult result)
        {
            if (result.IsOK && Addresses.HasNext)
            {
                // Each nested Invoke starts the bank again and sends the next chunk. Its result
                // replaces chainResult, so the last chunk's outcome, or the first failure, reaches
                // the outer call.
                chainResult = Invoke();
            }
            else
            {
                // Clearing Addresses makes the next send rebuild the table from the current setup.
                outReportSize = 0;
                Addresses = null;
                Table = null;
            }
        }

        /// <summary>
        /// Layout: byte 0 is the size, bytes 1–2 are the addresses, values start at 3 and the
        /// checksum follows. For 40 two-byte values the first chunk holds 21 values (size 42,
        /// report 46 bytes), and the second holds 19 values (size 38 | 0x80 = 0xA6).
        /// </summary>
        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            try
            {
                byte tableSize = addTable(report);
                addSize(report, tableSize);
                addAddresses(report);
                addCheckSum(report, tableSize + 3);
                outReportSize = tableSize + 4;
                // Seal runs last because addAddresses must first write the start address of this
                // chunk.
                Addresses.Seal(tableSize);

                return FunctionResult.OK;
            }
            catch (Exception ex)
            {
                Log.Log.Write("OpCode SendBounds", Device, ex);
                return FunctionResult.Error;
            }
        }

        private byte addTable(OutReport report)
        {
            bool first = true;

            do
            {
                // Only the very first value of a table is read without incrementing. Every later
                // chunk begins by stepping past the value that ended the previous chunk.
                if (first && Addresses.GlobalIndex == 0)
                    first = !first;
                else
                    Addresses.IncreaseIndex();
                PopulateValue(report);
            }
            while (Addresses.HasNext && (Addresses.SessionIndex + 1) < Addresses.MaximumValuesInSession);

            // SessionIndex is the last slot filled, so slots 0 to 20 of three-byte values give (20
            // + 1) * 3 = 63 bytes.
            return (byte)((Addresses.SessionIndex + 1) * ValueSize);
        }

        private void addAddresses(OutReport report)
        {
            report.Insert(Addresses.FirstByte, 1);
            report.Insert(Addresses.SecondByte, 2);
        }

        private void addSize(OutReport report, byte size)
        {
            if (!Addresses.HasNext)
                size |= 0x80;
            report.Insert(size, 0);
        }

        private void addCheckSum(OutReport report, int reportSize)
        {
            report.MakeCheckSum(Bank, reportSize);
        }
    }

    internal class SendBounds : SendTableConfiguration
    {
        protected override byte ValueSize{get { return 3; }}
        protected override int NumberOfValuesInRow { get { return 1; } }
        protected override byte Bank { get { return 1; } }

        public SendBounds(OpCodesManager manager)
            : base(manager) {}

        protected override void InitializeTableAndAddresses()
        {
            // Row count and values come from table 1, and one value per row makes each row
            // contribute a single value.
            Addresses = new BoundAddresses(MaximumValuesInSession, SetupFile.Calibration.Table1Length, 0x31, 0x30);
            Table = SetupFile.Calibration.GetTable1();
        }

        protected override void PopulateValue(OutReport report)
        {
            // Each value takes three bytes from offset 3, so session slot 2 lands at offset 9.
            report.InsertThreeToInt(Table[Addresses.GlobalIndex][0], 3 + (Addresses.SessionIndex * ValueSize));
        }
    }

    internal class SendTable1 : SendTableConfiguration
    {
        /// <summary>
        /// Gives TableAddresses access for GetMatrixIndexes while storing into the same base
        /// property that the shared chunking code uses.
        /// </summary>
        protected TableAddresses Addresses { get { return base.Addresses as TableAddresses; } set { base.Addresses = value; } }

        protected override byte ValueSize { get { return 3; } }
        protected override int NumberOfValuesInRow { get { return 3; } }
        protected override byte Bank { get { return 2; } }

        public SendTable1(OpCodesManager manager) : base(manager) { }

        protected override void InitializeTableAndAddresses()
        {
            Addresses = new TableAddresses(MaximumValuesInSession, SetupFile.Calibration.Table1Length, NumberOfValuesInRow, 0x01, 0x00, ValueSize);
            Table = SetupFile.Calibration.GetTable1();
        }

        protected override void PopulateValue(OutReport report)
        {
            Tuple<int, int> matrix = Addresses.GetMatrixIndexes();
            // The column is shifted by one to skip column 0, which SendBounds sends. Global index
            // 4 with three values per row reads Table[1][2].
            report.InsertThreeToInt(Table[matrix.Item1][1 + matrix.Item2], 3 + (Addresses.SessionIndex * ValueSize));
        }
    }

    internal class SendTable2 : SendTableConfiguration
    {
        protected TableAddresses Addresses { get { return base.Addresses as TableAddresses; } set { base.Addresses = value; } }
        
        protected override byte ValueSize { get { return 2; } }
        protected override int NumberOfValuesInRow { get { return 4; } }
        protected override byte Bank { get { return 2; } }

        public SendTable2(OpCodesManager manager) : base(manager) { }

        protected override void InitializeTableAndAddresses()
        {
            Addresses = new TableAddresses(MaximumValuesInSession, SetupFile.Calibration.Table2Length, NumberOfValuesInRow, 0xD1, 0xD0, ValueSize);
            Table = SetupFile.Calibration.GetTable2();
        }

        protected override void PopulateValue(OutReport report)
        {
            Tuple<int, int> matrix = Addresses.GetMatrixIndexes();
            // With four values per row, global index 9 reads Table[2][1] into a two-byte field at
            // offset 3 + slot * 2.
            report.InsertThreeToShort(Table[matrix.Item1][matrix.Item2], 3 + (Addresses.SessionIndex * ValueSize));
        }
    }
}

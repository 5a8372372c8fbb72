/*
 * Sends a five-step command chain, one report per stage, and waits only for an ack on each. Every
 * stage first starts bank 1 through StartSendingConfiguration. Invoke moves the stage from None to
 * First and sends it. Each successful EndInvoke advances the stage and invokes the base again,
 * recursively, until the stage reaches Finiseh. One call therefore sends First, Second, Third and
 * Fourth. chainResult carries a failure from any nested stage back out of Invoke. A failed stage
 * resets Stage to None and ends the chain.
 */
using System;
using PrivaRex.Device.OpCodes.Helpers;
using PrivaRex.Device.DataStructures;

namespace PrivaRex.Device.OpCodes.Types.Actions
{
    internal class ResetRadingsMinMax : OpCode
    {
        #region Static

        private static readonly byte BANK = 1;

        #endregion

        #region Properties

        public eStage Stage { get; private set; }
        private FunctionResult chainResult;

        public override byte OpCodeByte { get { return 0xA5; } }
        public override int OutReportSize { get { return 5; } }
        public override int InReportRawDataSize { get { return 0; } }
        /// <summary>
        /// Putting the stage into the name makes each step of the chain distinguishable in the log.
        /// </summary>
        public override string Name { get { return string.Format("{0} Type: {1}", base.Name, Stage.ToString()); } }

        #endregion

        #region Constructors

        public ResetRadingsMinMax(OpCodesManager manager): base(manager) 
        {
            SupportsAck = true;
            SupportsAnswer = false;
            UseOpCodeInOutReport = false;
            Stage = eStage.None;
        }

        #endregion

        #region Override Methods

        public override FunctionResult Invoke(object param = null)
        {
            FunctionResult result = parent.StartSendingConfiguration.Invoke(BANK);
            if (result.IsOK)
            {
                // Resetting to None here means a new call always starts at First, even after a
                // previous chain stopped at Finiseh or failed midway.
                Stage = eStage.None;

                setNextStage();

                // Reset before the chain so a failure from an earlier call is not returned again.
                chainResult = FunctionResult.OK;
                result = base.Invoke(null);
                // A base failure on the First stage is returned directly. Otherwise the outcome of
                // the later stages, held in chainResult, is returned.
                return result.IsOK ? chainResult : result;
            }
            return result;
        }

        protected override FunctionResult PopulateOutReport(OutReport report)
        {
            // Convert.ToByte on the enum gives its underlying numeric value, which becomes the
            // second byte of the report.
            report.Insert(new byte[]{0x81, Convert.ToByte(Stage),0xFF, 0xBB}, 0);
            report.MakeCheckSum(BANK, 4);

            return FunctionResult.OK;
        }

        protected override void EndInvoke(FunctionResult result)
        {
            if (result.IsOK)
            {
                // The stage advances after each ack. When Fourth succeeds, it becomes Finiseh and
                // no further report is sent.
                setNextStage();
                if (Stage != eStage.Finiseh)
                {
                    FunctionResult res = parent.StartSendingConfiguration.Invoke(BANK);
                    // A failed bank start or stage ends the chain, and Invoke returns that failure.
                    if (!res.IsOK || !(res = base.Invoke(null)).IsOK)
                        chainResult = res;
                }
            }
            else
                Stage = eStage.None;
        }

        #endregion

        /// <summary>
        /// There is no case for Finiseh, so the stage stays at Finiseh once reached.
        /// </summary>
        private void setNextStage()
        {
            switch (Stage)
            {
                case eStage.None:
                    Stage = eStage.First;
                    break;
                case eStage.First:
                    Stage = eStage.Second;
                    break;
                case eStage.Second:
                    Stage = eStage.Third;
                    break;
                case eStage.Third:
                    Stage = eStage.Fourth;
                    break;
                case eStage.Fourth:
                    Stage = eStage.Finiseh;
                    break;
            }
        }
    }
}

using VALRELIO.Contracts.Model;

namespace WMT.ViewModel
{
    public class LDFRInstructionsViewModel : InstructionsViewModel
    {
        public LDFRInstructionsViewModel()
        {
        }

        /// <summary>
        /// Marks long-delay free recall as next and saves it straight away.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            WmtResult.NextSubtest = WmtSubtestNames.LDFR;
            WmtService.UpdateEntity(WmtResult);
        }
    }
}

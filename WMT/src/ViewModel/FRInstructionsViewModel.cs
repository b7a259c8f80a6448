using VALRELIO.Contracts.Model;

namespace WMT.ViewModel
{
    public class FRInstructionsViewModel : InstructionsViewModel
    {
        public FRInstructionsViewModel()
        {
        }

        /// <summary>
        /// Marks free recall as next and saves it straight away.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            WmtResult.NextSubtest = WmtSubtestNames.FR;
            WmtService.UpdateEntity(WmtResult);
        }
    }
}

using VALRELIO.Contracts.Model;

namespace WMT.ViewModel
{
    public class IRInstructionsViewModel : InstructionsViewModel
    {
        /// <summary>
        /// Unlike the other instruction screens, this one sets the next subtest without saving it.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            WmtResult.NextSubtest = WmtSubtestNames.IR;
        }

        public IRInstructionsViewModel()
        {
        }
    }
}

/*
 * Instructions screen for PA whose set-next-subtest action records PA as the next subtest on
 * WmtResult and saves it.
 */
using VALRELIO.Contracts.Model;

namespace WMT.ViewModel
{
    public class PAInstructionsViewModel : InstructionsViewModel
    {
        public PAInstructionsViewModel()
        {
        }

        protected override void ExecuteSetNextSubtestCommand()
        {
            WmtResult.NextSubtest = WmtSubtestNames.PA;
            WmtService.UpdateEntity(WmtResult);
        }
    }
}

using VALRELIO.Contracts.Model;


namespace WMT.ViewModel
{
    public class DRInstructionsViewModel : InstructionsViewModel
    {
        public DRInstructionsViewModel()
        {
        }

        /// <summary>
        /// Marks delayed recall as next and saves it straight away.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            WmtResult.NextSubtest = WmtSubtestNames.DR;
            WmtService.UpdateEntity(WmtResult);
        }
    }
}

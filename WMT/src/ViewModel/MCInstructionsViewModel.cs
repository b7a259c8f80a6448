using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.Model;
using CommonServiceLocator;

namespace WMT.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MCInstructionsViewModel : InstructionsViewModel
    {
        public MCInstructionsViewModel()
            : base()
        {
            
        }

        /// <summary>
        /// Records MC as the subtest to resume from and saves it at once, so a restart brings back
        /// this instructions screen.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            WmtResult.NextSubtest = WmtSubtestNames.MC;
            // The result is saved right after the change, before the subtest runs, so an
            // interrupted session resumes at MC.
            WmtService.UpdateEntity<WmtResult>(WmtResult);
        }
    }
}

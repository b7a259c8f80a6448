/*
 * Supplies a report view with a test result and two image URIs, one for correct and one for wrong
 * answers. The result is not passed in: the Loaded command copies it from the shared
 * WmtResultInstance when the view loads, and Set notifies bindings if it changed.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;

namespace VALRELIO.ViewModel
{
   public class PerQuestionReportViewModel : ViewModelBase
   {
      public string CorrectImageUriString { get; set; }
      public string WrongImageUriString { get; set; }

      public const string TestResultPropertyName = "TestResult";
      private WmtResult _testResult;

      public WmtResult TestResult
      {
         get
         {
            return _testResult;
         }
         set
         {
            Set(() => TestResult, ref _testResult, value);
         }
      }

      public PerQuestionReportViewModel()
      {
         CorrectImageUriString = StringConstants.CheckImageUri;
         WrongImageUriString = StringConstants.RedXImageUri;
      }

      private RelayCommand _loadedCommand;

      public RelayCommand LoadedCommand
      {
         get
         {
            return _loadedCommand
               ?? (_loadedCommand = new RelayCommand(
               () =>
               {
                  // Read on each load, so the view shows whatever result is current at that
                  // moment.
                  TestResult = WmtResultInstance.Instance.WmtResult;
               }));
         }
      }
   }
}

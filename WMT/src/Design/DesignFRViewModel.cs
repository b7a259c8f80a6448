/*
 * Design-time model for the free recall view, filled with a sample patient, language and result so
 * the view has data to show. The constructor builds a WmtResult with empty Responses and
 * FRIntrusions, reads question items from a language file, adds twenty responses and then six
 * sample intrusions. The left-click command exists so its binding resolves, but its action does
 * nothing.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using System.Collections.ObjectModel;
namespace WMT.Design
{
    public class DesignFRViewModel : ViewModelBase
    {
        // Button Image Uri String Properties
        public string DoneButtonImageUriString { get; set; }
        public const string WmtResultPropertyName = "WmtResult";
        private WmtResult _wmtResult;
        public WmtResult WmtResult
        {
            get
            {
                return _wmtResult;
            }
            set
            {
                Set(() => WmtResult, ref _wmtResult, value);
            }
        }
        public WmtResponse TargetSelectedResponse { get; set; }
        public WmtResponse PromptSelectedResponse { get; set; }
        // Intrusion Word to Add Text Box
        public string IntrusionToAdd { get; set; }
        // Left click command for intrusion word list box
        RelayCommand _leftClickCommand;
        public RelayCommand LeftClickCommand
        {
            get
            {
                // Created on first access and reused afterwards, so every read of the property
                // returns the same command.
                return _leftClickCommand ?? (_leftClickCommand = new RelayCommand(ExecuteLeftClickCommand));
            }
        }
        private void ExecuteLeftClickCommand()
        {
        }
        public DesignFRViewModel()
        {
            var pat = new Patient { FirstName = "First", LastName = "Last" };
            this.DoneButtonImageUriString = "F:\\Neuro Office\\VALRELIO-MVVM-Plugins\\wmt\\wmt\\Images\\German\\Instructions\\PA\\Done.png";
            var language = new WmtLanguage(999, "English", true, new ObservableCollection<DummyName>() { new WmtDummyName("Example Dummy Name") }, false)
                { IsTranslatedSubInstructions = true };
            // Responses and FRIntrusions are created here because the loop and the intrusion lines
            // below add to them.
            this.WmtResult = new WmtResult(pat, language) { Responses = new ObservableCollection<WmtResponse>(), FRIntrusions = new ObservableCollection<WmtFRIntrusion>() };
            string languageName = "English";
            var qs = ParseLanguageFile.GetQs(languageName, @"F:\Neuro Office\VALRELIO-MVVM-Plugins\wmt\wmt\Language Files\Originals\EnglishWords.wmt");
            // Takes the first twenty questions, so the file must yield at least twenty or qs[i] is
            // out of range. For example, i = 3 gives a response with FRPrompt 3, FRTarget 3 and
            // the fourth question.
            for (int i = 0; i < 20; i++)
            {
                var response = new WmtResponse { FRPrompt = i, FRTarget = i, WmtQ = qs[i] };
                // Points both prompt and target at their FR images for the given language, passing
                // 1 as the last argument for every response.
                response.WmtQ.Prompt.SetCurrentImageUriString(languageName, "FR", 1);
                response.WmtQ.Target.SetCurrentImageUriString(languageName, "FR", 1);
                this.WmtResult.Responses.Add(response);
            }
            this.WmtResult.FRIntrusions.Add(new WmtFRIntrusion() { Word = "Intrusion 0", Count = 0 });
            this.WmtResult.FRIntrusions.Add(new WmtFRIntrusion() { Word = "INTRUSION 2", Count = 2 });
            this.WmtResult.FRIntrusions.Add(new WmtFRIntrusion() { Word = "INTR 3", Count = 3 });
            this.WmtResult.FRIntrusions.Add(new WmtFRIntrusion() { Word = "Intr 4", Count = 4 });
            this.WmtResult.FRIntrusions.Add(new WmtFRIntrusion() { Word = "Intr 5", Count = 5 });
            this.WmtResult.FRIntrusions.Add(new WmtFRIntrusion() { Word = "Intr 6", Count = 6 });
            IntrusionToAdd = "Example Intrusion";
        }
    }
}

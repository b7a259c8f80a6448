/*
 * Shared design-time base for the instruction screens: it sets a Begin button image, a sample
 * patient and language, and a WmtResult inherited from the test base. Subclasses choose
 * ImageUriString in their own constructors.
 */
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using System.Collections.ObjectModel;
namespace WMT.Design
{
    public class DesignInstructionsViewModel : DesignTestViewModel
    {
        public string ImageUriString { get; set; }
        public string BeginButtonImageUriString { get; set; }
        /// <summary>
        /// This initializer runs before any constructor body, so subclass constructors can already
        /// read it. The trailing backslash lets them append a file name directly.
        /// </summary>
        protected string BaseInstructionsImagePath = StringConstants.BaseWmtAppDataImagesPath + "\\English\\Instructions\\";
        public DesignInstructionsViewModel()
        {
            this.BeginButtonImageUriString = "F:\\Neuro Office\\VALRELIO-MVVM-Plugins\\wmt\\wmt\\Images\\German\\Instructions\\PA\\Begin.png";
            var pat = new Patient { FirstName = "First", LastName = "Last" };
            var language = new WmtLanguage(999, "English", true, new ObservableCollection<DummyName>() { new WmtDummyName("Example Dummy Name") }, false)
                { IsTranslatedSubInstructions = true };
            this.WmtResult = new WmtResult(pat, language);
        }
    }
}

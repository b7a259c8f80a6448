/*
 * Design-time model for the IR/DR view: one sample question with a prompt, a target and seven
 * other items, with the prompt shown as the left word and the target as the right word. LoadNext
 * only increments SelectedQIndex, while SelectedQ and the two words stay as they are. None of
 * these properties raise change notifications. SaveResponseCommand runs an empty action.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using System.Collections.ObjectModel;
using System.IO;
namespace WMT.Design
{
    public class DesignIRDRViewModel : ViewModelBase
    {
        public WmtQItem LeftWord { get; set; }
        public WmtQItem RightWord { get; set; }
        public int SelectedQIndex { get; set; }
        public WmtQ SelectedQ { get; set; }
        public ObservableCollection<WmtQ> WmtQs { get; private set; }
        // Button image uri string properties for use in Data Binding.
        public string InstructionsImageUriString { get; set; }
        // Command to progress to the next Q.
        RelayCommand _loadNext;
        /// <summary>
        /// Built lazily on first read and then reused. Each execution adds one to the index, so
        /// after two runs from the start it is 2.
        /// </summary>
        public RelayCommand LoadNext
        {
            get
            {
                return _loadNext ?? (_loadNext = new RelayCommand(() =>
                {
                    this.SelectedQIndex++;
                }));
            }
        }
        // Command for saving the current user response
        RelayCommand _saveResponseCommand;
        public RelayCommand SaveResponseCommand
        {
            get
            {
                return _saveResponseCommand ?? (_saveResponseCommand = new RelayCommand(() =>
                {
                }));
            }
        }
        public DesignIRDRViewModel()
        {
            string languageName = "English";
            this.SelectedQIndex = 0;
            this.SelectedQ = new WmtQ(1, 
                new WmtQItem("DOG", WmtQItemType.Prompt), 
                new WmtQItem("CAT", WmtQItemType.Target, 2), 
                new WmtQItem("FOIL", WmtQItemType.Foil, 3), 
                new WmtQItem("T FOIL", WmtQItemType.TFoil, 1), 
                new WmtQItem("D FOIL", WmtQItemType.DFoil, 6), 
                new WmtQItem("D T FOIL", WmtQItemType.DTFoil, 5), 
                new WmtQItem("BIZARRE", WmtQItemType.Bizarre, 7), 
                new WmtQItem("EXTRA 1", WmtQItemType.Extra1, 4), 
                new WmtQItem("EXTRA 2", WmtQItemType.Extra2, 0), 
                true, 
                true);
            // Create some sample Wmt images
            this.SelectedQ.Prompt.SetCurrentImageUriString(languageName, "IRDR", this.SelectedQ.QNum);
            // Image strings are keyed by the language name, the IRDR section and the question's
            // own number.
            this.SelectedQ.Target.SetCurrentImageUriString(languageName, "IRDR", this.SelectedQ.QNum);
            this.LeftWord = this.SelectedQ.Prompt;
            this.RightWord = this.SelectedQ.Target;
            // Path.Combine joins the base path, language folder, Instructions folder and file
            // name, adding separators between the parts.
            this.InstructionsImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, languageName, "Instructions", "IRDRInstructions.png");
        }
    }
}

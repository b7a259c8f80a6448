/*
 * Supplies fixed design-time data for a PA screen. It holds one prompt/target question in a
 * single-node linked list, a result for a sample patient with a sample English language, and a
 * response to that question with sample PA text. It inherits the instructions design model and
 * sets its own instructions image path to the PA instructions picture.
 */
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;
using WMT.Business;
using VALRELIO.Contracts.Resources;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;

namespace WMT.Design
{
    public class DesignPAViewModel : DesignInstructionsViewModel
    {
        #region Properties

        #region WmtQ

        public WmtQ SelectedQ { get; set; }
        public LinkedList<WmtQ> WmtQs { get; set; }

        #endregion

        #region Result

        public WmtResult WmtResult { get; set; }

        #endregion

        #region Response

        public WmtResponse CurrentResponse { get; set; }

        public bool EnableActualResponse { get; set; }

        #endregion

        public string InstructionsImageUriString { get; set; }

        #endregion

        public DesignPAViewModel()
        {
            SelectedQ = new WmtQ() {Prompt = new WmtQItem("PROMPT", WmtQItemType.Prompt), Target = new WmtQItem(@"TARGET", WmtQItemType.Target)};

            WmtQs = new LinkedList<WmtQ>();
            WmtQs.AddLast(SelectedQ);
            // Reassigns the same instance read back from the list's only node, so SelectedQ and
            // the list share one object.
            SelectedQ = WmtQs.First.Value;

            WmtLanguage wmtLanguage = new WmtLanguage(999, "English", true,
                new ObservableCollection<DummyName> { new WmtDummyName("Example Dummy Name") }, false);
            wmtLanguage.IsTranslatedSubInstructions = false;
            WmtResult = new WmtResult(new Patient { FirstName = "First", LastName = "Last"}, wmtLanguage);

            CurrentResponse = new WmtResponse(SelectedQ);
            CurrentResponse.PA = @"Actual Resp awef awef awef";

            EnableActualResponse = false;

            InstructionsImageUriString = BaseInstructionsImagePath + @"PAInstructions.png";
        }

    }
}

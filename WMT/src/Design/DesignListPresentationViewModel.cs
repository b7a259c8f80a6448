/*
 * Builds design-time sample data for a list presentation screen: a result with an empty patient
 * and an English language, one question covering all nine item types, and an ordered list of
 * questions. The list places the questions parsed from the English word file between two
 * references to one blank question, whose prompt and target both show the blank list image.
 */
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using WMT.Business;

using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Resources;

namespace WMT.Design
{
    public class DesignListPresentationViewModel : ViewModelBase
    {
        public const string TestImageUriPropertyName = "TestImageUri";

        public WmtResult WmtResult { get; set; }
        
        private string _testImageUri = "pack://application:,,,/WMT;component/Images/DOG.png";
        public ObservableCollection<WmtQ> WmtQs { get; set; } 

        public string TestImageUri
        {
            get { return _testImageUri; }
            // MvvmLight's Set raises PropertyChanged only when the new value differs from the
            // stored one.
            set { Set(() => TestImageUri, ref _testImageUri, value); }
        }

        public WmtQ TestSingleWmtQ
        {
            get
            {
                // Built anew on every get; the trailing numbers on the eight non-prompt items are
                // all distinct and cover 0 to 7.
                return new WmtQ(1,
                                new WmtQItem("PROMPT", WmtQItemType.Prompt),
                                new WmtQItem("TARGET", WmtQItemType.Target, 2),
                                new WmtQItem("FOIL", WmtQItemType.Foil, 3),
                                new WmtQItem("T FOIL", WmtQItemType.TFoil, 1),
                                new WmtQItem("D FOIL", WmtQItemType.DFoil, 6),
                                new WmtQItem("D T FOIL", WmtQItemType.DTFoil, 5),
                                new WmtQItem("BIZARRE", WmtQItemType.Bizarre, 7),
                                new WmtQItem("EXTRA 1", WmtQItemType.Extra1, 4),
                                new WmtQItem("EXTRA 2", WmtQItemType.Extra2, 0),
                                true, true);
            }
        }

        public DesignListPresentationViewModel()
        {
            WmtResult = new WmtResult(new Patient(), new WmtLanguage(1, "English", true, new ObservableCollection<DummyName>(), false));
            WmtQs = new ObservableCollection<WmtQ>();

            TestImageUri = @"pack://application:,,,/WMT;component/Images/DOG.png";

            string language = "English";

            // line to blankImage to start out
            WmtQ blankQ = new WmtQ();
            blankQ.Prompt = new WmtQItem();
            // Path.Combine joins the images folder and the file name, and .png is then appended to
            // the combined result.
            blankQ.Prompt.CurrentImageUriString = System.IO.Path.Combine(StringConstants.BaseWmtAppDataImagesPath,
                "BlankListPresImage") + ".png";
            blankQ.Target = new WmtQItem();
            blankQ.Target.CurrentImageUriString = System.IO.Path.Combine(StringConstants.BaseWmtAppDataImagesPath,
                "BlankListPresImage") + ".png";

            

            WmtQs.Add(blankQ);
            foreach (WmtQ q in ParseLanguageFile.GetQs(language, @"F:\Projects\VALRELIO-MVVM-Plugins\wmt\wmt\Language Files\Originals\EnglishWords.wmt"))
            {
                // Prompt and target image paths use the ListPresentation folder and this
                // question's QNum, with the fixed English language set above.
                q.Prompt.SetCurrentImageUriString(language, @"ListPresentation", q.QNum);
                q.Target.SetCurrentImageUriString(language, @"ListPresentation", q.QNum);
                WmtQs.Add(q);
            }
            // The same blank object is added again, so the list both starts and ends on the blank
            // image.
            WmtQs.Add(blankQ);
        }

    }
}

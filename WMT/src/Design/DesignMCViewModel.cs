/*
 * Prepares design-time data for a multiple-choice screen from the first question parsed from the
 * English word file, using German as the language setting. That question's items are ordered by
 * MCIndex, and each gets an image path in the MC folder for question 1. The instructions image
 * path is built from the app data images path, the language and an Instructions folder.
 */
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using WMT.Business;
using VALRELIO.Contracts.Resources;
using System.Linq;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Services;
using GalaSoft.MvvmLight.Command;

using System.IO;

using System.Windows;
using System.Windows.Controls;

namespace WMT.Design
{
    public class DesignMCViewModel : ViewModelBase
    {
        #region Properties

        public ObservableCollection<WmtQItem> MCItems { get; set; } 
        public WmtQ SelectedQ { get; set; }
        public string InstructionsImageUriString { get; set; }


        #endregion

        public DesignMCViewModel()
        {
            string language = "German";

            ObservableCollection<WmtQ> wmtQs = ParseLanguageFile.GetQs(language,
                                                                       @"F:\Projects\VALRELIO-MVVM-Plugins\wmt\wmt\Language Files\Originals\EnglishWords.wmt");

            // Takes index 0, so the parsed file must yield at least one question.
            SelectedQ = wmtQs[0];
            SelectedQ.Prompt.SetCurrentImageUriString(language, @"MC\", 1);

            MCItems = new ObservableCollection<WmtQItem>();
            // Sorted ascending by MCIndex, so the item with the lowest index comes first.
            MCItems = SelectedQ.GetWmtQItems().OrderBy(i => i.MCIndex).ToObservableCollection();

            foreach (var item in MCItems)
            {
                item.SetCurrentImageUriString(language, @"MC\", 1);
            }

            InstructionsImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, language,
                                                      @"Instructions", @"MCTestInstructions.png");
        }

    }
}

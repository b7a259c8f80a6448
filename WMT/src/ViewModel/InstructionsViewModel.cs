using System;
using System.IO;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using WMT.Helpers;
using log4net;

namespace WMT.ViewModel
{
    /// <summary>
    /// The instruction image is named after the concrete class with "ViewModel" removed, so
    /// FRInstructionsViewModel loads "FRInstructions.png". Renaming a subclass changes which file
    /// it looks for.
    /// </summary>
    public abstract class InstructionsViewModel : TestViewModel
    {
        public string BeginButtonImageUriString { get; set; }

        private string _imageUriString = string.Empty;
        public const string ImageUriStringPropertyName = "ImageUriString";
        public string ImageUriString
        {
            get
            {
                return _imageUriString;
            }
            set
            {
                Set(() => ImageUriString, ref _imageUriString, value);
            }
        }

        public InstructionsViewModel()
        {
            ImageUriString = Path.Combine(VALRELIO.Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, @"Instructions\", GetType().Name.Replace("ViewModel", string.Empty) + ".png");

            if (WmtResult.Language.IsTranslatedSubInstructions)
            {
                // The Begin image is always taken from the PA folder, whatever the subtest.
                var baseUriString = Path.Combine(VALRELIO.Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath, WmtResult.Language.Name, @"Instructions\", "PA\\");
                BeginButtonImageUriString = (Path.Combine(baseUriString, "Begin") + ".png");
            }
        }
    }
}

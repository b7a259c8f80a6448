using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using WMT.Helpers;

namespace WMT.ViewModel
{
    /// <summary>
    /// Picks one dummy-name image at random for the chosen language.
    /// </summary>
    public class DummyNamesViewModel : TestViewModel
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ObservableCollection<DummyName> DummyNames { get; private set; }

        /// <summary>
        /// Initial value only; nothing in this class changes it.
        /// </summary>
        private string _testImageUriString = "C:\\Users\\sampleuser\\AppData\\Roaming\\VALRELIO\\WMT\\Images\\English\\DummyNames\\Edmonton Memory Test.png";
        public const string TestImageUriStringPropertyName = "TestImageUriString";
        public string TestImageUriString
        {
            get
            {
                return _testImageUriString;
            }
            set
            {
                Set(() => TestImageUriString, ref _testImageUriString, value);
            }
        }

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

        private RelayCommand _openListPresentationCommand;
        public RelayCommand OpenListPresentationCommand
        {
            get
            {
                return _openListPresentationCommand
                       ?? (_openListPresentationCommand = new RelayCommand(
                                                          () =>
                                                          {
                                                              Messenger.Default.Send(new NavigateSubtestMessage(this));
                                                          }));
            }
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
                                                // Picks an image on load only if the constructor
                                                // could not, so a name chosen earlier is kept;
                                                // with no names the image stays empty.
                                                if (string.IsNullOrEmpty(_imageUriString) && DummyNames != null && DummyNames.Count > 0)
                                                    ImageUriString = DummyNames.PickRandom().GetImageUriString();
                                            }));
            }
        }

        /// <summary>
        /// With no names for the language the image stays empty; a missing file is only logged, and
        /// the path is still used.
        /// </summary>
        public DummyNamesViewModel()
        {
            DummyNames = WmtService.GetDummyNames(WmtResult.Language);
            if (DummyNames != null && DummyNames.Count > 0)
            {
                ImageUriString = DummyNames.PickRandom().GetImageUriString();
                Log.Info("Chosen Dummy Name: " + _imageUriString);

                if (!File.Exists(_imageUriString))
                {
                    Log.Error("Dummy Name's Image File Does Not Exist");
                }
            }
        }

    }

}

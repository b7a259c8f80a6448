/*
 * Loaded fills Languages from the WMT service and preselects the one flagged IsDefault. OK is
 * enabled only while a language is selected; it checks that language's images on disk before
 * saving it as the default through the service. If the check fails, a warning box is shown and the
 * window stays open so another language can be picked. Cancel closes without saving anything.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Picks the default test language. OK saves it only if the language's image files are all
    /// in place.
    /// </summary>
    public class ChangeLanguageViewModel : ViewModelBase
    {
        private readonly IWmtService _wmtService;
        private readonly IValrelioDialogService _dialogService;

        #region Languages property
        public const string LanguagesPropertyName = "Languages";

        /// <summary>
        /// Starts as an empty collection so the view has a list to bind to before Loaded replaces
        /// it with the service's languages.
        /// </summary>
        private ObservableCollection<Language> _languages = new ObservableCollection<Language>();

        public ObservableCollection<Language> Languages
        {
            get
            {
                return _languages;
            }

            set
            {
                Set(() => Languages, ref _languages, value);
            }
        }
        #endregion

        #region SelectedLanguage property
        public const string SelectedLanguagePropertyName = "SelectedLanguage";

        private Language _selectedLanguage;

        public Language SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }

            set
            {
                Set(() => SelectedLanguage, ref _selectedLanguage, value);
                // OK's can-execute depends on the selection, so it is re-queried here. This also
                // happens when Set found the value unchanged.
                OKCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Commands
        private RelayCommand _loadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // If no language has IsDefault set, FirstOrDefault yields null and OK stays
                // disabled until the user picks one.
                return _loadedCommand ?? (_loadedCommand = new RelayCommand(
                    () =>
                    {
                        Languages = _wmtService.GetAllLanguages();
                        SelectedLanguage = Languages.FirstOrDefault(l => l.IsDefault);
                    }));
            }
        }

        private RelayCommand<ICloseable> _okCommand;
        public RelayCommand<ICloseable> OKCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new RelayCommand<ICloseable>(
                    (v) =>
                    {
                        // A language whose images are missing is refused and the dialog stays open.
                        if (!AllImagesPresent(_selectedLanguage))
                        {
                            ShowMissingImages();
                            return;
                        }
                        // Only reached after the image check passes, so a language with missing
                        // images is never saved as the default.
                        _wmtService.SetDefaultLanguage(_selectedLanguage);
                        if (v != null) v.Close();
                    },
                    (v) => _selectedLanguage != null));
            }
        }

        private RelayCommand<ICloseable> _cancelCommand;
        public RelayCommand<ICloseable> CancelCommand
        {
            get
            {
                // Closes without touching the service, so the previous default language stays in
                // force.
                return _cancelCommand ?? (_cancelCommand = new RelayCommand<ICloseable>(
                    (v) =>
                    {
                        if (v != null) v.Close();
                    }));
            }
        }
        #endregion

        /// <summary>
        /// Only IOException is turned into false; any other exception from CheckWmtImages
        /// propagates to the OK command.
        /// </summary>
        private static bool AllImagesPresent(Language language)
        {
            try
            {
                return new CheckWmtImages(language).AllImagesPresent();
            }
            catch (System.IO.IOException)
            {
                // A missing image folder counts as missing images.
                return false;
            }
        }

        private void ShowMissingImages()
        {
            // The text comes from CheckWmtImages.ErrorMessage, so it reads the same wherever
            // missing images are reported.
            _dialogService.ShowMessageBox(CheckWmtImages.ErrorMessage, "Missing Images", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public ChangeLanguageViewModel(IWmtService wmtService, IValrelioDialogService dialogService)
        {
            _wmtService = wmtService;
            _dialogService = dialogService;
        }
    }
}

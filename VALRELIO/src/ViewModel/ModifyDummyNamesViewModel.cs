/*
 * Lets the user edit the list of dummy names for a language, holding pending removals and
 * additions in two lists while DummyNames shows the edited list. Remove and Add keep the two lists
 * consistent, so a name removed and added again cancels out instead of being both deleted and
 * re-added. OKCommand writes the pending deletions and additions through the service, saves once
 * and reloads, while CancelCommand only reloads and clears the lists. LoadedCommand must run
 * first, since it sets the language that both loading and adding use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Services;

namespace VALRELIO.ViewModel
{
    public class ModifyDummyNamesViewModel : ViewModelBase
    {
        #region Members
        public const string NewNamePropertyName = "NewName";
        public const string LanguagesPropertyName = "Languages";
        public const string SelectedLanguagePropertyName = "SelectedLanguage";
        public const string DummyNamesPropertyName = "DummyNames";
        public const string SelectedDummyNamePropertyName = "SelectedDummyName";

        /// <summary>
        /// Names to remove from storage when OK is pressed; OK and Cancel replace both lists with
        /// new empty ones.
        /// </summary>
        public List<DummyName> DeletedDummyNames = new List<DummyName>();
        public List<DummyName> AddedDummyNames = new List<DummyName>();
        /// <summary>
        /// Entry being typed; AddNameCommand puts this instance in the lists and then replaces it
        /// with a fresh one.
        /// </summary>
        private WmtDummyName _newName = new WmtDummyName();
        private ObservableCollection<DummyName> _dummyNames = new ObservableCollection<DummyName>();
        private DummyName _selectedDummyName;

        private readonly IWmtService _wmtService;
        private Language _selectedLanguage;

        /// <summary>
        /// Edited list shown in the view; Refresh replaces the whole collection from the service.
        /// </summary>
        public ObservableCollection<DummyName> DummyNames
        {
            get
            {
                return _dummyNames;
            }
            set
            {
                Set(() => DummyNames, ref _dummyNames, value);
            }
        }

        public DummyName SelectedDummyName
        {
            get
            {
                return _selectedDummyName;
            }
            set
            {
                Set(() => SelectedDummyName, ref _selectedDummyName, value);
            }
        }

        public WmtDummyName NewName
        {
            get
            {
                return _newName;
            }
            set
            {
                Set(() => NewName, ref _newName, value);
            }
        }

        /// <summary>
        /// Language used for loading names and assigned to each new name.
        /// </summary>
        public Language SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }
            set
            {
                Set(() => SelectedLanguage, ref _selectedLanguage, value);
            }
        }

        #endregion
        #region RemoveNameCommand

        private RelayCommand _removeNameCommand;

        /// <summary>
        /// RemoveNameCommand - Removes the selected dummy name
        /// </summary>
        public RelayCommand RemoveNameCommand
        {
            get
            {
                return _removeNameCommand
                    ?? (_removeNameCommand = new RelayCommand(
                    () =>
                    {
                        // The name is queued for deletion even if it was only added in this
                        // session; OK skips names the service cannot find.
                        DeletedDummyNames.Add(_selectedDummyName);

                        // If removing a name we previously added, drop it from the to-add list
                        var dum = (AddedDummyNames.Where((d) => d == _selectedDummyName).SingleOrDefault());
                        if (dum != null)
                        {
                            AddedDummyNames.Remove(dum);
                        }


                        DummyNames.Remove(SelectedDummyName);

                    },
                    () => { return SelectedDummyName != null; }));
            }
        }

        #endregion // RemoveNameCommand

        #region AddNameCommand

        private RelayCommand _addNameCommand;

        /// <summary>
        /// AddNameCommand - Add a new dummy name
        /// </summary>
        public RelayCommand AddNameCommand
        {
            get
            {
                return _addNameCommand
                    ?? (_addNameCommand = new RelayCommand(
                    () =>
                    {
                        // Assigned at add time, so a name takes the language selected when Add is
                        // pressed.
                        NewName.Language = _selectedLanguage;

                        // If adding a previously removed saved name, drop it from the to-delete list and show it again...
                        var dum = (DeletedDummyNames.Where((d) => d.Name == _newName.Name && d.Id != 0).FirstOrDefault());
                        if (dum != null)
                        {
                            DeletedDummyNames.Remove(dum);
                        }
                        else
                        {
                            AddedDummyNames.Add(NewName);
                        }

                        // Shows the restored instance when there is one, otherwise the new entry.
                        DummyNames.Add(dum ?? NewName);
                        // A fresh instance keeps the next add from reusing the object already
                        // placed in the lists.
                        NewName = new WmtDummyName();
                    },
                    () => { return !String.IsNullOrEmpty(NewName.Name); }));
            }
        }

        #endregion // AddNameCommand

        #region LoadedCommand

        private RelayCommand _loadedCommand;

        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand(
                    () =>
                    {
                        // The language must be set before Refresh, which loads the names for it.
                        SelectedLanguage = _wmtService.GetDefaultLanguage();
                        Refresh();
                        NewName = new WmtDummyName();
                    }));
            }
        }


        #endregion // LoadedCommand

        #region OKCommand

        private RelayCommand<ICloseable> _okCommand;

        /// <summary>
        /// OKCommand
        /// </summary>
        public RelayCommand<ICloseable> OKCommand
        {
            get
            {
                return _okCommand
                    ?? (_okCommand = new RelayCommand<ICloseable>(
                        (v) =>
                        {
                            // Deletions are applied before additions, so that FindDummyName cannot
                            // match a name only just added; a single SaveChanges at the end commits both.
                            foreach (DummyName delName in DeletedDummyNames)
                            {
                                // Looks the name up through the service and removes only what it
                                // finds.
                                var dn = _wmtService.FindDummyName(delName);
                                if (dn != null)
                                {
                                    _wmtService.RemoveDummyName(dn);
                                }

                            }
                            foreach (DummyName addName in AddedDummyNames)
                            {
                                _wmtService.AddDummyName(addName);
                            }
                            _wmtService.SaveChanges();

                            // Reloads the list so it shows the saved state.
                            Refresh();

                            // Blank out...
                            AddedDummyNames = new List<DummyName>();
                            DeletedDummyNames = new List<DummyName>();

                            v.Close();
                        }));
            }
        }


        #endregion // OKCommand

        #region CancelCommand

        private RelayCommand<ICloseable> _cancelCommand;

        /// <summary>
        /// CancelCommand
        /// </summary>
        public RelayCommand<ICloseable> CancelCommand
        {
            get
            {
                return _cancelCommand
                    ?? (_cancelCommand = new RelayCommand<ICloseable>((v)
                                        =>
                                    {
                                        // Re-read from DB to undo our changes
                                        Refresh();

                                        // Blank out...
                                        AddedDummyNames = new List<DummyName>();
                                        DeletedDummyNames = new List<DummyName>();

                                        v.Close();
                                    }));
            }
        }

        #endregion // CancelCommand

        /// <summary>
        /// Replaces DummyNames with the names stored for SelectedLanguage, discarding any unsaved
        /// edits shown in the view.
        /// </summary>
        private void Refresh()
        {
            DummyNames = _wmtService.GetDummyNames(SelectedLanguage);
            DisplayInfo();
        }

        #region Constructors
     
        /// <summary>
        /// Only stores the service; the language and list are loaded later by LoadedCommand.
        /// </summary>
        public ModifyDummyNamesViewModel(IWmtService wmtService)
        {
            _wmtService = wmtService;
        }

        private void DisplayInfo()
        {
        }

        #endregion Constructors
    }
}

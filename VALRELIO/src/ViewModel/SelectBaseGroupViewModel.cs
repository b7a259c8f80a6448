using VALRELIO.Contracts.Model;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Services;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Dialog for choosing the base comparison group. The group list and _groupsService come from
    /// GroupsViewModel.
    /// </summary>
    public class SelectBaseGroupViewModel : GroupsViewModel
    {
        #region Public Variables and Relay Commands
        /// <summary>
        /// The <see cref="SelectedGroup" /> property's name.
        /// </summary>
        public const string SelectedGroupPropertyName = "SelectedGroup";
        /// <summary>
        /// Sets and gets the SelectedGroup property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        private CompGroup _selectedGroup;
        public CompGroup SelectedGroup
        {
            get
            {
                return _selectedGroup;
            }

            set
            {              
                Set(() => SelectedGroup, ref _selectedGroup, value);
                // This RelayCommand does not re-query WPF on its own.
                OKCommand.RaiseCanExecuteChanged();
            }
        }

    /// <summary>
    /// RelayCommand Command
    /// </summary>
        private RelayCommand _loadedCommand;

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand(
                    () =>
                        {
                            // Pre-selects the group currently in use, so the dialog opens showing
                            // it.
                            SelectedGroup = _groupsService.BaseGroup;
                        }));
            }
        }

        /// <summary>
        /// RelayCommand Command
        /// </summary>
        private RelayCommand<ICloseable> _okCommand;

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public RelayCommand<ICloseable> OKCommand
        {
            get
            {
                return _okCommand
                    ?? (_okCommand = new RelayCommand<ICloseable>(
                    (v) =>
                    {
                        // The choice stays local to this dialog until OK writes it back to the
                        // shared service.
                        _groupsService.BaseGroup = _selectedGroup;

                        if (v != null)
                            v.Close();
                    }
                    , (v) => _selectedGroup != null));
            }
        }

        #endregion Public Variables and Relay Commands

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SelectBaseGroupViewModel class.
        /// </summary>
        public SelectBaseGroupViewModel(IGroupsService groupsService )
            : base(groupsService)
        {
        }

        #endregion Constructors
    }
}

using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The groups of one report table. TextReport fills SelectedGroups of the view's own
    /// DataContext, after the groups' scores were set against the report's result.
    /// </summary>
    public abstract class GroupsReportBaseViewModel : ViewModelBase
    {
        #region SelectedGroups property
        public const string SelectedGroupsPropertyName = "SelectedGroups";

        private ObservableCollection<CompGroup> _selectedGroups = new ObservableCollection<CompGroup>();

        public ObservableCollection<CompGroup> SelectedGroups
        {
            get
            {
                return _selectedGroups;
            }

            set
            {
                Set(() => SelectedGroups, ref _selectedGroups, value);
            }
        }
        #endregion
    }
}

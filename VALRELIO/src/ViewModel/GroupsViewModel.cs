/*
 * Presents component groups, both under their categories and in one flat list, for the user to
 * tick either for a chart or for a report, and keeps those ticks in step with lists held by
 * IGroupsService. IsChartGroups picks the mode. In chart mode CheckCommand edits the service's
 * ChartGroups, capped at five, and sends UpdateChartMessage; otherwise it edits the service's
 * SelectedGroups. ClearSelectionsCommand resets the current mode's flags and reloads Categories
 * and Groups from the service, after which its callers re-tick groups by Id from the service's
 * list. The constructor loads data, builds sample categories in design mode, and subscribes to
 * ClearChartMessage and BestFitChartMessage through the default Messenger.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Derives from MVVM Light's ViewModelBase, whose Set raises PropertyChanged only when the new
    /// value differs from the stored one; the reload step in ClearSelectionsCommand relies on that.
    /// </summary>
    public class GroupsViewModel : ViewModelBase
    {
        /// <summary>
        /// Supplies categories and groups and holds the two shared selection lists, ChartGroups and
        /// SelectedGroups, which this model edits in place or replaces.
        /// </summary>
        protected readonly IGroupsService _groupsService;

        /// <summary>
        /// Assigned only in the design-mode branch of the constructor, with sample score ratios.
        /// </summary>
        private WmtResult _rslt;
        /// <summary>
        /// Mode flag read by CheckCommand and ClearSelectionsCommand: true sends ticks to the chart
        /// list, false to the report list.
        /// </summary>
        private bool _isChartGroups;
        /// <summary>
        /// Starts as an empty string, so a binding reads text rather than null before IsCheckedTest
        /// is first set.
        /// </summary>
        private string _isCheckedString = string.Empty;
        /// <summary>
        /// The <see cref="IsCheckedTest" /> property's name.
        /// </summary>
        public const string IsCheckedTestPropertyName = "IsCheckedTest";

        private bool _isCheckedTest;

        /// <summary>
        /// The <see cref="IsCheckedString" /> property's name.
        /// </summary>
        public const string IsCheckedStringPropertyName = "IsCheckedString";

        private RelayCommand _testCheckedCommand;
        /// <summary>
        /// These three collections start empty rather than null, so design mode can Add to them and
        /// the first clear can loop over them before any service data arrives.
        /// </summary>
        private ObservableCollection<Category> _categories = new ObservableCollection<Category>();
        private ObservableCollection<CompGroup> _groups = new ObservableCollection<CompGroup>();
        private ObservableCollection<CompGroup> _selectedGroups = new ObservableCollection<CompGroup>();

        /// <summary>
        /// The <see cref="Categories" /> property's name.
        /// </summary>
        public const string CategoriesPropertyName = "Categories";

        /// <summary>
        /// The <see cref="Groups" /> property's name.
        /// </summary>
        public const string GroupsPropertyName = "Groups";

        /// <summary>
        /// The <see cref="SelectedGroups" /> property's name.
        /// </summary>
        public const string SelectedGroupsPropertyName = "SelectedGroups";

        /// <summary>
        /// The <see cref="SelectedGroup" /> property's name.
        /// </summary>
        public const string SelectedGroupPropertyName = "SelectedGroup";

        private CompGroup _selectedGroup;

        /// <summary>
        /// The <see cref="SelectedCategory" /> property's name.
        /// </summary>
        public const string SelectedCategoryPropertyName = "SelectedCategory";

        private Category _selectedCategory;

        /// <summary>
        /// Every command field here is filled lazily by its getter with ??, so repeated reads
        /// return one cached instance.
        /// </summary>
        private RelayCommand<CompGroup> _checkCommand;

        private RelayCommand _showSelectedCommand;

        private RelayCommand _clearSelectionsCommand;

        private RelayCommand _bestFitCommand;

        private RelayCommand _effortFitCommand;

        private RelayCommand _easyMemFitCommand;

        private RelayCommand _hardMemFitCommand;

        private RelayCommand _loadedCommand;


        /// <summary>
        /// Unlike the other properties, this one stores the value directly instead of going through
        /// Set. Setting it to false, even when it was already false, clears and reloads the lists
        /// and then re-ticks the report groups.
        /// </summary>
        public bool IsChartGroups
        {
            get { return _isChartGroups; }
            set
            {
                _isChartGroups = value;

                if (!IsChartGroups)
                {
                    // The flag is already false at this point, so the clear resets
                    // IsReportSelected rather than IsChartSelected, and Groups is replaced by a
                    // fresh load from the service.
                    ClearSelectionsCommand.Execute(null);
                    if (_groups != null)
                    {
                        // Re-ticks, by Id, the groups the service still lists for the report. For
                        // example, with service Ids 10 and 12, those two entries in Groups get
                        // IsSelected true and the rest stay false. An Id missing from Groups
                        // yields null and is skipped; two loaded groups sharing an Id make
                        // SingleOrDefault throw.
                        foreach (CompGroup svcGroup in _groupsService.SelectedGroups)
                        {
                            CompGroup group =
                                Groups.Where(g => g.Id == svcGroup.Id).SingleOrDefault();

                            if (group != null)
                            {
                                group.IsSelected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the IsCheckedTest property.
        /// </summary>
        public bool IsCheckedTest
        {
            get
            {
                return _isCheckedTest;
            }
            set
            {
                // Set stores and announces the flag first; the string is then derived from the
                // stored value, so both bindings update together.
                Set(() => IsCheckedTest, ref _isCheckedTest, value);
                if (IsCheckedTest)
                {
                    IsCheckedString = "Checked";
                }
                else
                {
                    IsCheckedString = "not checked";
                }
            }
        }

        /// <summary>
        /// Gets and sets the IsCheckedString property.
        /// </summary>
        public string IsCheckedString
        {
            get
            {
                return _isCheckedString;
            }
            set
            {
                Set(() => IsCheckedString, ref _isCheckedString, value);
            }
        }

        /// <summary>
        /// Applies the same mapping as the IsCheckedTest setter: true gives "Checked", false gives
        /// "not checked".
        /// </summary>
        public RelayCommand TestCheckedCommand
        {
            get
            {
                return _testCheckedCommand
                    ?? (_testCheckedCommand = new RelayCommand(
                                          () =>
                                          {
                                              if (IsCheckedTest)
                                              {
                                                  IsCheckedString = "Checked";
                                              }
                                              else
                                              {
                                                  IsCheckedString = "not checked";
                                              }
                                          }));
            }
        }



        /// <summary>
        /// Gets and sets the Categories property.
        /// </summary>
        public ObservableCollection<Category> Categories
        {
            get
            {
                return _categories;
            }

            set
            {
                Set(() => Categories, ref _categories, value);
            }
        }

        /// <summary>
        /// Gets and sets the Groups property.
        /// </summary>
        public ObservableCollection<CompGroup> Groups
        {
            get
            {
                return _groups;
            }

            set
            {
                Set(() => Groups, ref _groups, value);
            }
        }

        /// <summary>
        /// Gets and sets the SelectedGroups property.
        /// </summary>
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

        /// <summary>
        /// Gets and sets the SelectedGroup property.
        /// </summary>
        public CompGroup SelectedGroup
        {
            get
            {
                return _selectedGroup;
            }

            set
            {
                Set(() => SelectedGroup, ref _selectedGroup, value);
            }
        }

        /// <summary>
        /// Gets and sets the SelectedCategory property.
        /// </summary>
        public Category SelectedCategory
        {
            get
            {
                return _selectedCategory;
            }

            set
            {
                Set(() => SelectedCategory, ref _selectedCategory, value);
            }
        }

        /// <summary>
        /// Reads the passed group's current IsSelected as the wanted state and does not toggle it,
        /// except to undo a refused tick, so the caller must set the flag before executing.
        /// </summary>
        public RelayCommand<CompGroup> CheckCommand
        {
            get
            {
                return _checkCommand
                    ?? (_checkCommand = new RelayCommand<CompGroup>(
                                          (group) =>
                                          {
                                              // Chart mode edits the service's ChartGroups in
                                              // place, and the chart is told to redraw whether or
                                              // not that collection exists.
                                              if (IsChartGroups)
                                              {
                                                  
                                                  if (_groupsService.ChartGroups != null)
                                                  {
                                                      ICollection<CompGroup> chartGroups = _groupsService.ChartGroups;

                                                      // Any manual tick switches the chart to custom
                                                      // selections, even when the tick is refused below.
                                                      _groupsService.ChartGroupsType = ChartGroupsType.CustomSelections;

                                                      // A group kept there through a clear is held once.
                                                      chartGroups.Remove(group);
                                                      // The cap is checked after the removal, so ticking a
                                                      // group that is already listed always fits. With 10,
                                                      // 11, 12, 13 and 14 listed, ticking 15 sees Count 5
                                                      // and is refused, while re-ticking 12 sees Count 4
                                                      // and puts it back.
                                                      if (group.IsSelected)
                                                      {
                                                        if (chartGroups.Count < 5)
                                                        {
                                                          chartGroups.Add(group);
                                                        }
                                                        else
                                                        {
                                                          // Refusal: untick the group, clear all chart flags
                                                          // and reload, then re-tick by Id the five groups
                                                          // still in ChartGroups, so the view matches the
                                                          // service before the message appears.
                                                          group.IsSelected = false;
                                                          ClearSelectionsCommand.Execute(null);

                                                          foreach (CompGroup selected in chartGroups)
                                                          {
                                                            Groups.Where(g => g.Id == selected.Id).SingleOrDefault().IsSelected = true;
                                                          }

                                                          MessageBox.Show("You can only compare against a maximum of 5 groups");
                                                        }
                                                      }
                                                      else
                                                      {
                                                          chartGroups.Remove(group);
                                                      }
                                                      
                                                  }
                                                  // Sent after every chart-mode check, refused ones
                                                  // included, so listeners redraw from ChartGroups.
                                                  Messenger.Default.Send(new UpdateChartMessage());
                                              }
                                              else
                                              {
                                                  // Report mode edits the service's SelectedGroups,
                                                  // the same list that the IsChartGroups setter
                                                  // re-ticks from.
                                                  if (_groupsService.SelectedGroups != null)
                                                  {
                                                      ObservableCollection<CompGroup> reportGroups = _groupsService.SelectedGroups;
                                                      if (group.IsSelected)
                                                      {
                                                          group.IsSelected = true;
                                                          // The service list holds one entry per Id; a
                                                          // group kept there through a clear is not added
                                                          // again.
                                                          if (!reportGroups.Contains(group))
                                                          {
                                                              reportGroups.Add(group);
                                                          }

                                                          // Marks the list's own entry with that Id, which
                                                          // need not be the same object as the passed group.
                                                          CompGroup listGroup = reportGroups.Where(g => g.Id == group.Id).SingleOrDefault();

                                                          if (listGroup != null)
                                                          {
                                                              listGroup.IsSelected = true;
                                                          }

                                                      }
                                                      else
                                                      {
                                                          // Untick: remove the group, clear the report flags
                                                          // and reload, then re-tick by Id each group left in
                                                          // the service list, because the clear reset every
                                                          // IsSelected.
                                                          group.IsSelected = false;
                                                          reportGroups.Remove(group);

                                                          ClearSelectionsCommand.Execute(null);

                                                          foreach (CompGroup selected in reportGroups)
                                                          {
                                                              _groups.Where(g => g.Id == selected.Id).SingleOrDefault().IsSelected = true;
                                                          }
                                                      }
                                                  }
                                              }
                                          }));
            }
        }

        /// <summary>
        /// Rebuilds SelectedGroups from the ticked entries of the flat Groups list, in Groups
        /// order, then replaces the service's SelectedGroups with a copy. For example, with 11 and
        /// 13 ticked among 10 to 13, both lists end up holding 11 and 13.
        /// </summary>
        public RelayCommand ShowSelectedCommand
        {
            get
            {
                return _showSelectedCommand
                    ?? (_showSelectedCommand = new RelayCommand(
                                          () =>
                                          {
                                              SelectedGroups.Clear();
                                              foreach (CompGroup group in Groups)
                                              {
                                                  if (group.IsSelected)
                                                  {
                                                      SelectedGroups.Add(group);    
                                                  }
                                              }


                                              // A copy, so that clearing the shown list leaves the
                                              // service's report groups in place.
                                              _groupsService.SelectedGroups = new ObservableCollection<CompGroup>(_selectedGroups);
                                          }));
            }
        }

        /// <summary>
        /// Resets flags on the flat list and on every category's own list, because a group may be
        /// reached through either. Only the current mode's flag is cleared, so in report mode a
        /// group keeps IsChartSelected while losing IsReportSelected.
        /// </summary>
        public RelayCommand ClearSelectionsCommand
        {
            get
            {
                return _clearSelectionsCommand
                    ?? (_clearSelectionsCommand = new RelayCommand(
                                          () =>
                                          {
                                              foreach (CompGroup group in Groups)
                                              {
                                                  group.IsSelected = false;
                                                  if (IsChartGroups)
                                                  {
                                                      group.IsChartSelected = false;
                                                  }
                                                  else
                                                  {
                                                      group.IsReportSelected = false;    
                                                  }
                                              }

                                              foreach (Category category in Categories)
                                              {
                                                  foreach (CompGroup group in category.Groups)
                                                  {
                                                      group.IsSelected = false;
                                                      if (IsChartGroups)
                                                      {
                                                          group.IsChartSelected = false;
                                                      }
                                                      else
                                                      {
                                                          group.IsReportSelected = false;
                                                      }
                                                  }
                                              }

                                              // Assigning empty collections first means Set sees a
                                              // changed value, and raises PropertyChanged, on the
                                              // reload below, even if the service hands back the
                                              // same instances as before.
                                              SelectedGroups.Clear();
                                              Categories = new ObservableCollection<Category>();
                                              Groups = new ObservableCollection<CompGroup>();

                                              // The reload comes last; CheckCommand and the
                                              // IsChartGroups setter re-tick groups by Id after
                                              // this returns. Neither service selection list is
                                              // changed here.
                                              Categories = _groupsService.GetAllCategories();
                                              Groups = _groupsService.GetAllGroups().ToObservableCollection();
                                          }));
            }
        }

        /// <summary>
        /// Each fit command only empties SelectedGroups.
        /// </summary>
        public RelayCommand BestFitCommand
        {
            get
            {
                return _bestFitCommand
                    ?? (_bestFitCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Clearing SelectedGroups leaves every group's
                                              // IsSelected flag and both service lists as they
                                              // were.
                                              SelectedGroups.Clear();
                                          }));
            }
        }

        public RelayCommand EffortFitCommand
        {
            get
            {
                return _effortFitCommand
                    ?? (_effortFitCommand = new RelayCommand(
                                          () =>
                                          {
                                              SelectedGroups.Clear();
                                          }));
            }
        }

        public RelayCommand EasyMemFitCommand
        {
            get
            {
                return _easyMemFitCommand
                    ?? (_easyMemFitCommand = new RelayCommand(
                                          () =>
                                          {
                                              SelectedGroups.Clear();
                                          }));
            }
        }

        public RelayCommand HardMemFitCommand
        {
            get
            {
                return _hardMemFitCommand
                    ?? (_hardMemFitCommand = new RelayCommand(
                                          () =>
                                          {
                                              SelectedGroups.Clear();
                                          }));
            }
        }

        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand(
                                          () =>
                                          {

                                          }));
            }
        }

        /// <summary>
        /// The order matters: the service must be stored before IsChartGroups is set, because that
        /// setter runs ClearSelectionsCommand, which loads from the service and then reads the
        /// service's SelectedGroups.
        /// </summary>
        public GroupsViewModel(IGroupsService groupsService)
        {
            _groupsService = groupsService;


            IsChartGroups = false;

            // clear selections if new result
            Messenger.Default.Register<VALRELIO.Contracts.Helpers.ClearChartMessage>(this, message => 
            {
                // Resets whichever mode is current and reloads from the service; the service's
                // ChartGroups and SelectedGroups are left as they are.
                ClearSelectionsCommand.Execute(null);
                
            });

            // Marks every group in the service's ChartGroups as ticked for the chart; groups
            // outside that collection keep their flags.
            Messenger.Default.Register<VALRELIO.Contracts.Helpers.BestFitChartMessage>(this, message =>
            {
                ICollection<CompGroup> chartGroups = _groupsService.ChartGroups;
                foreach (CompGroup group in chartGroups)
                {
                    // Each flag is set to false before true, so a setter that reacts only to a
                    // change still fires for a group that was already ticked.
                    group.IsSelected = false;
                    group.IsChartSelected = false;
                    group.IsSelected = true;
                    group.IsChartSelected = true;
                }
            });

            // Runs after the IsChartGroups setter has already loaded from the service, so the
            // sample data is added onto whatever that load returned.
            if (IsInDesignMode)
            {
                const int cneRatio = 90;
                const int mcRatio = 85;
                const int paRatio = 80;
                const int frRatio = 60;

                // Sample result for the designer: three ratios share 90, and the others take 85,
                // 80 and 60.
                _rslt = new WmtResult(null, null)
                {
                    IRScoreRatio = cneRatio,
                    DRScoreRatio = cneRatio,
                    CNSScoreRatio = cneRatio,
                    MCScoreRatio = mcRatio,
                    PAScoreRatio = paRatio,
                    FRScoreRatio = frRatio
                };

                // Each sample group goes both into its category's Groups and into the flat Groups,
                // so the two lists share the same four objects, with Ids 10 to 13.
                Category neuro = new Category("One") { Id = 1 };
                CompGroup group;

                group = new CompGroup() { Id = 10, Name = "1 - A", Category = neuro };
                neuro.Groups.Add(group);
                Groups.Add(group);

                group = new CompGroup() { Id = 11, Name = "1 - B", Category = neuro };
                neuro.Groups.Add(group);
                Groups.Add(group);

                Categories.Add(neuro);

                neuro = new Category("Two") { Id = 2 };

                group = new CompGroup() { Id = 12, Name = "2 - A", Category = neuro };
                neuro.Groups.Add(group);
                Groups.Add(group);

                group = new CompGroup() { Id = 13, Name = "2 - B", Category = neuro };
                neuro.Groups.Add(group);
                Groups.Add(group);

                Categories.Add(neuro);
            }
            else
            {
                // Loads from the service a second time, after the load already done by the
                // IsChartGroups setter above.
                Categories = _groupsService.GetAllCategories();
                Groups = _groupsService.GetAllGroups().ToObservableCollection();
            }


        }
    }
}

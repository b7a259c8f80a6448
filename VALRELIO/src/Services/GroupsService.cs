using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.Services
{
    /// <summary>
    /// Reads the comparison groups and their categories from the database and keeps the user's
    /// selections for reports (SelectedGroups) and charts (ChartGroups). Best-fit lists are the
    /// MaxGroupsPerBlock groups of the selected age range that the sorter puts first.
    /// </summary>
    public class GroupsService : IGroupsService
    {
        #region Public Fields

        /// <summary>
        /// Groups per block (one report page).
        /// </summary>
        public const int MaxGroupsPerBlock = 4;

        #endregion Public Fields

        #region Private Fields

        private readonly ValrelioContext context;
        private ChartGroupsType _chartGroupsType = ChartGroupsType.NoSelectedGroups;
        private CompGroup _baseGroup;

        #endregion Private Fields

        #region Public Properties

        public ChartGroupsType ChartGroupsType
        {
            set { _chartGroupsType = value; }
        }

        public string ChartDisplayNote
        {
            get
            {
                switch (_chartGroupsType)
                {
                    case ChartGroupsType.BestFit:
                        return "Groups shown are the closest matches to the patient's scores.";
                    case ChartGroupsType.CustomSelections:
                        return "Groups shown were selected by the user.";
                    case ChartGroupsType.Standard:
                        return "Groups shown are the standard groups.";
                    default:
                        return "No comparison groups are selected.";
                }
            }
        }

        public bool CompareClosestMatches { get; set; }

        public bool CompareStandardGroups { get; set; }

        public bool CompareCustomSelections { get; set; }

        public AgeRanges SelectedAgeRange { get; set; }

        /// <summary>
        /// The base group of the norms table until another is chosen.
        /// </summary>
        public CompGroup BaseGroup
        {
            get { return _baseGroup ?? (_baseGroup = GroupsQuery().FirstOrDefault(g => g.IsBase)); }
            set { _baseGroup = value; }
        }

        public List<CompGroup> ChartGroups { get; set; }

        public ObservableCollection<CompGroup> SelectedGroups { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public GroupsService()
        {
            context = new ValrelioContext();
            ChartGroups = new List<CompGroup>();
            SelectedGroups = new ObservableCollection<CompGroup>();
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// The groups each Compare flag asks for: best fit, standard, then the custom selections
        /// (ChartGroups for a chart), each group once. For a chart the result becomes ChartGroups.
        /// </summary>
        public List<CompGroup> GetSelectedGroups(WmtResult result, bool isChartGroups)
        {
            var groups = new List<CompGroup>();
            if (CompareClosestMatches)
            {
                groups.AddRange(GetBestFitByWeightedAverages(result, SelectedAgeRange));
            }

            if (CompareStandardGroups)
            {
                groups.AddRange(GetStandardGroups(result));
            }

            if (CompareCustomSelections)
            {
                groups.AddRange(isChartGroups ? ChartGroups : SelectedGroups.ToList());
            }

            groups = groups.GroupBy(g => g.Id).Select(g => g.First()).ToList();
            if (isChartGroups)
            {
                ChartGroups = groups;
            }

            return groups;
        }

        public ObservableCollection<Category> GetAllCategories()
        {
            return new ObservableCollection<Category>(context.Categories.Include(c => c.Groups).OrderBy(c => c.Id).ToList());
        }

        public List<CompGroup> GetAllGroups()
        {
            return GroupsQuery().ToList();
        }

        public List<CompGroup> GetGroupsByCategory(Category category)
        {
            return GroupsQuery().Where(g => g.Category.Id == category.Id).ToList();
        }

        public List<CompGroup> GetBestFitByWeightedAverages(WmtResult result, AgeRanges ageRange)
        {
            return GetBestFit(result, ageRange, new BestFitSorter(result));
        }

        public List<CompGroup> GetBestFitByEffort(WmtResult result, AgeRanges ageRange)
        {
            return GetBestFit(result, ageRange, new EffortSorter(result));
        }

        public List<CompGroup> GetBestFitByEasyMem(WmtResult result, AgeRanges ageRange)
        {
            return GetBestFit(result, ageRange, new EasyMemSorter(result));
        }

        public List<CompGroup> GetBestFitByHardMem(WmtResult result, AgeRanges ageRange)
        {
            return GetBestFit(result, ageRange, new HardMemSorter(result));
        }

        public List<CompGroup> GetStandardGroups(WmtResult result)
        {
            return SetScores(GroupsQuery().Where(g => g.IsStd).ToList(), result);
        }

        /// <summary>
        /// Marks the group selected when its Id is in ChartGroups (isChartGroup) or SelectedGroups.
        /// </summary>
        public CompGroup UpdateIsSelected(CompGroup group, bool isChartGroup)
        {
            if (isChartGroup)
            {
                group.IsChartSelected = group.IsSelected = ChartGroups.Any(g => g.Id == group.Id);
            }
            else
            {
                group.IsReportSelected = group.IsSelected = SelectedGroups.Any(g => g.Id == group.Id);
            }

            return group;
        }

        #endregion Public Methods

        #region Private Methods

        private IQueryable<CompGroup> GroupsQuery()
        {
            return context.CompGroups.Include(g => g.Subtests).Include(g => g.Category).OrderBy(g => g.Id);
        }

        private List<CompGroup> GetBestFit(WmtResult result, AgeRanges ageRange, IComparer<CompGroup> sorter)
        {
            var groups = GroupsQuery().ToList()
                .Where(g => ageRange == AgeRanges.Both || g.IsAdult == (ageRange == AgeRanges.Adults))
                .OrderBy(g => g, sorter)
                .Take(MaxGroupsPerBlock);
            return SetScores(groups.ToList(), result);
        }

        /// <summary>
        /// Puts the patient's z-scores and weighted average on each group, as the report shows them.
        /// </summary>
        private static List<CompGroup> SetScores(List<CompGroup> groups, WmtResult result)
        {
            foreach (var group in groups)
            {
                group.SetZScores(result);
                group.SetWeightedAvgValidityAndMemory(result);
            }

            return groups;
        }

        #endregion Private Methods
    }
}

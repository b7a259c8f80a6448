using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Services
{
    /// <summary>
    /// Keeps two selections apart: SelectedGroups feed scores and ChartGroups feed charts. Methods
    /// taking isChartGroup or isChartGroups choose between them, so the wrong flag updates the
    /// other list. ChartGroupsType has no getter, so callers cannot read back the last value set.
    /// Each Compare flag matters only for its own method: CompareClosestMatches for best fit,
    /// CompareCustomSelections for custom selections, CompareStandardGroups for the standard and
    /// age-adjusted groups. BaseGroup is separate from both lists and is the group used for
    /// scoring. Every GetBestFit method takes a WmtResult and an AgeRanges, so its groups depend on
    /// that result's demographics and the range passed.
    /// </summary>
    public interface IGroupsService
    {
        /// <summary>
        /// For chart display note. BestFit and Standard aka Age Adjusted don't matter.
        /// They'll get whatever is available.
        /// </summary>
        ChartGroupsType ChartGroupsType { set; }

        /// <summary>
        /// to be placed into the chart display note.
        /// </summary>
        string ChartDisplayNote { get; }

        /// <summary>
        /// Applies only if chart groups are populated by the best fit method.
        /// </summary>
        bool CompareClosestMatches { get; set; }

        /// <summary>
        /// Standard Groups include Age Adjusted
        /// </summary>
        bool CompareStandardGroups { get; set; }

        /// <summary>
        /// Applies only if comparing custom selections
        /// </summary>
        bool CompareCustomSelections { get; set; }
        
        /// <summary>
        /// Sets up the range of age best-fit groups to use while calculating.
        /// This is set in the GroupsSetupView.
        /// </summary>
        AgeRanges SelectedAgeRange { get; set; }

        /// <summary>
        /// The Group that is used in score calculation via GetScore(Q q, CompGroup group);
        /// </summary>
        CompGroup BaseGroup { get; set; }

        /// <summary>
        /// The Groups used in charts.
        /// </summary>
        List<CompGroup> ChartGroups { get; set; }


        /// <summary>
        /// The selected groups based on the user's selections on the SetupGroupsView.
        /// </summary>
        ObservableCollection<CompGroup> SelectedGroups { get; set; }

        /// <summary>
        /// This will update the SelectedGroups for Charts and Scores.
        /// </summary>
        /// <param name="result">Account for demographic in Best Fit matches.</param>
        /// <param name="isChartGroups">Updates Standard Groups as well.</param>
        /// <returns>SelectedGroups</returns>
        List<CompGroup> GetSelectedGroups(WmtResult result, bool isChartGroups);

        /// <summary>
        /// Groups with bool nextCategory true
        /// </summary>
        /// <returns>ObservableCollection<Category></returns>
        ObservableCollection<Category> GetAllCategories();

        /// <summary>
        /// Groups with bool nextCategory false
        /// </summary>
        /// <returns>List<CompGroup></returns>
        List<CompGroup> GetAllGroups();

        /// <summary>
        /// All in a category.
        /// </summary>
        /// <param name="category"></param>
        /// <returns>List<CompGroup></returns>
        List<CompGroup> GetGroupsByCategory(Category category);

        /// <summary>
        /// Updates closest to age and education
        /// </summary>
        /// <param name="result"></param>
        /// <param name="ageRange"></param>
        /// <returns></returns>
        List<CompGroup> GetBestFitByWeightedAverages(WmtResult result, AgeRanges ageRange);

        /// <summary>
        /// Updates by effort.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="ageRange"></param>
        /// <returns></returns>
        List<CompGroup> GetBestFitByEffort(WmtResult result, AgeRanges ageRange);

        /// <summary>
        /// Updates by estimated diagnosis of premorbid memory.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="ageRange"></param>
        /// <returns></returns>
        List<CompGroup> GetBestFitByEasyMem(WmtResult result, AgeRanges ageRange);

        /// <summary>
        /// Updates by estimated diagnosis of premorbid memory.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="ageRange"></param>
        /// <returns></returns>
        List<CompGroup> GetBestFitByHardMem(WmtResult result, AgeRanges ageRange);

        /// <summary>
        /// The standard groups are the Standard Age Adjusted, Diagnosis" and "External Sample".  It return the group in the ChartGroups PropertyChanged event.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        List<CompGroup> GetStandardGroups(WmtResult result);

        /// <summary>
        /// Assist MainWindowViewModel in updating IsSelected from GroupManager.
        /// </summary>       
        /// <param name="group"></param>
        /// <param name="isChartGroup">true for ChartGroups, false for SelectedGroups (for scores)</param>
        /// <returns></returns>
        CompGroup UpdateIsSelected(CompGroup group, bool isChartGroup);
    }
}

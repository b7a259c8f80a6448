namespace VALRELIO.ViewModel
{
    /// <summary>
    /// A report table of the groups' mean scores with their weighted average fit.
    /// </summary>
    public class GroupsReportWAViewModel : GroupsReportBaseViewModel
    {
    }
}

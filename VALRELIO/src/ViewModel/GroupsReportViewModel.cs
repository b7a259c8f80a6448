namespace VALRELIO.ViewModel
{
    /// <summary>
    /// A report table of the groups' mean scores.
    /// </summary>
    public class GroupsReportViewModel : GroupsReportBaseViewModel
    {
    }
}

/*
 * Code-behind for the GroupsReportWA view; its constructor only loads the XAML.
 */
namespace VALRELIO.View
{
    public partial class GroupsReportWAView
    {
        public GroupsReportWAView()
        {
            this.InitializeComponent();
        }
    }
}

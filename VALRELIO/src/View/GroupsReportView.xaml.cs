namespace VALRELIO.View
{
    public partial class GroupsReportView
    {
        public GroupsReportView()
        {
            this.InitializeComponent();
        }
    }
}

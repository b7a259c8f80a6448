/*
 * Code-behind for the groups setup view; its constructor only loads the XAML.
 */
namespace VALRELIO.View
{
    public partial class GroupsSetupView
    {
        public GroupsSetupView()
        {
            this.InitializeComponent();
        }
    }
}

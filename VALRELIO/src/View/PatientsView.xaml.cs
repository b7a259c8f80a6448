/*
 * Code-behind for the patients list view; its constructor only loads the XAML.
 */
namespace VALRELIO.View
{
    public partial class PatientsView
    {
        public PatientsView()
        {
            this.InitializeComponent();
        }
    }
}

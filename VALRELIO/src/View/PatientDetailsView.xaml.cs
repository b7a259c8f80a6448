/*
 * Code-behind for the patient details view; its constructor only loads the XAML.
 */
namespace VALRELIO.View
{
    public partial class PatientDetailsView
    {
        public PatientDetailsView()
        {
            this.InitializeComponent();
        }
    }
}

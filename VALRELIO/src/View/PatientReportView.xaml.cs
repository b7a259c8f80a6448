/*
 * Code-behind for the patient report view; its constructor only loads the XAML.
 */
namespace VALRELIO.View
{
    public partial class PatientReportView
    {
        public PatientReportView()
        {
            this.InitializeComponent();
        }
    }
}

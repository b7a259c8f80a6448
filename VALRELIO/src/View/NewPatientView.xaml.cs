/*
 * Code-behind for the new-patient window; ICloseable lets view model commands close it once the
 * patient is saved or the window is cancelled.
 */
namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class NewPatientView : ICloseable
    {
        public NewPatientView()
        {
            this.InitializeComponent();
        }
    }
}

namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class ChangePatientView : ICloseable
    {
        public ChangePatientView()
        {
            this.InitializeComponent();
        }
    }
}

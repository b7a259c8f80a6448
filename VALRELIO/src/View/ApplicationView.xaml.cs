namespace VALRELIO.View
{
    public partial class ApplicationView
    {
        public ApplicationView()
        {
            this.InitializeComponent();
        }
    }
}

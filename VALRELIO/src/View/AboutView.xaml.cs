namespace VALRELIO.View
{
    public partial class AboutView
    {
        public AboutView()
        {
            this.InitializeComponent();
        }
    }
}

namespace VALRELIO.View
{
    public partial class ExampleView
    {
        public ExampleView()
        {
            this.InitializeComponent();
        }
    }
}

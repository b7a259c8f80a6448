namespace VALRELIO.View
{
    public partial class AddLanguagesView
    {
        public AddLanguagesView()
        {
            this.InitializeComponent();
        }
    }
}

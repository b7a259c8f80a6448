namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class ChangeLanguageView : ICloseable
    {
        public ChangeLanguageView()
        {
            this.InitializeComponent();
        }
    }
}

namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class CountdownView : ICloseable
    {
        public CountdownView()
        {
            this.InitializeComponent();
        }
    }
}

namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class ChartBuilderView : ICloseable
    {
        public ChartBuilderView()
        {
            this.InitializeComponent();
        }
    }
}

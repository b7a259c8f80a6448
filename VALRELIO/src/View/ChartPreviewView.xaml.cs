namespace VALRELIO.View
{
    public partial class ChartPreviewView
    {
        public ChartPreviewView()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind that only loads this view's XAML markup.
 */
namespace WMT.View
{
    public partial class FRView
    {
        public FRView()
        {
            InitializeComponent();
        }
    }
}

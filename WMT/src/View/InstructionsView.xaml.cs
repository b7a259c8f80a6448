namespace WMT.View
{
    /// <summary>
    /// Shared by every instructions screen: the image, and Begin, which marks the subtest as next
    /// and shows the next screen.
    /// </summary>
    public partial class InstructionsView
    {
        public InstructionsView()
        {
            InitializeComponent();
        }
    }
}

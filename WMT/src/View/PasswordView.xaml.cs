namespace WMT.View
{
    /// <summary>
    /// The examiner's password checkpoint.
    /// </summary>
    public partial class PasswordView
    {
        public PasswordView()
        {
            InitializeComponent();
        }
    }
}

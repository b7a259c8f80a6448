namespace WMT.View
{
    /// <summary>
    /// The admin password that aborts the test; Cancel goes back to it.
    /// </summary>
    public partial class AbortTestAdminView
    {
        public AbortTestAdminView()
        {
            InitializeComponent();
        }
    }
}

namespace WMT.ViewModel
{
    /// <summary>
    /// Long-delay free recall: the FR screen once IsFRCompleted is set.
    /// </summary>
    public class LDFRViewModel : FRViewModel
    {
        public LDFRViewModel()
        {
        }
    }
}

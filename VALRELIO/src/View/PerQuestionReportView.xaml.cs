namespace VALRELIO.View
{
    public partial class PerQuestionReportView
    {
        public PerQuestionReportView()
        {
            this.InitializeComponent();
        }
    }
}

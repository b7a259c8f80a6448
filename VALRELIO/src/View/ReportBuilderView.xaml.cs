/*
 * Report builder window code-behind: it only builds its XAML and can be closed through ICloseable.
 */
namespace VALRELIO.View
{
    using System.Windows;
    using Contracts.Interfaces;

    public partial class ReportBuilderView : ICloseable
    {
        public ReportBuilderView()
        {
            this.InitializeComponent();
        }
    }
}

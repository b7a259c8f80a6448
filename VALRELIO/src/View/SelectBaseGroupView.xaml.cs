/*
 * Base group selection window code-behind: it builds its XAML and can be closed through
 * ICloseable.
 */
namespace VALRELIO.View
{
    using System.Windows;
    using Contracts.Interfaces;

    public partial class SelectBaseGroupView : ICloseable
    {
        public SelectBaseGroupView()
        {
            this.InitializeComponent();
        }
    }
}

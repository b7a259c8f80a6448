/*
 * Code-behind for the oral WMT window; ICloseable lets view model commands close it.
 */
namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class OralWmtView : ICloseable
    {
        public OralWmtView()
        {
            this.InitializeComponent();
        }
    }
}

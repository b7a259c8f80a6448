/*
 * Code-behind for the import window; because it is an ICloseable, view models can close it through
 * a command parameter.
 */
namespace VALRELIO.View
{
    using Contracts.Interfaces;

    public partial class ImportView : ICloseable
    {
        public ImportView()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows;

namespace VALRELIO.Contracts
{
    /// <summary>
    /// The host places GetElement() with a data context it chooses.
    /// </summary>
    public interface IPlugIn
    {
        string Name { get; }

		/// <summary>
		/// Gets the Element property whose DataContext should be 
		/// set to the PlugInDataObject property of the PlugInItem
		/// for which the GetDataForPlugIn event was raised.
		/// </summary>
        FrameworkElement GetElement();
    }
}

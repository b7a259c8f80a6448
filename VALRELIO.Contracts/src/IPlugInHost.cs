/*
 * Host contract with Clear and a method that places an IPlugIn together with a data context.
 */
namespace VALRELIO.Contracts
{
    public interface IPlugInHost
    {
        void Clear();
        void PlacePlugIn(IPlugIn plugIn, object dataContext);
    }
}

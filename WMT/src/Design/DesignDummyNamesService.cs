using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using System.Collections.ObjectModel;
namespace WMT.Design
{
    /// <summary>
    /// Design-time name source that returns two fixed names. Every other member throws
    /// NotSupportedException.
    /// </summary>
    public class DesignDummyNamesService : IDummyNamesService<WmtDummyName>
    {
        void IDataService<WmtDummyName>.Add(WmtDummyName obj)
        {
            throw new System.NotSupportedException();
        }
        void IDataService<WmtDummyName>.Delete(WmtDummyName obj)
        {
            throw new System.NotSupportedException();
        }
        ObservableCollection<WmtDummyName> IDataService<WmtDummyName>.GetAll()
        {
            return new ObservableCollection<WmtDummyName> { new WmtDummyName("Design Name 1"), 
                new WmtDummyName("Design Name 2") };
        }
        /// <summary>
        /// Ignores the language and returns the same two names as GetAll. Each call builds a new
        /// collection.
        /// </summary>
        ObservableCollection<WmtDummyName> IDummyNamesService<WmtDummyName>.GetAllByLanguage(
            Language language)
        {
            return new ObservableCollection<WmtDummyName> { new WmtDummyName("Design Name 1"), 
                new WmtDummyName("Design Name 2") };
        }
        WmtDummyName IDataService<WmtDummyName>.GetById(int id)
        {
            throw new System.NotSupportedException();
        }
        void IDataService<WmtDummyName>.Update(WmtDummyName obj)
        {
            throw new System.NotSupportedException();
        }
    }
}

/*
 * Implements IDummyNamesService<DummyName> entirely through explicit interface members, so each
 * one is reachable only through an IDummyNamesService<DummyName> or IDataService<DummyName>
 * reference, not through the class type.
 */
#region

using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

#endregion

namespace VALRELIO.Design
{
    public class DesignDummyNamesService : IDummyNamesService<DummyName>
    {
        void IDataService<DummyName>.Add(DummyName obj)
        {
            throw new System.NotImplementedException();
        }

        void IDataService<DummyName>.Delete(DummyName obj)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Returns a new, empty collection on each call, so nothing a caller adds to one result
        /// appears in the next.
        /// </summary>
        ObservableCollection<DummyName> IDataService<DummyName>.GetAll()
        {
            return new ObservableCollection<DummyName>();
        }

        ObservableCollection<DummyName> IDummyNamesService<DummyName>.GetAllByLanguage(Language language)
        {
            throw new System.NotImplementedException();
        }

        DummyName IDataService<DummyName>.GetById(int id)
        {
            throw new System.NotImplementedException();
        }

        void IDataService<DummyName>.Update(DummyName obj)
        {
            throw new System.NotImplementedException();
        }
    }
}

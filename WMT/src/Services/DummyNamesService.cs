/*
 * Gives read access to dummy-name records: each call walks the WmtDummyNames set of a
 * ValrelioContext and copies the entities into a new ObservableCollection for binding. GetAll
 * returns every record, and GetAllByLanguage keeps those whose language name matches.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace WMT.Services
{
    public class DummyNamesService : IDummyNamesService<WmtDummyName>, IDataService<WmtDummyName>
    {
        /// <summary>
        /// Each service instance owns its own context, created in the constructor, so the returned
        /// entities are tracked by that context.
        /// </summary>
        private readonly ValrelioContext context;

        public DummyNamesService()
        {
            context = new ValrelioContext();
        }

        void IDataService<WmtDummyName>.Add(WmtDummyName obj)
        {
            throw new System.NotImplementedException();
        }

        void IDataService<WmtDummyName>.Delete(WmtDummyName obj)
        {
            throw new System.NotImplementedException();
        }

        ObservableCollection<WmtDummyName> IDataService<WmtDummyName>.GetAll()
        {
            var result = new ObservableCollection<WmtDummyName>();
            // Enumerating the set queries the store again on every call, so each call returns a
            // fresh collection.
            foreach (var dn in context.WmtDummyNames)
            {
                result.Add(dn);
            }

            return result;
        }

        ObservableCollection<WmtDummyName> IDummyNamesService<WmtDummyName>.GetAllByLanguage(Language language)
        {
            var result = new ObservableCollection<WmtDummyName>();
            // Matching is by Language.Name, not by entity identity, so a Language object from
            // another context still matches when its name is equal.
            var dummyNames = from dn in context.WmtDummyNames
                             where dn.Language.Name == language.Name
                             select dn;
            // The query runs here, when it is enumerated, not at the point where it is declared.
            foreach (var dn in dummyNames)
            {
                result.Add(dn);
            }
                
            return result;
        }

        WmtDummyName IDataService<WmtDummyName>.GetById(int id)
        {
            throw new System.NotImplementedException();
        }

        void IDataService<WmtDummyName>.Update(WmtDummyName obj)
        {
            throw new System.NotImplementedException();
        }
    }
}

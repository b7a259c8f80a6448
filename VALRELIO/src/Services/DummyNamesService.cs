/*
 * Reads dummy names from one database context, created with the service, and copies them into new
 * observable collections: either all of them, or those whose language name matches the given
 * language. Delete removes an entity and saves at once. Add, Update and GetById throw
 * NotSupportedException on every call. Reading errors are logged and rethrown, not swallowed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Resources;

namespace VALRELIO.Services
{
    public class DummyNamesService : IDummyNamesService<DummyName>
    {
        /// <summary>
        /// Shared by every method, so Delete works on the same context that loaded the names
        /// returned by GetAll and GetAllByLanguage.
        /// </summary>
        private readonly ValrelioContext context;
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public DummyNamesService()
        {
            context = new ValrelioContext();
        }

        /// <summary>
        /// Explicit interface members are reachable only through an IDataService&lt;DummyName&gt;
        /// reference, and adding names always throws.
        /// </summary>
        void IDataService<DummyName>.Add(DummyName obj)
        {
            throw new NotSupportedException();
        }

        void IDataService<DummyName>.Delete(DummyName obj)
        {
            // Remove followed by SaveChanges commits the delete at once; an error from either call
            // reaches the caller without being logged here.
            context.DummyNames.Remove(obj);
            context.SaveChanges();
        }

        public ObservableCollection<DummyName> GetAll()
        {
            var namesList = new ObservableCollection<DummyName>();
            // A database error is logged and rethrown, so an empty collection means no names.
            try
            {
                foreach (var dummyName in context.DummyNames)
                {
                    namesList.Add(dummyName);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetAll of DummyNamesService",ex);
                throw;
            }
            return namesList;
        }

        /// <summary>
        /// Explicit implementation, so callers must hold an IDummyNamesService&lt;DummyName&gt;
        /// reference to filter by language.
        /// </summary>
        ObservableCollection<DummyName> IDummyNamesService<DummyName>.GetAllByLanguage(Language language)
        {
            var namesList = new ObservableCollection<DummyName>();
            // Languages are matched by Name, not by key. The query runs only in the foreach below,
            // so its errors are caught, logged and rethrown there.
            var query = from dn in context.DummyNames
                                                            where dn.Language.Name == language.Name 
                                                            select dn; 
            try
            {
                foreach (var name in query)
                {
                    namesList.Add(name);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in GetAllByLanguage of DummyNamesService", ex);
                throw;
            }
            return namesList;
        }

        DummyName IDataService<DummyName>.GetById(int id)
        {
            throw new NotSupportedException();
        }

        void IDataService<DummyName>.Update(DummyName obj)
        {           
            throw new NotSupportedException();
        }
    }
}

/*
 * Persists WmtResult entities through a ValrelioContext. The context is either created per
 * instance or passed in by the caller, so it can be shared. Add inserts and Update marks the
 * entity modified, and both commit at once with SaveChanges.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace WMT.Services
{
    public class WmtResultService : IDataService<WmtResult>
    {
        private readonly ValrelioContext context;

        public WmtResultService()
        {
            context = new ValrelioContext();
        }

        public WmtResultService(ValrelioContext context)
        {
            this.context = context;
        }

        void IDataService<WmtResult>.Add(WmtResult obj)
        {
            context.WmtResults.Add(obj);
            // Saving right away makes each Add its own commit instead of batching it with other
            // pending changes.
            context.SaveChanges();
        }

        void IDataService<WmtResult>.Delete(WmtResult obj)
        {
            throw new NotImplementedException();
        }

        ObservableCollection<WmtResult> IDataService<WmtResult>.GetAll()
        {
            throw new NotImplementedException();
        }

        WmtResult IDataService<WmtResult>.GetById(int id)
        {
            throw new NotImplementedException();
        }

        void IDataService<WmtResult>.Update(WmtResult obj)
        {
            // Marking the entry Modified attaches a detached object and flags all its scalar
            // properties as changed, so the update writes every column, not only the edited ones.
            context.Entry(obj).State = EntityState.Modified;
            context.SaveChanges();
        }
    }
}

/*
 * Write-only data service for responses: Add is the only working member, and the others throw
 * NotSupportedException. Like the question service, it either creates its own context or uses one
 * passed in.
 */
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using System.Collections.ObjectModel;
namespace WMT.Services
{
    public class WmtResponseService : IResponseService<WmtResponse>
    {
        private readonly ValrelioContext db;
        public WmtResponseService(ValrelioContext context)
        {
            this.db = context;
        }
        public WmtResponseService()
        {
            this.db = new ValrelioContext();
        }
        void IDataService<WmtResponse>.Add(WmtResponse obj)
        {
            // Saves right after adding, so each response is written by its own SaveChanges call
            // rather than in a batch.
            this.db.WmtResponses.Add(obj);
            this.db.SaveChanges();
        }
        void IDataService<WmtResponse>.Delete(WmtResponse obj)
        {
            throw new System.NotSupportedException();
        }
        ObservableCollection<WmtResponse> IDataService<WmtResponse>.GetAll()
        {
            throw new System.NotSupportedException();
        }
        WmtResponse IDataService<WmtResponse>.GetById(int id)
        {
            throw new System.NotSupportedException();
        }
        void IDataService<WmtResponse>.Update(WmtResponse obj)
        {
            throw new System.NotSupportedException();
        }
    }
}

/*
 * Read-only data service for questions, backed by a database context that it either creates itself
 * or receives from the caller. Lists come back as observable collections, either unsorted or
 * ordered by QNum ascending. GetByQNum expects exactly one match, and Single throws
 * InvalidOperationException when there are none or several. Add, Delete, GetById and Update throw
 * NotSupportedException. All members can be reached only through the interfaces.
 */
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using System.Collections.ObjectModel;
using System.Linq;
namespace WMT.Services
{
    public class WmtQService : IQService<WmtQ>
    {
        private readonly ValrelioContext context;
        public WmtQService()
        {
            this.context = new ValrelioContext();
        }
        public WmtQService(ValrelioContext context)
        {
            this.context = context;
        }
        void IDataService<WmtQ>.Add(WmtQ obj)
        {
            throw new System.NotSupportedException();
        }
        void IDataService<WmtQ>.Delete(WmtQ obj)
        {
            throw new System.NotSupportedException();
        }
        ObservableCollection<WmtQ> IDataService<WmtQ>.GetAll()
        {
            return context.WmtQs.ToObservableCollection();
        }
        ObservableCollection<WmtQ> IQService<WmtQ>.GetAllSortedByQNum()
        {
            return context.WmtQs.OrderBy(q => q.QNum).ToObservableCollection();
        }
        WmtQ IDataService<WmtQ>.GetById(int id)
        {
            throw new System.NotSupportedException();
        }
        WmtQ IQService<WmtQ>.GetByQNum(int qNum)
        {
            return context.WmtQs.Where(q => q.QNum.Equals(qNum)).Single();
        }
        void IDataService<WmtQ>.Update(WmtQ obj)
        {
            throw new System.NotSupportedException();
        }
    }
}

/*
 * Extends the data service for Q types with a listing sorted by QNum and a lookup by QNum.
 */
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Services
{
    public interface IQService<T> : IDataService<T> where T : Q
    {
        ObservableCollection<T> GetAllSortedByQNum();

        T GetByQNum(int qNum);
    }
}

/*
 * Generic CRUD contract over MvvmLight ObservableObject types: list all, add, delete, update, and
 * look up by integer id.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Services
{
    public interface IDataService<T>
    where T : ObservableObject
    {
        ObservableCollection<T> GetAll();
        void Add(T obj);
        void Delete(T obj);
        void Update(T obj);
        T GetById(int id);
    }
}

/*
 * Extends the data service for DummyName types with a listing filtered by Language.
 */
using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Services
{
    public interface IDummyNamesService<T> : IDataService<T> where T : DummyName
    {
        ObservableCollection<T> GetAllByLanguage(Language language);
    }
}

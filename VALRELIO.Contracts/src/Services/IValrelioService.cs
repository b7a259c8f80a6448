/*
 * Service contract with one call that returns patients in an ObservableCollection.
 */
using VALRELIO.Contracts.Model;
using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Services
{
    public interface IValrelioService
    {
        ObservableCollection<Patient> GetAllPatients();
    }
}

/*
 * Contract with one GetAll call that returns Patient items in an ObservableCollection.
 */
using VALRELIO.Contracts.Model;
using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Services
{
    public interface IPatientsService
    {
        ObservableCollection<Patient> GetAll();
    }
}

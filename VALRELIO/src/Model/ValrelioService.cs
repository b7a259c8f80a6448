using System.Collections.ObjectModel;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.Helpers;

namespace VALRELIO.Model
{
    public class ValrelioService : IValrelioService
    {
        private readonly ValrelioContext context;

        public ValrelioService()
        {
            // Each service instance creates and keeps its own context.
            context = new ValrelioContext();
        }

        ObservableCollection<Patient> IValrelioService.GetAllPatients()
        {
            // A new collection on every call; adding or removing items here leaves
            // context.Patients unchanged.
            var collection = new ObservableCollection<Patient>();

            foreach (var patient in context.Patients)
            {
                collection.Add(patient);
            }

            return collection;
        }
    }
}

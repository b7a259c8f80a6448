/*
 * Loads every patient from a database context created with the service and returns them in a new
 * observable collection.
 */
using System.Collections.ObjectModel;

using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.Services
{
    public class PatientsService : IPatientsService
    {
        private readonly ValrelioContext context;

        public PatientsService()
        {
            context = new ValrelioContext();
        }

        public ObservableCollection<Patient> GetAll()
        {
            var patientList = new ObservableCollection<Patient>();
            // Errors while reading patients are not caught here and reach the caller directly.
            foreach (var patient in context.Patients)
            {
                patientList.Add(patient);
            }
            return patientList;
        }
    }
}

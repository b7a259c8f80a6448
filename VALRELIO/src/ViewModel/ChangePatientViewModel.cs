/*
 * Edit form for the current patient. On load it fetches the diagnosis list and the current
 * patient, then copies each field into the Selected* properties the form binds to. When there is
 * no patient, it resets them to defaults: male, January, and no date or text. Saving always
 * updates the existing patient entity rather than adding one, and Cancel just closes the view.
 */
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.ViewModel
{
    //This viewmodel was split out of the PatientDetailsViewModel so that the Patient section in TestSetup doesn't
    //have the ChangePatient Command and LoadPatient command setup.

    public class ChangePatientViewModel : PatientDetailsViewModel
    {
        private RelayCommand _loadPatientCommand;
        public RelayCommand LoadPatientCommand
        {
            get
            {
                return _loadPatientCommand ?? (_loadPatientCommand = new RelayCommand(
                    () =>
                    {
                        // Only replaces Patient; the Selected* fields keep their values until the
                        // next load.
                        Patient = _wmtService.GetCurrentPatient();
                    }
                ));
            }
        }

        protected override void AddOrUpdatePatient()
        {
            // Writes _patient as an update, so this view model never adds a new patient.
            _wmtService.UpdateEntity<Patient>(_patient);
        }
        protected override void ExecuteLoadedCommand()
        {

            Diagnoses = _wmtService.GetAllDiagnosesSortedById();

            var p = _wmtService.GetCurrentPatient();
            if (p != null)
            {
                Patient = p;
                SelectedFirstName = Patient.FirstName;
                SelectedLastName = Patient.LastName;
                SelectedGender = Patient.Gender;
                // With no date of birth, year and day are cleared and the month falls back to
                // January.
                if (Patient.DateOfBirth != null)
                {
                    SelectedYear = Patient.DateOfBirth.Year;
                    SelectedMonth = Patient.DateOfBirth.Month;
                    SelectedDay = Patient.DateOfBirth.Day;
                }
                else
                {
                    SelectedYear = null;
                    SelectedMonth = Month.Jan;
                    SelectedDay = null;
                }

                SelectedEducation = Patient.Education;
                SelectedDiagnosis = Patient.Diagnosis;
                SelectedSubDiagnosis = Patient.SubDiagnosis;
                SelectedSpecify = Patient.Specify;
            }
            else
            {
                SelectedFirstName = null;
                SelectedLastName = null;
                SelectedGender = Gender.Male;
                SelectedYear = null;
                SelectedMonth = Month.Jan;
                SelectedDay = null;
                SelectedEducation = default(Education);
                SelectedDiagnosis = null;
                SelectedSubDiagnosis = null;
                SelectedSpecify = null;
            }
        }

        protected override void ExecuteCancelCommand(ICloseable view)
        {
            // A null view is ignored.
            if (view != null)
            {
                view.Close();
            }
        }


        public ChangePatientViewModel(
            IWmtService wmtService
            , IValrelioDialogService dialogService)
            : base(wmtService, dialogService) { }
    }
}

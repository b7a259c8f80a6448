/*
 * Handles the new-patient form. ExecuteLoadedCommand clears every selection and reloads the
 * diagnoses so the form opens blank, AddOrUpdatePatient stores the patient through the service,
 * and cancel just closes the view.
 */
using VALRELIO.Contracts.Interfaces;

namespace VALRELIO.ViewModel
{
	public class NewPatientViewModel : PatientDetailsViewModel
	{
		public NewPatientViewModel(VALRELIO.Contracts.Services.IWmtService wmtService, VALRELIO.Contracts.Services.IValrelioDialogService dialogService)
			: base(wmtService, dialogService)
		{
		}
		protected override void AddOrUpdatePatient()
		{
			try
			{
				// Only DbUpdateException is caught here; it is logged and shown to the user, and
				// any other exception propagates to the caller.
				_wmtService.AddPatient(_patient);
			}
			catch (System.Data.Entity.Infrastructure.DbUpdateException ex)
			{
				Log.Error("Error creating patient", ex);
				_dialogService.ShowErrorMessage("Error creating patient.  Please try again.", ex);
			}
		}
		protected override void ExecuteLoadedCommand()
		{
			Patient = null;
			Diagnoses = _wmtService.GetAllDiagnosesSortedById();
			SelectedFirstName = null;
			SelectedLastName = null;
			SelectedGender = VALRELIO.Contracts.Model.Gender.NoSelection;
			SelectedYear = null;
			SelectedMonth = VALRELIO.Contracts.Model.Month.NoSelection;
			SelectedDay = null;
			SelectedEducation = VALRELIO.Contracts.Model.Education.NoSelection;
			SelectedDiagnosis = null;
			SelectedSubDiagnosis = null;
			SelectedSpecify = null;
			IsSubDiagnosisEnabled = false;
		}
		protected override void ExecuteCancelCommand(ICloseable view)
		{
			// A null view is ignored, so cancel does nothing instead of throwing.
			if (view != null)
			{
				view.Close();
			}
		}
	}
}

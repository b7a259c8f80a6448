/*
 * Exposes every patient returned by the patients service. The list is loaded once in the
 * constructor and has a private setter, and the navigation service is kept in a field.
 */
using System.Collections.ObjectModel;

namespace VALRELIO.ViewModel
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
	using VALRELIO.Contracts.Model;
	using VALRELIO.Contracts.Services;
	using VALRELIO.View;
	
	public class PatientsViewModel : ViewModelBase
	{
		private readonly IFrameNavigationService _navigationService;

		public ObservableCollection<Patient> Patients { get; private set; }

		public PatientsViewModel(IPatientsService patientsService, IFrameNavigationService navigationService)
		{
			this._navigationService = navigationService;
			this.Patients = patientsService.GetAll();
		}
    }
}

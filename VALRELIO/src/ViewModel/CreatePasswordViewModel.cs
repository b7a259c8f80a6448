using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.ViewModel;
using System.Windows;

namespace VALRELIO.ViewModel
{
	/// <summary>
	/// Sets the first password of the Default user, which the database is seeded without. Like the
	/// sign-in window, closing it any way other than a successful OK shuts the application down.
	/// </summary>
	public class CreatePasswordViewModel : PasswordViewModelBase
	{
		public const string IsRedXOrCancelPropertyName = "IsRedXOrCancel";
		private bool _isRedXOrCancel = true;

		public bool IsRedXOrCancel
		{
			get
			{
				return _isRedXOrCancel;
			}

			set
			{
				Set(() => IsRedXOrCancel, ref _isRedXOrCancel, value);
			}
		}

		private RelayCommand<Window> _okCommand;
		public RelayCommand<Window> OKCommand
		{
			get
			{
				return _okCommand ?? (_okCommand = new RelayCommand<Window>(
					(window) =>
					{
						// The Default user is seeded without a password; CreateUser gives it this
						// one, then sign-in is tried with it.
						this.AuthenticationService.CreateUser(User.DEFAULT_USERNAME, ConfirmPassword);
						if (Authenticate(ConfirmPassword))
						{
							ICloseable closeableWindow = window as ICloseable;
							if (closeableWindow != null)
							{
								IsRedXOrCancel = false;
								closeableWindow.Close();
							}
						}
						else
						{
							DialogService.ShowMessageBox("Error Creating Password. Please Try Again", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
						}
					},
					(window) => CanExecuteCreateCommand(window as IConfirmPassword)));
			}
		}

		private RelayCommand _cancelCommand;
		public RelayCommand CancelCommand
		{
			get
			{
				return _cancelCommand ?? (_cancelCommand = new RelayCommand(
					() =>
					{
						IsRedXOrCancel = true;
						CloseApp();
					}));
			}
		}

		private RelayCommand _closingCommand;
		public RelayCommand ClosingCommand
		{
			get
			{
				return _closingCommand ?? (_closingCommand = new RelayCommand(() =>
					{
						CloseApp();
					}));
			}
		}

		private void CloseApp()
		{
			if (IsRedXOrCancel)
			{
				this.AuthenticationService.IsAppClosing = true;
				Application.Current.Shutdown();
			}
		}
	}
}

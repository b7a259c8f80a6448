/*
 * Runs the sign-in window. OK authenticates the password read from the window and closes it on
 * success. The reset command hides this window while the reset dialog runs. Cancelling or closing
 * the window without a successful sign-in shuts the application down.
 */
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.ViewModel;
using VALRELIO.View;
using System.Windows;

namespace VALRELIO.ViewModel
{
	public class PasswordViewModel : PasswordViewModelBase
	{
		public const string IsRedXOrCancelPropertyName = "IsRedXOrCancel";
		/// <summary>
		/// Starts true, so CloseApp treats any close other than a successful OK as a cancel.
		/// </summary>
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

		public const string IsVisiblePropertyName = "IsVisible";
		/// <summary>
		/// PasswordResetCommand clears this and then restores it around the reset dialog.
		/// </summary>
		private bool _isVisible = true;

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}

			set
			{
				Set(() => IsVisible, ref _isVisible, value);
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
						// This also runs after OK closes the window, which is why OK clears
						// IsRedXOrCancel before Close.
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

		private RelayCommand<Window> _okCommand;
		public RelayCommand<Window> OKCommand
		{
			get
			{
				return _okCommand ?? (_okCommand = new RelayCommand<Window>(
					(window) =>
					{
						IConfirmPassword confirmPasswordWindow = window as IConfirmPassword;
						// A window that does not implement IConfirmPassword gets the same
						// incorrect-password message as a wrong password.
						if (confirmPasswordWindow != null && Authenticate(confirmPasswordWindow.Password))
						{
							ICloseable closeableWindow = window as ICloseable;
							// If authentication succeeds but the window is not ICloseable, the
							// window stays open and no message is shown.
							if (closeableWindow != null)
							{
								IsRedXOrCancel = false;
								closeableWindow.Close();
							}
						}
						else
						{
							DialogService.ShowMessageBox("Incorrect Password. Please Try Again.", "Error", MessageBoxButton.OK, MessageBoxImage.None);
						}
					}));
			}
		}

		private RelayCommand _passwordResetCommand;
		public RelayCommand PasswordResetCommand
		{
			get
			{
				return _passwordResetCommand ?? (_passwordResetCommand = new RelayCommand(
					() =>
					{
						// The sign-in window is hidden first. The reset dialog then opens modally
						// and blocks here until it closes; then the sign-in window shows again.
						IsVisible = false;
						PasswordResetView passwordResetView = new PasswordResetView();
						passwordResetView.ShowDialog();
						IsVisible = true;
					}));
			}
		}
	}
}

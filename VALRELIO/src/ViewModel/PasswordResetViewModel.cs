/*
 * Drives the password-reset dialog. On load it draws a random session id and reads the registered
 * psych name. OK is enabled only when the confirm-password rules pass and name, session id and key
 * are all present. OK then compares the key derived from name and session id with the entered key;
 * a match resets the default user's password and signs in. Cancelling or closing the window in any
 * other way shuts the application down.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.ViewModel;
using Licensing.Helpers;
using Licensing.Services;
using System;
using System.Security.Cryptography;
using System.Windows;

namespace VALRELIO.ViewModel
{
	public class PasswordResetViewModel : PasswordViewModelBase
	{
		public const string PsychNamePropertyName = "PsychName";
		private string _psychName = null;
		public const string SessionIdPropertyName = "SessionId";
		private int? _sessionId = null;
		public const string KeyPropertyName = "Key";
		private int? _key = null;
		public const string IsRedXOrCancelPropertyName = "IsRedXOrCancel";
		/// <summary>
		/// Starts true, so closing the window in any way other than a successful OK ends the
		/// application.
		/// </summary>
		private bool _isRedXOrCancel = true;

		public string PsychName
		{
			get
			{
				return _psychName;
			}

			set
			{
				Set(() => PsychName, ref _psychName, value);
			}
		}

		public int? SessionId
		{
			get
			{
				return _sessionId;
			}

			set
			{
				Set(() => SessionId, ref _sessionId, value);
			}
		}

		public int? Key
		{
			get
			{
				return _key;
			}

			set
			{
				Set(() => Key, ref _key, value);
			}
		}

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

		private RelayCommand _loadedCommand;
		public RelayCommand LoadedCommand
		{
			get
			{
				return _loadedCommand ?? (_loadedCommand = new RelayCommand(
					() =>
					{
						// The session id is uniform over 0 to 99998.
						SessionId = NextSessionId(99999);

						ICheckRegistration checkRegistration = new CheckRegistration();
						PsychName = checkRegistration.GetUntrimmedPsychName();
					}));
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
						// CanExecute below requires _sessionId and _key to have values, which
						// keeps this .Value from throwing.
						if (PasswordResetHelper.GetPasswordResetKey(_psychName, _sessionId.Value) == _key)
						{
							this.AuthenticationService.ResetPassword(User.DEFAULT_USERNAME, ConfirmPassword);
							// The window closes only if signing in with the new password succeeds.
							// IsRedXOrCancel is cleared first so ClosingCommand does not shut the
							// app down.
							if (Authenticate(ConfirmPassword))
							{
								ICloseable closeableWindow = window as ICloseable;
								if (closeableWindow != null)
								{
									IsRedXOrCancel = false;
									closeableWindow.Close();
								}
							}
						}
						else
						{
							DialogService.ShowMessageBox("Error Resetting Password. Please Try Again.", "Error", MessageBoxButton.OK, MessageBoxImage.None);
						}
					},
					(window) =>
					{
						return CanExecuteCreateCommand(window as IConfirmPassword) && !string.IsNullOrEmpty(this._psychName) && this._sessionId.HasValue && this._key.HasValue;
					}));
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

		private static int NextSessionId(int maxValue)
		{
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				byte[] bytes = new byte[4];
				// limit is the largest multiple of maxValue not above uint.MaxValue, and draws at
				// or above it are redrawn so the modulo does not favour small results. With 99999:
				// uint.MaxValue % 99999 is 10245, so limit is 4294957050.
				uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxValue);
				uint value;
				do
				{
					rng.GetBytes(bytes);
					value = BitConverter.ToUInt32(bytes, 0);
				}
				while (value >= limit);
				return (int)(value % (uint)maxValue);
			}
		}
	}
}

using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Controls;
using CommonServiceLocator;
using log4net;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.Contracts.ViewModel
{
    /// <summary>
    /// Shared by the password screens. Passwords are checked for the default user through
    /// IAuthenticationService; both services come from the ServiceLocator on first use unless set.
    /// </summary>
    public abstract class PasswordViewModelBase : ValrelioViewModelBase
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string IncorrectPasswordText = "Incorrect Password. Please Try Again.";
        private const string PasswordsDoNotMatchText = "Passwords Do Not Match";

        #region Services

        private IAuthenticationService _authenticationService;
        public IAuthenticationService AuthenticationService
        {
            get { return _authenticationService ?? (_authenticationService = ServiceLocator.Current.GetInstance<IAuthenticationService>()); }
            set { _authenticationService = value; }
        }

        private IValrelioDialogService _dialogService;
        public IValrelioDialogService DialogService
        {
            get { return _dialogService ?? (_dialogService = ServiceLocator.Current.GetInstance<IValrelioDialogService>()); }
            set { _dialogService = value; }
        }

        #endregion

        #region Properties

        public const string ClearTextPasswordPropertyName = "ClearTextPassword";
        private string _clearTextPassword;
        public string ClearTextPassword
        {
            get { return _clearTextPassword; }
            set { Set(() => ClearTextPassword, ref _clearTextPassword, value); }
        }

        public const string ConfirmPasswordPropertyName = "ConfirmPassword";
        private string _confirmPassword;
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set { Set(() => ConfirmPassword, ref _confirmPassword, value); }
        }

        public const string MismatchTextPropertyName = "MismatchText";
        private string _mismatchText = string.Empty;
        public string MismatchText
        {
            get { return _mismatchText; }
            set { Set(() => MismatchText, ref _mismatchText, value); }
        }

        /// <summary>
        /// Empty after a successful Authenticate, else the reason it failed.
        /// </summary>
        public const string StatusPropertyName = "Status";
        private string _status = string.Empty;
        public string Status
        {
            get { return _status; }
            set { Set(() => Status, ref _status, value); }
        }

        #endregion

        #region Authenticate

        public bool Authenticate(string password)
        {
            try
            {
                if (AuthenticationService.AuthenticateUser(User.DEFAULT_USERNAME, password) != null)
                {
                    Status = string.Empty;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Authentication failed", ex);
            }
            Status = IncorrectPasswordText;
            return false;
        }

        public bool Authenticate(SecureString password)
        {
            return Authenticate(ConvertToUnsecureString(password));
        }

        public bool Authenticate(PasswordBox passwordBox)
        {
            return passwordBox != null && Authenticate(passwordBox.SecurePassword);
        }

        #endregion

        /// <summary>
        /// Reads Password into ClearTextPassword and Password2 into ConfirmPassword (null without a
        /// window).
        /// </summary>
        public void GetPasswords(IConfirmPassword confirmPassword)
        {
            ClearTextPassword = confirmPassword == null ? null : ConvertToUnsecureString(confirmPassword.Password);
            ConfirmPassword = confirmPassword == null ? null : ConvertToUnsecureString(confirmPassword.Password2);
        }

        /// <summary>
        /// True when both entries are filled in and equal; MismatchText says when they differ.
        /// </summary>
        public bool CanExecuteCreateCommand(IConfirmPassword confirmPassword)
        {
            GetPasswords(confirmPassword);
            if (string.IsNullOrEmpty(ClearTextPassword) && string.IsNullOrEmpty(ConfirmPassword))
            {
                MismatchText = string.Empty;
                return false;
            }
            if (ClearTextPassword == ConfirmPassword)
            {
                MismatchText = string.Empty;
                return true;
            }
            MismatchText = PasswordsDoNotMatchText;
            return false;
        }

        public string ConvertToUnsecureString(SecureString securePassword)
        {
            if (securePassword == null)
                return null;
            var unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }
    }
}

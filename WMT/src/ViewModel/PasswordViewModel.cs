/*
 * On OK, checks the password with the inherited Authenticate. On success it stops holding focus on
 * the abort view and sends a message chosen from the shared WmtResult. It resumes the subtest when
 * PA is next and no test-admin abort is pending, and otherwise leaves test administration. On
 * failure it clears the box and plays the wrong-password sound. The instructions image is named
 * after the view model's class name.
 */
using System;
using System.IO;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using VALRELIO.Contracts.ViewModel;
using log4net;
using WMT.Helpers;

namespace WMT.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class PasswordViewModel : PasswordViewModelBase
    {
        public const string InstructionsImageUriStringPropertyName = "InstructionsImageUriString";
        private string _instructionsImageUriString = string.Empty;

        public string InstructionsImageUriString
        {
            get { return _instructionsImageUriString; }
            set { Set(() => InstructionsImageUriString, ref _instructionsImageUriString, value); }
        }

        private RelayCommand<PasswordBox> _okCommand;

        /// <summary>
        /// Gets the OKCommand.
        /// </summary>
        public RelayCommand<PasswordBox> OKCommand
        {
            get
            {

                // The command receives the PasswordBox itself, so the password is read from the
                // control rather than from a bound property.
                return _okCommand ?? (_okCommand = new RelayCommand<PasswordBox>(
                                          pwdBox =>
                                          {
                                              if (Authenticate(pwdBox))
                                              {
                                                  PasswordSuccess();
                                              }
                                              else
                                              {
                                                  // Clearing the box lets the next attempt start
                                                  // empty.
                                                  pwdBox.Clear();
                                                  FeedbackSound.PlayWrongPassword();
                                              }
                                          }));
            }

        }

        private void PasswordSuccess()
        {
            var wmtResultInstance = WmtResultInstance.Instance;
            wmtResultInstance.HoldAbortViewFocus = false;
            var wmtResult = wmtResultInstance.WmtResult;
            // Both conditions are required. If an abort was requested, LeaveTestAdminMessage is
            // sent even when PA is next.
            if (wmtResult.NextSubtest == WmtSubtestNames.PA && !wmtResult.IsAbortTestAdmin)
            {
                Messenger.Default.Send(new NavigateSubtestMessage(this));
            }
            else
            {
                Messenger.Default.Send(new LeaveTestAdminMessage(wmtResult));
            }

            // The flag is cleared only after the message is sent, so handlers run during Send
            // still see its earlier value.
            wmtResult.IsAbortTestAdmin = false;
        }

        public PasswordViewModel()
        {
            // The image name comes from the runtime class name with "ViewModel" removed. For
            // PasswordViewModel that gives Password.png in the language's Instructions folder.
            InstructionsImageUriString = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, WmtResultInstance.Instance.WmtResult.Language.Name, "Instructions\\", GetType().Name.Replace("ViewModel", string.Empty) + ".png");
        }

    }
}

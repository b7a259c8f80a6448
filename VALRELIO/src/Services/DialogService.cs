using System;
using System.Reflection;
using System.Text;
using System.Windows;
using VALRELIO.Contracts.Services;
using GalaSoft.MvvmLight;
using Microsoft.Win32;

namespace VALRELIO.Services
{
    /// <summary>
    /// Dialog service for MessageBox and general WPF dialogs
    /// </summary>
    public class DialogService : IValrelioDialogService
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ViewModelBase ViewModel { get; set; }
        public Window DialogWindow { get; set; }

        /// <summary>
        /// Show a MessageBox with the given content, title, and buttons
        /// </summary>
        /// <param name="content"></param>
        /// <param name="title"></param>
        /// <param name="buttons"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public MessageBoxResult ShowMessageBox(string content, string title, MessageBoxButton buttons, MessageBoxImage image = MessageBoxImage.None)
        {
            // The main window is the owner, so the box is modal to it. This needs
            // Application.Current and its MainWindow to exist.
            return MessageBox.Show(Application.Current.MainWindow, content, title, buttons, image);
        }

        /// <summary>
        /// Set the DataContext and display the supplied WPF dialog window
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="dialog"></param>
        /// <returns></returns>
        bool? IValrelioDialogService.ShowDialog(ViewModelBase viewModel, Window dialog)
        {
            // Stored before showing, so the property holds the view model of the most recently
            // shown dialog.
            ViewModel = viewModel;
            dialog.DataContext = ViewModel;

            return ShowDialog(dialog);
        }

        /// <summary>
        /// Show the given dialog Window
        /// </summary>
        /// <param name="dialog"></param>
        /// <returns></returns>
        public bool? ShowDialog(Window dialog)
        {
            DialogWindow = dialog;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Owner is set before ShowDialog because CenterOwner only takes effect when the window
            // has an owner.
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            // Null is returned both when the window closes without a result and when showing it
            // throws. Callers cannot tell the two apart.
            bool? ret = null;
            try
            {
                ret = dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Error("Error showing dialog", ex);
            }
            return ret;
        }

        /// <summary>
        /// Show a window
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="window"></param>
        void IValrelioDialogService.ShowWindow(ViewModelBase viewModel, Window window)
        {
            DialogWindow = window;
            ViewModel = viewModel;
            // Non-modal, so the call returns at once. Neither DataContext nor Owner is set here.
            window.Show();
        }

        /// <summary>
        /// Show an Open File Dialog box
        /// </summary>
        /// <returns>The selected file name, or null if no file selected</returns>
        string IValrelioDialogService.OpenFileDialog(string defaultExt, string filter)
        {
            // The filter must be "description|pattern" pairs. "CSV Files|*.csv" becomes "CSV
            // Files|*.csv|All Files|*.*".
            var dialog = new OpenFileDialog {DefaultExt = defaultExt, Filter = filter + "|All Files|*.*"};
            var result = dialog.ShowDialog();
            return result == true ? dialog.FileName : null;
        }

        public void ShowErrorMessage(string myMessage, Exception ex)
        {
            var msg = new StringBuilder(myMessage);
            msg.AppendLine("\r\n" + ex.Message);
            if (ex.InnerException != null)
            {
                // Concatenation calls ToString on the inner exception, so its type and stack trace
                // are shown, not just its message.
                msg.AppendLine("\r\n" + ex.InnerException);
            }
            ShowMessageBox(msg.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowAndLogError(string myMessage, Exception ex)
        {
            // The message box is modal, so the log entry is written only after the user closes it.
            ShowErrorMessage(myMessage, ex);
            Log.Error(myMessage, ex);
        }
    }
}

/*
 * Implements IValrelioDialogService without opening any window: the two-argument ShowDialog and
 * ShowWindow only record their window and view model in DialogWindow and ViewModel for later
 * reads.
 */
#region

using System;
using System.Windows;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Services;

#endregion

namespace VALRELIO.Design
{
    public class DesignDialogService : IValrelioDialogService
    {
        public Window DialogWindow { get; set; }
        public ViewModelBase ViewModel { get; set; }

        public MessageBoxResult ShowMessageBox(string content, string title, MessageBoxButton buttons,
                                               MessageBoxImage image = MessageBoxImage.None)
        {
            // Constructs the enum's default value, MessageBoxResult.None, whatever the arguments.
            return new MessageBoxResult();
        }

        public bool? ShowDialog(ViewModelBase viewModel, Window dialog)
        {
            DialogWindow = dialog;
            ViewModel = viewModel;
            // Configures the dialog's title, data context, owner and taskbar flag as if showing
            // it, but never calls Show or ShowDialog on it; the result is always true.
            dialog.Title = string.Empty;
            dialog.DataContext = ViewModel;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            return true;
        }

        public void ShowWindow(ViewModelBase viewModel, Window window)
        {
            // Unlike ShowDialog, leaves the window's own properties untouched.
            DialogWindow = window;
            ViewModel = viewModel;
        }

        public string OpenFileDialog(String defaultExt, String filter)
        { 
            throw new NotImplementedException();
        }

        public void ShowErrorMessage(string message, Exception ex)
        {
            throw new NotImplementedException();
        }

        public void ShowAndLogError(string message, Exception ex)
        {
            throw new NotImplementedException();
        }

        public bool? ShowDialog(Window dialog)
        {
            throw new NotImplementedException();
        }
    }
}

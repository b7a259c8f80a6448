using System;
using GalaSoft.MvvmLight;
using System.Windows;

namespace VALRELIO.Contracts.Services
{
    /// <summary>
    /// Both ShowDialog overloads return bool?, so callers must handle null as well as true and
    /// false.
    /// </summary>
    public interface IValrelioDialogService
    {
        // General Message box
        MessageBoxResult ShowMessageBox(string content, string title, MessageBoxButton buttons, MessageBoxImage image = MessageBoxImage.None);

        // Error Windows
        void ShowErrorMessage(string message, Exception ex);
        /// <summary>
        /// The counterpart of ShowErrorMessage. Both take the message and the exception.
        /// </summary>
        void ShowAndLogError(string message, Exception ex);

        // Data Dialog 
        Nullable<bool> ShowDialog(ViewModelBase viewModel, Window dialog);

        // Show Dialog Nonmodal
        Nullable<bool> ShowDialog(Window dialog);

        // Shows window Nonmodal.
        void ShowWindow(ViewModelBase viewModel, Window window);

        // Clear the DataContext of the Window.
        ViewModelBase ViewModel { get; set; }

        // keep track of the Window that's holding the dialog so we can close it if ViewModel.RequestClose is invoked and so 
        // we can play nice getting the owner window (in this case WinPatientInformation)
        Window DialogWindow { get; set; }

        /// <summary>
        /// Takes defaultExt and filter as plain strings and returns one path string.
        /// </summary>
        string OpenFileDialog(string defaultExt, string filter);
    }
}

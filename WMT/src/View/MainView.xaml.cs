using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Helpers;

namespace WMT.View
{
    /// <summary>
    /// The plug-in's root view: shows the current screen, and the abort panel when Esc is pressed
    /// anywhere in the host's window.
    /// </summary>
    public partial class MainView
    {
        private Window _window;

        public MainView()
        {
            InitializeComponent();

            Loaded += (s, e) =>
            {
                _window = Window.GetWindow(this);
                if (_window != null)
                    _window.PreviewKeyDown += Window_PreviewKeyDown;
            };
            Unloaded += (s, e) =>
            {
                if (_window != null)
                    _window.PreviewKeyDown -= Window_PreviewKeyDown;
            };
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Messenger.Default.Send(new NavigateToPasswordMessage());
                e.Handled = true;
            }
        }
    }
}

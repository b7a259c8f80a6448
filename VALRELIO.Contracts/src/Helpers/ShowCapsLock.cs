/*
 * A content control that sets ShowMessage true only while keyboard focus is inside it and Caps
 * Lock is on, so its template can show a warning. The state is recomputed on every focus change
 * and every previewed key press and release, so toggling Caps Lock while typing updates it at
 * once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// This is a customized content control to be used as caps lock indicator with PasswordBox.
    /// </summary>
    public sealed class ShowCapsLock : ContentControl
    {
        public static readonly DependencyProperty ShowMessageProperty;

        static ShowCapsLock()
        {
            ShowMessageProperty = DependencyProperty.Register(
                "ShowMessage",
                typeof(bool),
                typeof(ShowCapsLock),
                new PropertyMetadata(false));

            // Makes the control look up a default style keyed to its own type rather than to
            // ContentControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ShowCapsLock),
                                                     new FrameworkPropertyMetadata(typeof(ShowCapsLock)));
        }

        public ShowCapsLock()
        {
            IsTabStop = false;
            IsKeyboardFocusWithinChanged +=
                (s, e) => RecomputeShowMessage();
            PreviewKeyDown +=
                (s, e) => RecomputeShowMessage();
            PreviewKeyUp +=
                (s, e) => RecomputeShowMessage();
        }

        public bool ShowMessage
        {
            get { return (bool)GetValue(ShowMessageProperty); }
            set { SetValue(ShowMessageProperty, value); }
        }

        private void RecomputeShowMessage()
        {
            ShowMessage = IsKeyboardFocusWithin && Console.CapsLock;
        }
    }
}

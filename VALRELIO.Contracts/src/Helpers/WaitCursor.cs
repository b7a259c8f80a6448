/*
 * Shows the wait cursor until the UI dispatcher next goes idle. Show sets the override cursor and
 * starts a zero-interval DispatcherTimer at ApplicationIdle priority. Its first tick, after all
 * higher-priority queued work, clears the cursor and stops the timer.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using log4net;

namespace VALRELIO.Contracts.Helpers
{
    public static class WaitCursor
    {
        private static bool IsBusy;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void Show()
        {
            ShowBusyState(true);
        }

        private static void ShowBusyState(bool busy)
        {
            // IsBusy makes a repeated Show while busy a no-op, so only one timer is pending.
            if (busy != IsBusy)
            {
                IsBusy = busy;
                Mouse.OverrideCursor = busy ? Cursors.Wait : null;

                if (IsBusy)
                {
                    try
                    {
                        // This constructor starts the timer immediately. It needs
                        // Application.Current, and a failure is only logged.
                        new DispatcherTimer(TimeSpan.FromSeconds(0), DispatcherPriority.ApplicationIdle, dispatcherTimer_Tick, Application.Current.Dispatcher);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Error", ex);
                    }
                }
            }
        }

        private static void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var dispatcherTimer = sender as DispatcherTimer;
            if (dispatcherTimer != null)
            {
                ShowBusyState(false);
                dispatcherTimer.Stop();
            }
        }
    }
}

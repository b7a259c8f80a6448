/*
 * Window that hosts one plug-in element and, outside fast mode, keeps itself in front. While
 * loaded it is registered in SimpleIoc as the IPlugInHost, and closing stops the focus timer,
 * unregisters it and cleans up the view-model locator. The focus-holding flag lives on the shared
 * WmtResultInstance singleton and is read on every activation change and tick. When the window
 * loses activation, a 10 ms timer keeps calling Activate, and the next activation stops it.
 * PlacePlugIn builds the element through the Bootstrapper and fills the single host slot; Clear
 * empties it.
 */
namespace VALRELIO.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Contracts;
    using Contracts.Helpers;
    using Contracts.Model;
    using Contracts.Services;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Messaging;
    using Helpers;
    using VALRELIOResources = Resources.Resources;
    using log4net;
    using CommonServiceLocator;

    public partial class TestView : IPlugInHost
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public IWmtService WmtService
        {
            get
            {
                // Resolved from the service locator on every access.
                return ServiceLocator.Current.GetInstance<IWmtService>();
            }
        }

        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        public TestView()
        {
            WaitCursor.Show();

            this.InitializeComponent();

            this.Loaded += (s, e) =>
            {
                SimpleIoc.Default.Register<IPlugInHost>(() =>
                {
                    return this;
                });
            };

            this.Closing += (s, e) =>
            {
                _timer.Stop();
                SimpleIoc.Default.Unregister<IPlugInHost>();
                ViewModel.ViewModelLocator.Cleanup();
            };

            // This is read once here. Later changes to HoldTestViewFocus still affect the timer
            // handlers but not ShowInTaskbar or Topmost.
            if (WmtService.FastMode)
            {
                //Because this view holds focus in Timing mode we don't show in the task bar
                //But in fast mode we need TestView to be selectble to display active image.
                WmtResultInstance.Instance.HoldTestViewFocus = false;
                this.ShowInTaskbar = true;
            }
            else
            {
                this.ShowInTaskbar = false;
                WmtResultInstance.Instance.HoldTestViewFocus = true;
            }

            this.Topmost = WmtResultInstance.Instance.HoldTestViewFocus;


            _timer = new System.Windows.Forms.Timer();
            _timer.Interval = 10;
            // Removing the handler first keeps a single Tick handler attached.
            _timer.Tick -= new EventHandler(t_Tick);
            _timer.Tick += new EventHandler(t_Tick);
        }

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so Activate can be called directly.
        /// </summary>
        private void t_Tick(object sender, EventArgs e)
        {
            if (WmtResultInstance.Instance.HoldTestViewFocus)
            {
                this.Activate();
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            if (WmtResultInstance.Instance.HoldTestViewFocus)
            {
                _timer.Stop();
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            WaitCursor.Show();
            if (WmtResultInstance.Instance.HoldTestViewFocus)
            {
                _timer.Start();
            }
        }

        public void Clear()
        {
            // The cleanup notification goes out before the element is detached from the host.
            Messenger.Default.Send(new NotificationMessage(Notifications.CleanupNotification));
            this.PlugInHost1.Child = null;
        }

        public void PlacePlugIn(IPlugIn plugIn, Object dataContext)
        {
            var bs = ServiceLocator.Current.GetInstance<Helpers.Bootstrapper>();

            System.Windows.FrameworkElement element = null;

            try
            {
                element = bs.GetElement(plugIn);
            }
            catch (Exception ex)
            {
                // The failure is logged and shown to the user, then rethrown, so the caller still
                // sees it and nothing is placed.
                var msg = "Error when creating element for plugin " + plugIn.GetType() + "\r\n" + ex.Message;
                Log.Error(msg, ex);
                MessageBox.Show ("Error when creating element for plugin " + plugIn.GetType() + "\r\n" + ex.Message);
                throw ex;

            }

            // A null element is ignored without any message.
            if (element == null)
            {
                return;
            }

            // Only one plug-in fits. A second call while the slot is full shows a message and
            // drops the new element.
            if (this.PlugInHost1.Child == null)
            {
                this.PlugInHost1.Child = element;
            }
            else
            {
                MessageBox.Show("No more room");
            }
        }
    }
}

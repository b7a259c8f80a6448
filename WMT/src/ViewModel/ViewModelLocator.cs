using System;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Resources;
using VALRELIO.Contracts.Services;
using CommonServiceLocator;
using WMT.Services;

namespace WMT.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// To add Custom (non Blend) services to your project, right click the BLEND folder
    /// and select "Add Custom Service Reference".
    /// <para>
    /// For more info, see http://www.mvvmlight.net/doc/locator1.cfm
    /// </para>
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // The provider must be set before anything calls ServiceLocator.Current, including the
            // navigation setup and the properties below.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SetupNavigation();

            // Views
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<ListPresentationViewModel>();
            SimpleIoc.Default.Register<DummyNamesViewModel>();
        }

        private static void SetupNavigation()
        {
            // Inside the program the host has registered its own navigation service already.
            if (SimpleIoc.Default.IsRegistered<IFrameNavigationService>())
                return;

            var navigationService = new FrameNavigationService();

            navigationService.Configure("DummyNamesView", new Uri("../View/DummyNamesView.xaml", UriKind.Relative));
            navigationService.Configure("ListPresentationView", new Uri("../View/ListPresentationView.xaml", UriKind.Relative));

            // The navigation service is registered as one shared instance, so every view model
            // gets the same configured frame service.
            SimpleIoc.Default.Register<IFrameNavigationService>(() => navigationService);
        }

        /// <summary>
        /// Gets the Main property.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                // SimpleIoc returns the same instance on every call, so bindings share one view
                // model.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        /// <summary>
        /// Gets the ListPresentation property.
        /// </summary>
        public ListPresentationViewModel ListPresentation
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ListPresentationViewModel>();
            }
        }

        /// <summary>
        /// Gets the DummyNames property.
        /// </summary>
        public DummyNamesViewModel DummyNames
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DummyNamesViewModel>();
            }
        }


        /// <summary>
        /// Cleans up all the resources.
        /// The view models are dropped and stop listening, so the next locator builds them again
        /// for the current WmtResult.
        /// </summary>
        public static void Cleanup()
        {
            if (SimpleIoc.Default.ContainsCreated<MainViewModel>())
                Messenger.Default.Unregister(SimpleIoc.Default.GetInstance<MainViewModel>());

            SimpleIoc.Default.Unregister<MainViewModel>();
            SimpleIoc.Default.Unregister<ListPresentationViewModel>();
            SimpleIoc.Default.Unregister<DummyNamesViewModel>();
        }
    }
}

/*
 * Fills the dependency container once, in a static constructor, and exposes each view model as a
 * property for XAML bindings. The constructor points the common service locator at SimpleIoc's
 * default container. It then registers service interfaces with their implementations, the frame
 * navigation service, a bootstrapper and the view models, in that order. Each property resolves
 * its view model through the locator on every read; SimpleIoc caches the default instance, so
 * repeated reads return the same object. An exception during registration is logged and swallowed,
 * and every registration after the failing call is left undone.
 */
using System;
using System.Linq;
using System.Reflection;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using VALRELIO.Contracts;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Model;
using VALRELIO.Services;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Logger named after this class, used by the static constructor and by the Main getter.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
       
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        static ViewModelLocator()
        {
            // All registrations run in one try block, so a throw stops at the failing call; every
            // type registered after it stays unknown, and resolving it later fails.
            try
            {
                // Routes ServiceLocator.Current to SimpleIoc.Default, which every view model
                // property below relies on.
                ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

                // Register Services
                SimpleIoc.Default.Register<IDummyNamesService<DummyName>, DummyNamesService>();
                SimpleIoc.Default.Register<IPatientsService, PatientsService>();
                SimpleIoc.Default.Register<IValrelioDialogService, DialogService>();

                // Each interface-to-class pair lets SimpleIoc build the class the first time the
                // interface is requested, including when a view model constructor asks for it.
                SimpleIoc.Default.Register<ITestService, TestService>();
                SimpleIoc.Default.Register<IWmtService, WmtService>();
                SimpleIoc.Default.Register<IValrelioService, ValrelioService>();
                SimpleIoc.Default.Register<IAuthenticationService, AuthenticationService>();
                SimpleIoc.Default.Register<IKeyHookManager, KeyHookManager>();
                SimpleIoc.Default.Register<IImportService, ImportService>();
                SimpleIoc.Default.Register<IGroupsService, GroupsService>();
                SimpleIoc.Default.Register<IXpsService, XpsService>();
                SimpleIoc.Default.Register<IChartService, ChartService>();
                
                // Navigation is set up after the services and registers a pre-built instance
                // rather than a type.
                SetupNavigation();

                // Registered as a concrete type with no interface, and built only when first
                // requested.
                SimpleIoc.Default.Register<Bootstrapper>();

                // The true argument makes SimpleIoc create MainViewModel at once. Its constructor
                // and the services it needs therefore run here, inside the try, and a failure
                // there is caught below.
                SimpleIoc.Default.Register<MainViewModel>(true);
                // The remaining view models are created lazily, on first access through their
                // properties.
                SimpleIoc.Default.Register<TestViewModel>();
                SimpleIoc.Default.Register<PatientsViewModel>();
                SimpleIoc.Default.Register<ModifyDummyNamesViewModel>();
                SimpleIoc.Default.Register<ExampleViewModel>();
                SimpleIoc.Default.Register<DialogViewModel>();
                SimpleIoc.Default.Register<PasswordViewModel>();
                SimpleIoc.Default.Register<CountdownViewModel>();
                SimpleIoc.Default.Register<TimingInfoViewModel>();
                SimpleIoc.Default.Register<AboutViewModel>();
                SimpleIoc.Default.Register<NewPatientViewModel>();
                SimpleIoc.Default.Register<ChangePatientViewModel>();
                SimpleIoc.Default.Register<ChangeLanguageViewModel>();
                SimpleIoc.Default.Register<OralWmtViewModel>();
                SimpleIoc.Default.Register<CreatePasswordViewModel>();
                SimpleIoc.Default.Register<ChangePasswordViewModel>();
                SimpleIoc.Default.Register<PreferencesViewModel>();
                SimpleIoc.Default.Register<RegCodeViewModel>();
                SimpleIoc.Default.Register<PasswordResetViewModel>();
                SimpleIoc.Default.Register<AddLanguagesViewModel>();
                SimpleIoc.Default.Register<ImportViewModel>();
                SimpleIoc.Default.Register<ReportBuilderViewModel>();
                SimpleIoc.Default.Register<GroupsViewModel>();
                SimpleIoc.Default.Register<ReportViewModel>();
                SimpleIoc.Default.Register<PatientReportViewModel>();
                SimpleIoc.Default.Register<GroupsReportViewModel>();
                SimpleIoc.Default.Register<GroupsReportWAViewModel>();
                SimpleIoc.Default.Register<ChartBuilderViewModel>();
                SimpleIoc.Default.Register<ChartPreviewViewModel>();
                SimpleIoc.Default.Register<SelectBaseGroupViewModel>();
                SimpleIoc.Default.Register<ChartViewModel>();
                SimpleIoc.Default.Register<ChartCopyViewModel>();
                SimpleIoc.Default.Register<PerQuestionReportViewModel>();
                SimpleIoc.Default.Register<PerQuestionReportBuilderViewModel>();
            }
            catch (TargetInvocationException ex)
            {
                // This happens in a Windows Forms or Console app, since there is no App.
                Log.Error("ViewModelLocator.cs Exception", ex);
            }
            catch (Exception ex)
            {
                // Sends the message to the debugger output as well as to the log.
                System.Diagnostics.Debug.WriteLine("ViewModelLocator.cs Exception: " + ex.Message + "\r\n\r\n");
                Log.Error("ViewModelLocator.cs Exception", ex);
            }
        }

        #region Setup the pages for the FrameNavigationService e.g. register the navigation service for access by ViewModel instances

        /// <summary>
        /// Builds one navigation service, maps each page key to a relative XAML URI, then registers
        /// a factory that returns that same instance, so every resolution shares the configured
        /// map.
        /// </summary>
        private static void SetupNavigation()
        {
            var navigationService = new FrameNavigationService();

            // These five keys are the only pages configured on this service.
            navigationService.Configure("PatientDetailsView", new Uri("../View/PatientDetailsView.xaml", UriKind.Relative));
            navigationService.Configure("PatientsView", new Uri("../View/PatientsView.xaml", UriKind.Relative));
            navigationService.Configure("ModifyDummyNamesView", new Uri("../View/ModifyDummyNamesView.xaml", UriKind.Relative));
            navigationService.Configure("TestView", new Uri("../View/TestView.xaml", UriKind.Relative));
            navigationService.Configure("ExampleView", new Uri("../View/ExampleView.xaml", UriKind.Relative));

            // The lambda captures the local instance, so each request for IFrameNavigationService
            // yields the object configured above.
            SimpleIoc.Default.Register<IFrameNavigationService>(() => navigationService);
        }

        #endregion

        /// <summary>
        /// Unlike the other properties, Main catches resolution errors, logs them and returns null,
        /// so a binding to it gets null instead of an exception.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                try
                {
                    return ServiceLocator.Current.GetInstance<MainViewModel>();
                }
                catch (Exception ex)
                {
                    const string myMessage = "Error getting MainViewModel from ServiceLocator.  This error will occur during Remote Debugging if you don't rebuild the solution each time before you run it with F5";
                    Log.Error(myMessage, ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// None of these properties handle errors, so a failed resolution throws to the binding or
        /// caller.
        /// </summary>
        public TestViewModel Test => ServiceLocator.Current.GetInstance<TestViewModel>();

        public PatientsViewModel Patients => ServiceLocator.Current.GetInstance<PatientsViewModel>();

        /// <summary>
        /// The property name differs from the type: bindings use DummyNames to reach
        /// ModifyDummyNamesViewModel.
        /// </summary>
        public ModifyDummyNamesViewModel DummyNames => ServiceLocator.Current.GetInstance<ModifyDummyNamesViewModel>();

        public ExampleViewModel Example => ServiceLocator.Current.GetInstance<ExampleViewModel>();

        public DialogViewModel Dialog => ServiceLocator.Current.GetInstance<DialogViewModel>();

        public PasswordViewModel Password => ServiceLocator.Current.GetInstance<PasswordViewModel>();

        /// <summary>
        /// Likewise, DelayCountdown resolves CountdownViewModel.
        /// </summary>
        public CountdownViewModel DelayCountdown => ServiceLocator.Current.GetInstance<CountdownViewModel>();

        public TimingInfoViewModel TimingInfo => ServiceLocator.Current.GetInstance<TimingInfoViewModel>();

        public AboutViewModel About => ServiceLocator.Current.GetInstance<AboutViewModel>();

        public NewPatientViewModel NewPatient => ServiceLocator.Current.GetInstance<NewPatientViewModel>();
        public ChangePatientViewModel ChangePatient => ServiceLocator.Current.GetInstance<ChangePatientViewModel>();
        public ChangeLanguageViewModel ChangeLanguage => ServiceLocator.Current.GetInstance<ChangeLanguageViewModel>();

        public OralWmtViewModel OralWmt => ServiceLocator.Current.GetInstance<OralWmtViewModel>();
        public CreatePasswordViewModel CreatePassword => ServiceLocator.Current.GetInstance<CreatePasswordViewModel>();

        public ChangePasswordViewModel ChangePassword => ServiceLocator.Current.GetInstance<ChangePasswordViewModel>();
        public PreferencesViewModel Preferences => ServiceLocator.Current.GetInstance<PreferencesViewModel>();

        public RegCodeViewModel RegCode => ServiceLocator.Current.GetInstance<RegCodeViewModel>();

        public PasswordResetViewModel PasswordReset => ServiceLocator.Current.GetInstance<PasswordResetViewModel>();
        public AddLanguagesViewModel AddLanguages => ServiceLocator.Current.GetInstance<AddLanguagesViewModel>();

        public ImportViewModel Import => ServiceLocator.Current.GetInstance<ImportViewModel>();

        public ReportBuilderViewModel ReportBuilder => ServiceLocator.Current.GetInstance<ReportBuilderViewModel>();
        public GroupsViewModel Groups => ServiceLocator.Current.GetInstance<GroupsViewModel>();

        public ReportViewModel Report => ServiceLocator.Current.GetInstance<ReportViewModel>();
        public PatientReportViewModel PatientReport => ServiceLocator.Current.GetInstance<PatientReportViewModel>();


        public GroupsReportViewModel GroupsReport => ServiceLocator.Current.GetInstance<GroupsReportViewModel>();
        public GroupsReportWAViewModel GroupsReportWA => ServiceLocator.Current.GetInstance<GroupsReportWAViewModel>();

        public ChartBuilderViewModel ChartBuilder => ServiceLocator.Current.GetInstance<ChartBuilderViewModel>();
        public ChartPreviewViewModel ChartPreview => ServiceLocator.Current.GetInstance<ChartPreviewViewModel>();
        public SelectBaseGroupViewModel SelectBaseGroup => ServiceLocator.Current.GetInstance<SelectBaseGroupViewModel>();

        public ChartViewModel Chart => ServiceLocator.Current.GetInstance<ChartViewModel>();

        public ChartCopyViewModel ChartCopy => ServiceLocator.Current.GetInstance<ChartCopyViewModel>();

        public PerQuestionReportViewModel PerQuestionReport => ServiceLocator.Current.GetInstance<PerQuestionReportViewModel>();

        public PerQuestionReportBuilderViewModel PerQuestionReportBuilder => ServiceLocator.Current.GetInstance<PerQuestionReportBuilderViewModel>();

        /// <summary>
        /// Has an empty body, so calling it releases and resets nothing in the container.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}

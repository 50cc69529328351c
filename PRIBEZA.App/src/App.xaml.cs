#region Using Directives

using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Auth;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.CrashAndExceptionReports;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Data.Reminders;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.HelpContent;
using PRIBEZA.App.Models.Messages;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Implementations;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Startup;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Events;
using Xamarin.Forms;
using static PRIBEZA.App.Common.Constants;

#endregion

namespace PRIBEZA.App
{
    #region Partial Class ========================================( App )

    /// <inheritdoc />
    public partial class App : Application
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the start-up timer.
        /// </summary>
        /// <value>The start-up timer.</value>
        public static Stopwatch StartupTimer { get; set; }

        /// <summary>
        /// Gets or sets the environment.
        /// </summary>
        /// <value>The environment.</value>
        public static Common.Environment Environment { get; set; }

        /// <summary>
        /// Gets or sets the height of the screen.
        /// </summary>
        /// <value>The height of the screen.</value>
        public static int ScreenHeight { get; set; }

        /// <summary>
        /// Gets or sets the width of the screen.
        /// </summary>
        /// <value>The width of the screen.</value>
        public static int ScreenWidth { get; set; }

        /// <summary>
        /// Do not perform extra clean up while already started the app
        /// </summary>
        public static bool PerformedCleanup { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            // This call is outside the try, so an exception here propagates out of the
            // constructor.
            InitializeComponent();

            using (new PerfTimerLogger("App.ctor()"))
            {
                try
                {
                    PerformedCleanup = false;

                    // Set before any other startup work, so threads and tasks started afterwards,
                    // including the help-content refresh, format dates and numbers as en-AU.
                    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-AU");
                    CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-AU");

                    // Setup dependency injection container
                    SetupIoc();

                    // Track version updates
                    ServiceUtilities.VersionTracking.Track();
                    // Read before InitializeApp, which sets IsFirstLoad to false on a first
                    // install. Reading it afterwards would never pass true to StartupView.
                    var isFirstLoad = Settings.IsFirstLoad.GetValueOrDefault(true);

                    // Initialise the application
                    InitializeApp();

                    // Routing to the main page
                    MainPage = GetAppMainPage(isFirstLoad);

                    // Updates the help content and caches it on the phone.
                    _ = Task.Run(async () => await HelpContentManager.UpdateConfiguration(false));

                    // Runs after MainPage is assigned and the help-content task is started, so a
                    // queued upgrade does not stop the startup view from being created.
                    CheckUpgradeDatabase();
                }
                catch (Exception ex)
                {
                    // Any failure is logged and swallowed, so the app keeps running and later
                    // steps in this block are skipped.
                    ServiceUtilities.Logging.LogError(ex);
                }
            }
        }

        #endregion

        #region Public Methods

        public static void CheckUpgradeDatabase()
        {
            try
            {
                var userDatabase = DbAccessor.GetUserDatabaseConnection();
                if (Data.Version.DatabaseUpgradeRequired(userDatabase, SQLiteDatabaseType.UserDataDatabase))
                {
                    // When an upgrade is queued, this returns early, so the user databases are not
                    // initialised and orphaned-file cleanup does not run on this pass.
                    StartupManager.QueueDatabaseUpgradeAction();
                    return;
                }

                DbAccessor.InitialiseUserDatabases();

                // Cleanup runs only when no startup action is pending and it has not already run
                // in this process. The flag is set before the call, so a cleanup that throws is
                // not retried until the App is constructed again, because the constructor resets
                // the flag.
                if (!StartupManager.HasStartupItemToAction &&
                    !App.PerformedCleanup)
                {
                    App.PerformedCleanup = true;
                    // Perform cleanup of any external files that are no longer needed
                    FileCleanupUtilities.CleanupOrphanedFiles();
                }
            }
            catch (Exception ex)
            {
                // Errors from the version check or initialisation are logged only, and no upgrade
                // is queued for them.
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public void SetupIoc()
        {
            // Called before InitializeApp and GetAppMainPage, so the registrations exist before
            // any later startup step resolves them.
            ServiceContainer.Register<IReminderDatabase, ReminderDatabase>();
            ServiceContainer.Register<IVehicleLogbookDatabase, VehicleLogbookDatabase>();
            ServiceContainer.Register<IVehicleDatabase, VehicleDatabase>();
            ServiceContainer.Register<IGeneralExpenseDatabase, GeneralExpenseDatabase>();
            ServiceContainer.Register<ITripDatabase, TripDatabase>();
            ServiceContainer.Register<IGeneralIncomeDatabase, GeneralIncomeDatabase>();
            ServiceContainer.Register<IDeductionsUploadRecordDatabase, DeductionsUploadRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadExpenseRecordDatabase, DeductionsUploadExpenseRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadLogbookRecordDatabase, DeductionsUploadLogbookRecordDatabase>();
            ServiceContainer.Register<IDeductionsUploadTripRecordDatabase, DeductionsUploadTripRecordDatabase>();
            ServiceContainer.Register<IFinancialYearOdometerReadingDatabase, FinancialYearOdometerReadingDatabase>();
            ServiceContainer.Register<IClientTypeDatabase, ClientTypeDatabase>();
            // These two are created eagerly here and shared as single instances. The rest are
            // registered by type.
            ServiceContainer.RegisterSingleton<IDeductionsUploadIncomeRecordDatabase>(new DeductionsUploadIncomeRecordDatabase());
            ServiceContainer.Register<ICrashAndExceptionReportDatabase, CrashAndExceptionReportDatabase>();
            ServiceContainer.RegisterSingleton<IUploadAlertsService>(new UploadAlertsService());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the app main page.
        /// </summary>
        /// <returns>Page.</returns>
        private static Page GetAppMainPage(bool isFirstLoad)
        {
            try
            {
                AppNavigation.MainNavigationPage = new CustomNavigationPage(new StartupView(isFirstLoad));
                return AppNavigation.MainNavigationPage;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            // Null is returned only when building the startup page throws, which leaves MainPage
            // unset.
            return null;
        }

        /// <summary>
        /// Initializes the application.
        /// </summary>
        private static void InitializeApp()
        {
            try
            {
                // Subscribing to events
                ServiceUtilities.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
                AppNavigation.PopupNavigation.Popped += PopupNavigation_Popped;

                // Initialise the databases
                DbAccessor.InitialiseAppDatabases();

                // Check if we are running for first time
                if (Settings.IsFirstLoad.GetValueOrDefault(true))
                {
                    // Set first load to false for the future
                    Settings.IsFirstLoad = false;

                    // Clear help content so it loads the latest
                    HelpContentManager.ClearSavedContent();

                    if (DeviceUtilities.IsIOS) ServiceUtilities.QuickAction.ClearAllQuickActions();
                    // A fresh install wipes every secure-storage value. The upgrade branch below
                    // only removes keys with the IDP prefix and keeps the rest.
                    ServiceUtilities.SecureStorage.ClearAllValues();
                }
                else if (ServiceUtilities.VersionTracking.IsFirstLaunchForCurrentVersion ||
                         ServiceUtilities.VersionTracking.IsFirstLaunchForCurrentBuild)
                {
                    // Clear help content so it loads the latest
                    HelpContentManager.ClearSavedContent();
                    if (DeviceUtilities.IsIOS) ServiceUtilities.QuickAction.ClearAllQuickActions();

                    // Sometimes when versions are upgraded we need to clear the users secure cache
                    var idpKeys = ServiceUtilities.SecureStorage
                        .GetKeys()
                        .Where(x => x.StartsWith("au.gov.pribeza.IDP"));
                    foreach (var idpKey in idpKeys)
                    {
                        ServiceUtilities.SecureStorage.DeleteValue(idpKey);
                    }
                }

                // Allow analytics to be sent
                if (!DeviceUtilities.IsIOS || Settings.HasUserSelectedOptionAnalyticsPrompt)
                {
                    ServiceUtilities.Analytics.SetEnabled(Settings.SendUsageData);
                }

                // Store financial year
                Settings.SelectedFinancialYear = DateUtilities.DateTime.Now.FinancialYear();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Handles the Popped event of the popup navigation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PopupNavigationEventArgs"/> instance containing the event data.</param>
        private static void PopupNavigation_Popped(object sender, PopupNavigationEventArgs e)
        {
            try
            {
                // A popup closed as part of a navigation sends no screen view. Otherwise the page
                // revealed underneath is reported.
                if (e.Page.BindingContext is IPopup { IsNavigating: true })
                {
                    return;
                }

                // The empty property pattern only matches a non-null page that implements
                // IAnalyticsContext.
                if (AppNavigation.CurrentPage is IAnalyticsContext { } item)
                {
                    AnalyticsUtilities.SendScreenViewEvent(item.AnalyticsContext);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Override method to handle OnStart.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                ServiceUtilities.Diagnostics.Initialise();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Override method to handle OnSleep.
        /// </summary>
        protected override void OnSleep()
        {
            try
            {
                base.OnSleep();

                // Only on iOS, sleep is forwarded to the visible page as a disappearing event,
                // paired with the appearing event sent on resume.
                if (DeviceUtilities.IsIOS)
                {
                    AppNavigation.CurrentPage?.SendDisappearing();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Override method to handle OnResume.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                if (DeviceUtilities.IsIOS)
                {
                    // Null-conditional, so resuming with no current page sends nothing.
                    AppNavigation.CurrentPage?.SendAppearing();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Connectivity NetworkAccess has changed
        /// </summary>
        private static void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            try
            {
                // Subscribers receive only a connected flag derived from NetworkAccess, not the
                // connection profiles.
                ServiceUtilities.Messenger.Publish(new NetworkConnectivityChangedMessage(HttpUtilities.IsConnected(e.NetworkAccess)));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }

    #endregion
}

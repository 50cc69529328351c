/*
 * Fills ServiceContainer with the app's services and backend service clients, and swaps the
 * clients whenever the Auth environment changes. Setup hands off to ServiceContainer.Setup, and
 * Register then registers and resolves through that container. Register adds platform services and
 * a messenger hub, initializes Auth and Session from ServiceUtilities, registers the fixed
 * clients, and then the environment-specific ones. It also subscribes to
 * Auth.Auth.EnvironmentChanged, so each later change re-runs that registration.
 * Settings.IsPreviewEnabled decides whether the preview or the live implementation of each client
 * is registered.
 */
using System;
using PRIBEZA.App.Auth;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Implementations;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.ServiceClient.Implementations;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.ServiceClient.Preview;
using PRIBEZA.App.Session;
using PRIBEZA.App.Utilities;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using TinyMessenger;

namespace PRIBEZA.App
{
    public static class Dependencies
    {
        public static void Setup()
        {
            ServiceContainer.Setup();
        }

        public static void Register()
        {
            // Services

            ServiceContainer.RegisterSingleton<IAppInfoService>(() => new AppInfoService());
            ServiceContainer.RegisterSingleton<IConnectivityService>(() => new ConnectivityService());
            ServiceContainer.RegisterSingleton<IDeviceDisplayService>(() => new DeviceDisplayService());
            ServiceContainer.RegisterSingleton<IDeviceInfoService>(() => new DeviceInfoService());
            ServiceContainer.RegisterSingleton<IEmailService>(() => new EmailService());
            ServiceContainer.RegisterSingleton<ILoggingService>(() => new LoggingService());
            ServiceContainer.RegisterSingleton<IMainThreadService>(() => new MainThreadService());
            ServiceContainer.RegisterSingleton<INavigationService>(() => new NavigationService());
            // Unlike its neighbours, which are given factory lambdas, TickService is passed as an
            // instance, so it is constructed here while Register runs.
            ServiceContainer.RegisterSingleton<ITickService>(new TickService());
            ServiceContainer.RegisterSingleton<IVersionTrackingService>(() => new VersionTrackingService());
            ServiceContainer.RegisterSingleton<IPopupNavigation>(() => PopupNavigation.Instance);

            // A hub already in the container is kept, and any subscriptions on it stay in place; a
            // new TinyMessengerHub is registered only when Resolve returns null.
            if (ServiceContainer.Resolve<ITinyMessengerHub>() is null)
            {
                ServiceContainer.RegisterSingleton<ITinyMessengerHub>(() => new TinyMessengerHub());
            }

            // Auth.Init receives Session.Session.SessionService as it reads at this point, before
            // Session.Session.Init is called in the next statement.
            Auth.Auth.Init(
                ServiceUtilities.Analytics,
                ServiceUtilities.AppPreferences,
                ServiceUtilities.Logging,
                ServiceUtilities.SecureStorage,
                Session.Session.SessionService);

            Session.Session.Init(
                ServiceUtilities.AppPreferences,
                ServiceUtilities.Logging);

            // Service Clients

            ServiceContainer.RegisterSingleton<IABNLookupServiceClient>(() => new ABNLookupServiceClient());
            ServiceContainer.RegisterSingleton<IDiagnosticsServiceClient>(() => new DiagnosticsServiceClient());
            ServiceContainer.RegisterSingleton<IHelpContentServiceClient>(() => new HelpContentServiceClient());

            // Registers the clients once for the environment Auth holds now; the handler below
            // repeats this for every later EnvironmentChanged event, passing the new environment.
            RegisterServiceClients(Auth.Auth.Environment);

            Auth.Auth.EnvironmentChanged += (_, environment) =>
            {
                RegisterServiceClients(environment);
            };
        }

        /// <summary>
        /// Stores the mapped environment on App.Environment first, so it already holds the new
        /// value when the clients are replaced.
        /// </summary>
        private static void RegisterServiceClients(Auth.Environment environment)
        {
            App.Environment = environment.Map();

            RegisterServiceClients();
        }

        public static void RegisterServiceClients()
        {
            // On the first run no authentication service may be registered yet, hence the
            // null-conditional Dispose; on later runs the old instance is disposed before its
            // registration is overwritten.
            var authenticationService = ServiceContainer.Resolve<IAuthenticationService>();

            authenticationService?.Dispose();

            // Both branches register the same eleven interfaces. In preview, every one gets a
            // _Preview class except ICodesTablesServiceClient, which keeps the real
            // CodesTablesServiceClient pinned to Common.Environment.Production.
            if (Settings.IsPreviewEnabled)
            {
                ServiceContainer.RegisterSingleton<IAuthenticationService>(() => new AuthenticationService_Preview());
                ServiceContainer.RegisterSingleton<ICodesTablesServiceClient>(() => new CodesTablesServiceClient(Common.Environment.Production));
                ServiceContainer.RegisterSingleton<IDeductionsServiceClient>(() => new DeductionsServiceClient_Preview());
                ServiceContainer.RegisterSingleton<IDetailsServiceClient>(() => new DetailsServiceClient_Preview());
                ServiceContainer.RegisterSingleton<IAgentDetailsServiceClient>(() => new AgentDetailsServiceClient_Preview());
                ServiceContainer.RegisterSingleton<ISuperServiceClient>(() => new SuperServiceClient_Preview());
                ServiceContainer.RegisterSingleton<IEmploymentServiceClient>(() => new EmploymentServiceClient_Preview());
                ServiceContainer.RegisterSingleton<IActionsServiceClient>(() => new ActionsServiceClient_Preview());
                ServiceContainer.RegisterSingleton<IAccountsServiceClient>(() => new AccountsServiceClient_Preview());
                ServiceContainer.RegisterSingleton<ITaxTimeLifecycleServiceClient>(() => new TaxTimeLifecycleServiceClient_Preview());
                ServiceContainer.RegisterSingleton<IFeedbackServiceClient>(() => new FeedbackServiceClient_Preview());
            }
            else
            {
                // The live branch registers the non-preview class for each interface, and
                // CodesTablesServiceClient is constructed with null instead of a fixed
                // environment.
                ServiceContainer.RegisterSingleton<IAuthenticationService>(() => new AuthenticationService());
                ServiceContainer.RegisterSingleton<ICodesTablesServiceClient>(() => new CodesTablesServiceClient(null));
                ServiceContainer.RegisterSingleton<IDeductionsServiceClient>(() => new DeductionsServiceClient());
                ServiceContainer.RegisterSingleton<IDetailsServiceClient>(() => new DetailsServiceClient());
                ServiceContainer.RegisterSingleton<IAgentDetailsServiceClient>(() => new AgentDetailsServiceClient());
                ServiceContainer.RegisterSingleton<ISuperServiceClient>(() => new SuperServiceClient());
                ServiceContainer.RegisterSingleton<IEmploymentServiceClient>(() => new EmploymentServiceClient());
                ServiceContainer.RegisterSingleton<IActionsServiceClient>(() => new ActionsServiceClient());
                ServiceContainer.RegisterSingleton<IAccountsServiceClient>(() => new AccountsServiceClient());
                ServiceContainer.RegisterSingleton<ITaxTimeLifecycleServiceClient>(() => new TaxTimeLifecycleServiceClient());
                ServiceContainer.RegisterSingleton<IFeedbackServiceClient>(() => new FeedbackServiceClient());
            }
        }
    }
}

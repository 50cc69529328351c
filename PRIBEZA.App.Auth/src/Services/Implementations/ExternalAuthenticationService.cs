/*
 * Runs the browser-based sign-in. It opens the authorize endpoint on the authenticated host, with
 * a query built by AuthenticationManager. It then waits until either an
 * AuthenticationResultMessage delivers the return URI or the browser closes, which gives null. One
 * TaskCompletionSource takes whichever comes first, and TrySetResult makes the later one a no-op.
 * The close handler and the subscription are then removed, and the URI, context and original
 * arguments go to HandleResult. If an exception occurs, it is logged, an error view is pushed and
 * the method returns false.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Managers;
using PRIBEZA.App.Auth.Messages;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.Views;
using Messenger_ServiceUtilities = PRIBEZA.App.Auth.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class ExternalAuthenticationService : BaseExternalAuthenticationService
    {
        #region Methods
        public override async Task<bool> Authenticate (AuthenticationType type, string source, string userIdentity, bool repromptLocalAuthentication, bool refreshCredentials, bool initiatedFromSettings, TaskCompletionSource<bool> taskCompletionSource)
        {
            try
            {
                var uriTaskCompletionSource = new TaskCompletionSource<Uri>();
                var subscriptionToken = ServiceUtilities.Messenger.Subscribe<AuthenticationResultMessage>(message =>
                {
                    uriTaskCompletionSource.TrySetResult(message.Uri);

                    // Workaround iOS browser not closing programmatically
                    // Required because on return from external authentication permission is requested using local authentication, but the browser is still open.
                    if (DeviceUtilities.IsIOS)
                    {
                        ServiceUtilities.Browser.Close();
                    }
                });

                // The same context value is used to build the authorize query and is passed to
                // HandleResult, which links the request to its result.
                var context = AuthenticationManager.CreateContext(userIdentity);
                var host = Configuration.Settings.Environment.GetAuthenticatedHost();
                var uri = $"{host}/core2/connect/authorize?{context}";

                // The browser launch has no completed event, so the result arrives either through the
                // authentication result message or as null when the browser is closed.
                EventHandler handler = (sender, e) => uriTaskCompletionSource.TrySetResult(null);
                // The handler is attached before Open, so a close that happens straight away still
                // completes the wait.
                ServiceUtilities.Browser.Closed += handler;
                ServiceUtilities.Browser.Open(uri);

                var loginResultUri = await uriTaskCompletionSource.Task;
                ServiceUtilities.Browser.Closed -= handler;

                ServiceUtilities.Messenger.Unsubscribe<AuthenticationResultMessage>(subscriptionToken);

                // loginResultUri is null when the browser was closed before any result message
                // arrived.
                return await HandleResult(loginResultUri, context, type, source, userIdentity, repromptLocalAuthentication, refreshCredentials, initiatedFromSettings, taskCompletionSource);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
                // The error view gets the same arguments and taskCompletionSource that were passed
                // in.
                await NavigationUtilities.PushAsync(new ExternalAuthenticationErrorView(exception, source, userIdentity, repromptLocalAuthentication, refreshCredentials, initiatedFromSettings, taskCompletionSource));
                return false;
            }
        }
        #endregion
    }
}

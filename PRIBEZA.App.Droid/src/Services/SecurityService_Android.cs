/*
 * Starts SecurityProviderActivity and waits for its Completed event to learn the install status of
 * the security provider. A one-shot handler completes a task source and then unsubscribes itself.
 * After the result arrives, the method polls every 500 ms until that activity is no longer
 * current, and only then returns. Any exception is logged and reported as UnknownError.
 */
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using System;
using Xamarin.Forms;
using PRIBEZA.App.Droid.Activities;
using Android.Content;
using Android.Content.PM;
using Android.App;
using System.Threading.Tasks;
using Android.Gms.Common.Util;

namespace PRIBEZA.App.Droid.Services
{
    internal class SecurityService_Android : ISecurityService
    {
        private Context Context => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        public async Task<SecurityProviderStatus> InstallSecurityProvider()
        {
            try
            {
                var taskCompletionSource = new TaskCompletionSource<SecurityProviderStatus>();

                void Handler(object sender, SecurityProviderEventArgs e)
                {
                    taskCompletionSource.TrySetResult(e.Status);
                    SecurityProviderActivity.Completed -= Handler;
                }

                SecurityProviderActivity.Completed += Handler;
                // Start activity
                using Intent intent = new(Context, typeof(SecurityProviderActivity));
                Context.StartActivity(intent.AddFlags(ActivityFlags.NoAnimation));

                // Context is re-read on every check, so the loop ends once a different activity
                // becomes current.
                var result = await taskCompletionSource.Task;
                while (Context.GetType() == typeof(SecurityProviderActivity))
                {
                    await Task.Delay(500);
                }

                return result;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return SecurityProviderStatus.UnknownError;
            }
        }
    }
}

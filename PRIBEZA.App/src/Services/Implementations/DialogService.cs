/*
 * Shows modal message dialogs, action sheets and a loading overlay for a Xamarin.Forms app, and
 * leaves toasts and the overlay's drawing to subclasses. Every message-dialog overload funnels
 * into the four-string overload. That overload asks navigation to open a pop-up and hands it a
 * TaskCompletionSource, so the caller's task finishes only when that source is completed. The
 * OnUIThread variants start the same calls on the main thread and carry the result back through a
 * second completion source. Errors are logged; message dialogs pass them on through the task,
 * while the action sheet turns them into false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.PopUpMessages;
using Xamarin.Forms;

namespace PRIBEZA.App.Services.Implementations
{
    public abstract class DialogService : IDialogService
    {
        public virtual async Task<bool> ShowMessageDialog(Message message, bool cancelable = true)
        {
            // Only the first item of each type counts, so a message with two Positive items shows
            // the first one's text.
            var positiveResponseItem = message.Response.Items.FirstOrDefault(x => x.Type == ResponseItemType.Positive);
            var negativeResponseItem = message.Response.Items.FirstOrDefault(x => x.Type == ResponseItemType.Negative);
            var neutralResponseItem = message.Response.Items.FirstOrDefault(x => x.Type == ResponseItemType.Neutral);
            var response = false;

            // A two-button dialog needs both a positive and a negative item; a message with only a
            // positive item falls through to the neutral branch or to a lone "OK" button.
            if (positiveResponseItem != null && negativeResponseItem != null)
            {
                response = await ShowMessageDialog(message.Title, message.Description,
                               positiveResponseItem.Text, negativeResponseItem.Text, cancelable);
            }
            else if (neutralResponseItem != null)
            {
                // One-button dialogs discard the pop-up's answer, so this method returns false for
                // them whatever the user taps.
                await ShowMessageDialog(message.Title, message.Description,
                    neutralResponseItem.Text, cancelable);
            }
            else
            {
                await ShowMessageDialog(message.Title, message.Description, "OK", cancelable);
            }

            return response;
        }

        public virtual async Task ShowMessageDialog(string titleText, string messageText, string buttonText, bool cancelable = true)
        {
            // Passes an empty negative text to the two-button overload and drops its bool result.
            await ShowMessageDialog(titleText, messageText, buttonText, string.Empty, cancelable);
        }

        public virtual async Task<bool> ShowMessageDialog(string titleText, string messageText,string positiveButtonText, string negativeButtonText, bool cancelable = true)
        {
            // The pop-up receives this source, and the returned task completes only when something
            // sets its result or exception.
            var tcs = new TaskCompletionSource<bool>();

            try
            {
                await ServiceUtilities.Navigation.NavigateToPopUpMessages(titleText, messageText, positiveButtonText, negativeButtonText, tcs);

                return await tcs.Task;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // Setting the exception and then awaiting the task rethrows ex to the caller after
                // logging; if the pop-up had already set a result, TrySetException does nothing
                // and that earlier result is returned instead.
                tcs.TrySetException(ex);
                return await tcs.Task;
            }
        }

        public virtual Task<bool> ShowMessageDialogOnUIThread(Message message, bool cancelable = true)
        {
            // BeginInvokeOnMainThread does not wait for the delegate, so this separate source is
            // what lets the caller await a dialog started on the main thread.
            var tcs = new TaskCompletionSource<bool>();
            ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var result = await ShowMessageDialog(message, cancelable);

                    tcs.TrySetResult(result);
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                    tcs.TrySetException(ex);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Returns before the dialog is shown, and any exception is only logged, never surfaced to
        /// the caller.
        /// </summary>
        public virtual void ShowMessageDialogOnUIThread(string titleText, string messageText, string buttonText, bool cancelable = true)
        {
            ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await ShowMessageDialog(titleText, messageText, buttonText, cancelable);
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            });
        }

        public virtual Task<bool> ShowMessageDialogOnUIThread(
            string titleText, string messageText, string postiveButtonText, string negativeButtonText,
            bool cancelable = true)
        {
            var tcs = new TaskCompletionSource<bool>();
            
            ServiceUtilities.MainThread.BeginInvokeOnMainThread(async () =>
            {
                try
                 {
                     var result = await ShowMessageDialog(titleText, messageText, postiveButtonText, negativeButtonText,
                         cancelable);

                    tcs.TrySetResult(result);
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                    tcs.TrySetException(ex);
                }
            });

            return tcs.Task;
        }

        public virtual Task<bool> ShowActionSheet(string title, string message, List<AlertAction> actions)
        {
            // Uses no analytics context: an empty screen name, the default feature and no extra
            // parameters.
            return ShowActionSheet(string.Empty, FeatureName.Default, null, title, message, actions);
        }

        public virtual async Task<bool> ShowActionSheet(
            string analyticsScreenName,
            FeatureName analyticsFeatureName,
            Dictionary<ParameterName, object> analyticsExtraParameters,
            string title,
            string message,
            List<AlertAction> actions)
        {
            try
            {
                var tcs = new TaskCompletionSource<bool>();

                await AppNavigation.PushPopup(
                    new ActionSheetView(
                        analyticsScreenName,
                        analyticsFeatureName,
                        analyticsExtraParameters,
                        title,
                        message,
                        actions,
                        result =>
                        {
                            tcs.TrySetResult(result);
                        })
                );

                return await tcs.Task;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // A failure while pushing the pop-up yields false, the same value as a negative
                // choice, so callers cannot tell the two apart.
                return false;
            }
        }

        public abstract void ShowToastMessage(string message);

        public virtual void ShowLoadingOverlay()
        {
            // Discards the returned task, so this call does not wait for the overlay.
            ShowLoadingOverlay(null);
        }

        public virtual Task ShowLoadingOverlay(Task task)
        {
            // Each shorter overload fills one default and passes on, so a call with only a task
            // reaches the abstract overload as (task, "Loading ...", 0, false).
            return ShowLoadingOverlay(task, "Loading ...");
        }

        public virtual Task ShowLoadingOverlay(Task task, string loadingText)
        {
            return ShowLoadingOverlay(task, loadingText, 0);
        }

        public virtual Task ShowLoadingOverlay(Task task, string loadingText, int millisecondsToDelayHidingOverlay)
        {
            return ShowLoadingOverlay(task, loadingText, millisecondsToDelayHidingOverlay, false);
        }

        public abstract Task ShowLoadingOverlay(
            Task task, 
            string loadingText, 
            int millisecondsToDelayHidingOverlay, 
            bool showActualProgress);

        /// <summary>
        /// Subclasses decide how the overlay is updated and what the returned bool reports.
        /// </summary>
        public abstract Task<bool> UpdateLoadingOverlay(string loadingText);

        public abstract Task<bool> UpdateLoadingOverlay(string loadingText, float progressPercent);

        public abstract Task<bool> UpdateLoadingOverlay(
            string loadingText, 
            float progressPercent, 
            int pauseMilliseconds, 
            bool smoothProgressOverPause);

        public abstract Task<bool> HideProgressOverlay();
    }
}

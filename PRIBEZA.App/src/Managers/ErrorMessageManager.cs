using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Managers
{
    /// <summary>
    /// Shows the shared error and offline messages. A message with Retry runs the retry command
    /// when the user picks it; otherwise, when asked to, the app goes back to its root page.
    /// </summary>
    public static class ErrorMessageManager
    {
        #region Error Messages

        /// <summary>
        /// Shows the general error message.
        /// </summary>
        public static Task DisplayErrorMessage()
        {
            return DisplayErrorMessage(null, false);
        }

        /// <summary>
        /// Logs the exception and shows the general error message.
        /// </summary>
        public static Task DisplayErrorMessage(Exception exception)
        {
            return DisplayErrorMessage(exception, false);
        }

        /// <summary>
        /// Logs the exception and shows the general error message; with PopToRoot in the options
        /// the app then goes back to its root page.
        /// </summary>
        public static Task DisplayErrorMessage(Exception exception, DataInitialisationOptions options)
        {
            return DisplayErrorMessage(exception, options.HasFlag(DataInitialisationOptions.PopToRoot));
        }

        /// <summary>
        /// Logs the exception and shows the general error message, then goes back to the root page
        /// when popToRoot is set.
        /// </summary>
        public static Task DisplayErrorMessage(Exception exception, bool popToRoot)
        {
            return DisplayMessage(MessageResources.MSG0001.GetMessage(), exception, null, popToRoot);
        }

        #endregion

        #region Offline Messages

        /// <summary>
        /// Shows the offline message, with Retry when a retry command is given.
        /// </summary>
        public static Task DisplayOfflineMessage(ICommand retryCommand)
        {
            return DisplayOfflineMessage(retryCommand, false);
        }

        /// <summary>
        /// Shows the offline message; with PopToRoot in the options the app goes back to its root
        /// page unless the user retries.
        /// </summary>
        public static Task DisplayOfflineMessage(ICommand retryCommand, DataInitialisationOptions options)
        {
            return DisplayOfflineMessage(retryCommand, options.HasFlag(DataInitialisationOptions.PopToRoot));
        }

        /// <summary>
        /// Shows the offline message with Retry running the action.
        /// </summary>
        public static Task DisplayOfflineMessage(Func<Task> retryAction)
        {
            return DisplayOfflineMessage(new Command(async () => await retryAction()), false);
        }

        /// <summary>
        /// Shows the offline message, then goes back to the root page when popToRoot is set and the
        /// user does not retry.
        /// </summary>
        public static Task DisplayOfflineMessage(ICommand retryCommand, bool popToRoot)
        {
            var message = retryCommand == null ? MessageResources.MSG0017.GetMessage() : MessageResources.MSG0172.GetMessage();
            return DisplayMessage(message, null, retryCommand, popToRoot);
        }

        #endregion

        #region Messages

        /// <summary>
        /// Logs the exception, if any, and shows the message; its positive answer runs the retry
        /// command.
        /// </summary>
        public static Task DisplayMessage(Message message, Exception exception, ICommand retryCommand)
        {
            return DisplayMessage(message, exception, retryCommand, false);
        }

        private static async Task DisplayMessage(Message message, Exception exception, ICommand retryCommand, bool popToRoot)
        {
            try
            {
                if (exception != null)
                {
                    ServiceUtilities.Logging.LogError(exception);
                }

                var retry = await ServiceUtilities.Dialog.ShowMessageDialogOnUIThread(message);

                if (retry && retryCommand != null && retryCommand.CanExecute(null))
                {
                    retryCommand.Execute(null);
                }
                else if (popToRoot)
                {
                    await AppNavigation.PopToRootPage();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }
}

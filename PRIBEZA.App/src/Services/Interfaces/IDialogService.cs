using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Provides mechanisms for displaying toasts, loading overlays and modal dialogs with buttons
    /// </summary>
    public interface IDialogService
    {
        Task<bool> ShowMessageDialog(Message message, bool cancelable = true);
        Task<bool> ShowMessageDialogOnUIThread(Message message, bool cancelable = true);
        /// <summary>
        /// With one button there is no choice to report, so the Task carries no result.
        /// </summary>
        Task ShowMessageDialog(string titleText, string messageText, string buttonText, bool cancelable = true);
        Task<bool> ShowMessageDialog(string titleText, string messageText, string positiveButtonText, string negativeButtonText, bool cancelable = true);
        /// <summary>
        /// Returns void, so the caller can neither await the dialog nor learn when it closes.
        /// </summary>
        void ShowMessageDialogOnUIThread(string titleText, string messageText, string buttonText, bool cancelable = true);
        Task<bool> ShowMessageDialogOnUIThread(string titleText, string messageText, string postiveButtonText, string negativeButtonText, bool cancelable = true);

        Task<bool> ShowActionSheet(string title, string message, List<AlertAction> actions);
        /// <summary>
        /// Same as the overload above, plus the screen, feature and extra parameters sent with the
        /// analytics event.
        /// </summary>
        Task<bool> ShowActionSheet(string analyticsScreenName, FeatureName analyticsFeatureName, Dictionary<ParameterName, object> analyticsExtraParameters, string title, string message, List<AlertAction> actions);

        void ShowToastMessage(string message);

        /// <summary>
        /// No task is passed, so nothing here ends the overlay; pair it with HideProgressOverlay.
        /// </summary>
        void ShowLoadingOverlay();

        /// <summary>
        /// These overloads take the task whose completion the overlay follows; each adds one
        /// setting to the previous one.
        /// </summary>
        Task ShowLoadingOverlay(Task task);

        Task ShowLoadingOverlay(Task task, string loadingText);

        Task ShowLoadingOverlay(Task task, string loadingText, int millisecondsToDelayHidingOverlay);

        Task ShowLoadingOverlay(Task task, string loadingText, int millisecondsToDelayHidingOverlay, bool showActualProgress);

        /// <summary>
        /// Update the loading text of the ProgressOverlay.
        /// </summary>
        Task<bool> UpdateLoadingOverlay(string loadingText);

        /// <summary>
        /// Update the loading text and the progress percent of the ProgressOverlay.
        /// </summary>
        Task<bool> UpdateLoadingOverlay(string loadingText, float progressPercent);

        /// <summary>
        /// Update the loading text, the progress percent, pause duration and whether to smooth the progress over the pause duration or not.
        /// </summary>
        Task<bool> UpdateLoadingOverlay(string loadingText, float progressPercent, int pauseMilliseconds, bool smoothProgressOverPause);

        Task<bool> HideProgressOverlay();
    }
}

/*
 * Shows a loading overlay with the given text and hides it again.
 */
namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IDialogService
    {
        #region Methods
        void ShowLoadingOverlay(string loadingText);

        void HideLoadingOverlay();
        #endregion
    }
    #endregion
}

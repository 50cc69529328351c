/*
 * Holds only a loading flag for the expanded help page, and notifies the view when it changes.
 */
namespace PRIBEZA.App.ViewModels.Help
{
    public class ExpandedHelpViewModel : BaseViewModel<ExpandedHelpViewModel>
    {
        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                // Setting the same value again raises no notification.
                if (_isLoading != value)
                {
                    _isLoading = value;
                    TriggerPropertyChanged(nameof(IsLoading));
                }
            }
        }
    }
}

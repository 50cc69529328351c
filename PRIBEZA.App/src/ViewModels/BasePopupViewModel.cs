using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.ViewModels
{
    /// <summary>
    /// Base of the pop-up view models. Closing a pop-up records whether it closed to navigate
    /// elsewhere, so the page revealed underneath is not reported as viewed.
    /// </summary>
    public abstract class BasePopupViewModel<T> : BaseViewModel<T>, IPopup
    {
        protected BasePopupViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        /// <summary>
        /// True when the pop-up was closed as part of a navigation.
        /// </summary>
        public bool IsNavigating { get; private set; }

        /// <summary>
        /// Closes the top pop-up.
        /// </summary>
        protected async Task PopPopup(bool isNavigating)
        {
            IsNavigating = isNavigating;
            await AppNavigation.PopPopup();
        }
    }
}

// Stand-in for Rg.Plugins.Popup's navigation (package not served here): a real stack of popup pages
// that pushes, pops and raises Popped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>
    /// Shows and hides popup pages.
    /// </summary>
    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Popped;

        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Events
{
    /// <summary>
    /// Names the popup page that was pushed or popped.
    /// </summary>
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
        {
            Page = page;
            IsAnimated = isAnimated;
        }

        public PopupPage Page { get; }

        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// The app's popup stack.
    /// </summary>
    public class PopupNavigation : IPopupNavigation
    {
        private static readonly Lazy<IPopupNavigation> _instance = new Lazy<IPopupNavigation>(() => new PopupNavigation());

        private readonly List<PopupPage> _popupStack = new List<PopupPage>();

        public static IPopupNavigation Instance => _instance.Value;

        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack => _popupStack.ToList();

        /// <summary>
        /// The animate argument is ignored and the returned task is already complete, unlike the
        /// library, which runs the page's animation before its task finishes.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (_popupStack.Contains(page))
            {
                throw new InvalidOperationException("The page has already been pushed.");
            }

            if (page.Parent == null && Application.Current != null)
            {
                page.Parent = Application.Current;
            }
            _popupStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (_popupStack.Count == 0)
            {
                throw new IndexOutOfRangeException("There is no popup page in the stack.");
            }

            Remove(_popupStack[_popupStack.Count - 1], animate);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pages are removed one at a time from the top, so Popped is raised once for each page,
        /// topmost first, with nothing animated.
        /// </summary>
        public Task PopAllAsync(bool animate = true)
        {
            while (_popupStack.Count > 0)
            {
                Remove(_popupStack[_popupStack.Count - 1], animate);
            }
            return Task.CompletedTask;
        }

        private void Remove(PopupPage page, bool animate)
        {
            _popupStack.Remove(page);
            page.SendDisappearing();
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
        }
    }
}

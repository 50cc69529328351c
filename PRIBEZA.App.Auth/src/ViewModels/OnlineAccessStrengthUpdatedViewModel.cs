/*
 * Builds the screen shown after the user's identity strength rises, and reports the user's choice
 * through a task completion source that the caller awaits. The continue command sets it to true
 * and HandleBackButton sets it to false. The two link commands send an analytics event and open a
 * page in the system browser, and any error there is only logged. The title and description texts
 * are built once, in the constructor, from the strength's description.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.ViewModels
{
    /// <summary>
    /// Tells the user their online access strength was raised. Continue goes on with the login
    /// (true), back abandons it (false).
    /// </summary>
    internal class OnlineAccessStrengthUpdatedViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared with the caller, which awaits its task; TrySetResult means a second tap or back
        /// press after the first one does not throw.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskCompletionSource;

        internal OnlineAccessStrengthUpdatedViewModel(IdentityStrengthType type, TaskCompletionSource<bool> taskCompletionSource)
        {
            Type = type;
            _taskCompletionSource = taskCompletionSource;

            Title = $"Your online access strength is now {type.GetDescription()}";
            // Three spans, so only the middle word is drawn as a link, teal and underlined,
            // between dark grey text at the medium named size.
            Description1 = new FormattedString
            {
                Spans =
                {
                    new Span { Text = "You signed in with a " + type.GetDescription() + " identity strength using ", TextColor = Color.FromHex("#333333"), FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium) },
                    new Span { Text = "myGovID", TextColor = Color.FromHex("#0E8387"), FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium), TextDecorations = TextDecorations.Underline },
                    new Span { Text = ".", TextColor = Color.FromHex("#333333"), FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium) }
                }
            };
            Description2 = "You can now use more PRIBEZA online services in the app.";
        }

        #region Properties
        public IdentityStrengthType Type { get; }

        public string Title { get; }

        public FormattedString Description1 { get; }

        public string Description2 { get; }
        #endregion

        #region Commands
        /// <summary>
        /// A new Command is built on each read of the property, and every one of them completes the
        /// same source.
        /// </summary>
        public ICommand ContinueCommand => new Command(() => _taskCompletionSource.TrySetResult(true));

        public ICommand LearnMoreCommand => new Command(async () => await Open("Learn more", "https://www.taxportal.example/online_access_strength"));

        public ICommand MyGovIdCommand => new Command(async () => await Open("myGovID", "https://www.mygovid.example"));
        #endregion

        #region Methods
        internal void HandleBackButton()
        {
            _taskCompletionSource.TrySetResult(false);
        }

        /// <summary>
        /// Errors from the event or the browser launch are logged and swallowed, so a failed open
        /// leaves the screen as it is.
        /// </summary>
        private async Task Open(string action, string url)
        {
            try
            {
                AnalyticsUtilities.SendExternalNavigationEvent(action);

                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }
        #endregion
    }
}

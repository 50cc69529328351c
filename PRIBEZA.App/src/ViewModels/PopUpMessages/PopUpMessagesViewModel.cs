/*
 * Drives a one- or two-button message popup and reports the choice through a TaskCompletionSource.
 * The positive button completes it with true and the negative button with false, each only after
 * the popup has been removed. The title, message and button labels are set once in the
 * constructor.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using System;

namespace PRIBEZA.App.ViewModels.PopUpMessages
{
    public class PopUpMessagesViewModel : BasePopupViewModel<PopUpMessagesViewModel>
    {
        #region Constructors

        public PopUpMessagesViewModel(Func<AnalyticsContext> analyticsContext, string title, string description, string positiveResponseItem,
                                      string negativeResponseItem, TaskCompletionSource<bool> tcs)
            : base(analyticsContext)
        {
            // Because custom font color requested for PopUpMessage, set the font color here
            var fontColor = Color.FromHex("#333333");
            // The body font size comes from the "Body" resource and is applied together with the
            // fixed colour when the description is turned into formatted text.
            var fontSize = ResourceUtilities.GetResourceValue<double>("Body");

            Title = title;
            MessageText = description.ToFormattedString(fontSize, fontColor);

            PositiveButtonText = positiveResponseItem;
            PositiveButtonActionCommand = new Command(async () =>
                {
                    await PopPopup();
                    // Setting the result after PopPopup means code awaiting the task resumes only
                    // once the popup is gone. TrySetResult lets a second tap finish quietly
                    // instead of throwing.
                    tcs.TrySetResult(true);
                });

            NegativeButtonText = negativeResponseItem;
            // A null or empty negative label hides that button, but its command is still created
            // below.
            DisplayNegativeButton = !string.IsNullOrEmpty(NegativeButtonText);

            NegativeButtonCommand = new Command(async () =>
                {
                    await PopPopup();
                    tcs.TrySetResult(false);
                });
        }
        #endregion

        #region Public Properties

        public string NegativeButtonText { get; set; }

        public string PositiveButtonText { get; set; }

        public FormattedString MessageText { get; set; }

        public string Title { get; set; }

        public ICommand NegativeButtonCommand { get; set; }

        public ButtonStyle NegativeButtonStyle { get; set; }

        public ICommand PositiveButtonActionCommand { get; set; }

        #endregion

        #region Private Methods

        public bool DisplayNegativeButton { get; set; }

        /// <summary>
        /// Calls the base PopPopup with false, which is what both button commands need.
        /// </summary>
        private async Task PopPopup()
        {
            await PopPopup(false);
        }
        #endregion
    }
}

/*
 * Shows a busy indicator, and optionally a wait message, while an ExternalAuthenticationViewModel
 * carries out external authentication. The constructor builds the view model and then a one-row or
 * two-row grid, depending on DisplayLoadingText. OnAppearing starts the view model's
 * InitialiseDataAsync. Back presses and modal dismissal are both absorbed, so the user cannot
 * leave the page while the work runs.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ViewModels;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Views
{
    internal class ExternalAuthenticationView : BaseContentPage<ExternalAuthenticationViewModel>
    {
        internal override string AnalyticsScreenName => "External Authentication";

        #region Constructors

        /// <summary>
        /// Arguments go straight to the view model. Any exception while building is logged, and the
        /// page may be left without content.
        /// </summary>
        internal ExternalAuthenticationView(AuthenticationType type,
                                            string source,
                                            string userIdentity,
                                            bool repromptLocalAuthentication,
                                            bool refreshCredentials,
                                            bool initiatedFromSettings,
                                            TaskCompletionSource<bool> taskCompletionSource) : base(false)
        {
            try
            {
                BindingContext = ViewModel =
                    new ExternalAuthenticationViewModel(type,
                                                        source,
                                                        userIdentity,
                                                        repromptLocalAuthentication,
                                                        refreshCredentials,
                                                        initiatedFromSettings,
                                                        taskCompletionSource);

                var grid = new Grid
                {
                    Padding = 0,
                    RowSpacing = 15,
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    }
                };

                // With loading text the grid has two equal star rows that split the height in
                // half. The indicator sits at the bottom of row 0 and the label at the top of row
                // 1, so the two meet near the vertical centre. Without loading text, the single
                // row holds the indicator centred.
                if (ViewModel.DisplayLoadingText)
                {
                    grid.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Star)
                    });
                }

                grid.Children.Add(new CustomActivityIndicator
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = ViewModel.DisplayLoadingText ? LayoutOptions.End : LayoutOptions.Center,
                    Color = Color.FromHex("#0E8387"),
                    IsRunning = true,
                }, 0, 0);

                if (ViewModel.DisplayLoadingText)
                {
                    grid.Children.Add(new CustomLabel
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Text = $"Don't close the app,{System.Environment.NewLine}this can take a while...",
                        FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                        TextColor = Color.FromHex("#333333")
                    }, 0, 1);
                }

                BackgroundColor = Color.White;

                Content = grid;
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Zero padding whatever style is requested, so the grid fills the page edge to edge.
        /// </summary>
        internal override Thickness GetPagePadding(PageStyle type = PageStyle.Default) => new Thickness(0, 0, 0, 0);

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Not awaited, so OnAppearing returns while the view model's work continues, and
                // the work is started again each time the page appears.
                ViewModel.InitialiseDataAsync();
            }
            catch (Exception exception1)
            {
                ServiceUtilities.Logging.LogError(exception1);
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled and does nothing else, so hardware back
        /// cannot leave this page.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

        internal override void OnAttemptToDismissModal()
        {
            // NOTE: Can not dismiss.
        }

        #endregion
    }
}

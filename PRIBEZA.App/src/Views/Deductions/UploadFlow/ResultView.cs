using System;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Components;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// Base of the result screens: what the derived view adds to ContentLayout, then the alert of a
    /// result that did not go through, and the buttons to go on.
    /// </summary>
    public abstract class ResultView<TViewModel> : BaseUploadView<TViewModel>
        where TViewModel : ResultViewModel<TViewModel>
    {
        /// <summary>
        /// The body of the screen, filled by the derived view before CreateView runs.
        /// </summary>
        protected StackLayout ContentLayout { get; } = new StackLayout { Padding = new Thickness(16), Spacing = 12 };

        /// <summary>
        /// A card of an image, a title, a message and a button that navigates with the given
        /// parameter.
        /// </summary>
        protected View CreateCard(string imageUrl, string title, string message, string buttonText, Type navigateTo, ICommand navigateCommand)
        {
            return new StackLayout
            {
                Children =
                {
                    new Label { Text = title, FontAttributes = FontAttributes.Bold },
                    new Label { Text = message },
                    new Button { Text = buttonText, Command = navigateCommand, CommandParameter = navigateTo }
                }
            };
        }

        /// <inheritdoc />
        protected override View CreateViewContent()
        {
            if (!ViewModel.UploadWasSuccessful && !ViewModel.AlreadyLodged)
            {
                var alert = new InlineAlertComponent();
                alert.SetBinding(InlineAlertComponent.MessageProperty, nameof(ViewModel.AlertMessage));
                ContentLayout.Children.Add(alert);
            }

            if (ViewModel.SecondButtonText != null)
            {
                ContentLayout.Children.Add(new Button { Text = ViewModel.SecondButtonText, Command = ViewModel.NavigateCommand, CommandParameter = ViewModel.SecondButtonCommandParameter });
            }

            if (ViewModel.ShowBackToMyDeductions)
            {
                ContentLayout.Children.Add(new Button { Text = "Back to myDeductions", Command = ViewModel.NavigateCommand, CommandParameter = NavigationActions.Cancel });
            }

            return new ScrollView { Content = ContentLayout };
        }
    }
}

/*
 * Lists the favourite trips as rows built from a template, each bound to its
 * FavouriteTripCellModel, with an Edit toolbar item that runs EditCommand. A row's text runs its
 * TappedCommand and its Remove button runs its DeleteCommand, both with the row's own model as the
 * parameter. The page also watches IsBusy so those row commands check again whether they can run
 * once loading ends.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// The favourite trips: tapping one starts a new trip from it; in edit mode each can be
    /// removed from the favourites.
    /// </summary>
    public class FavouriteTripSelectionView : BaseContentPage<FavouriteTripSelectionViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Favourite Trips";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public FavouriteTripSelectionView(TripListItemModel model)
        {
            Title = "Favourite trips";
            BindingContext = ViewModel = new FavouriteTripSelectionViewModel(AnalyticsContext, model);
            ToolbarItems.Add(new ToolbarItem { Text = "Edit", Command = ViewModel.EditCommand });

            var trips = new StackLayout { Spacing = 8 };
            // The template builds one row per item. The row's binding context is its cell model,
            // not the page's view model.
            BindableLayout.SetItemTemplate(trips, new DataTemplate(() =>
            {
                var title = new Label { FontAttributes = FontAttributes.Bold };
                title.SetBinding(Label.TextProperty, nameof(FavouriteTripCellModel.Title));
                var description = new Label();
                description.SetBinding(Label.TextProperty, nameof(FavouriteTripCellModel.Description));
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(FavouriteTripCellModel.TappedCommand));
                // The path "." passes the cell model itself, so the command knows which favourite
                // was tapped.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                var texts = new StackLayout { Spacing = 2, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { title, description } };
                texts.GestureRecognizers.Add(tap);
                var remove = new Button { Text = "Remove" };
                remove.SetBinding(Button.CommandProperty, nameof(FavouriteTripCellModel.DeleteCommand));
                remove.SetBinding(Button.CommandParameterProperty, ".");
                // The source is set to the page's view model because IsEditing lives there, not on
                // the cell, so Remove shows only while editing.
                remove.SetBinding(IsVisibleProperty, new Binding(nameof(FavouriteTripSelectionViewModel.IsEditing), source: ViewModel));
                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { texts, remove } };
            }));
            // Rows come from ListItems; BindableLayout makes one row per item through the template
            // above.
            trips.SetBinding(BindableLayout.ItemsSourceProperty, nameof(FavouriteTripSelectionViewModel.ListItems));
            Content = DeductionViews.FormContent(trips);

            // The rows' commands can't run while the list is busy; they are checked again once
            // it is not.
            ViewModel.PropertyChanged += (sender, e) =>
            {
                // This acts only when IsBusy has just become false and the list exists. Other
                // property changes, and a null list, are ignored.
                if (e.PropertyName == nameof(FavouriteTripSelectionViewModel.IsBusy) && !ViewModel.IsBusy && ViewModel.ListItems != null)
                {
                    // Each cell's two commands are re-queried. A command that isn't a Command is
                    // skipped by the as-cast and null check.
                    foreach (var cell in ViewModel.ListItems)
                    {
                        (cell.DeleteCommand as Command)?.ChangeCanExecute();
                        (cell.TappedCommand as Command)?.ChangeCanExecute();
                    }
                }
            };
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

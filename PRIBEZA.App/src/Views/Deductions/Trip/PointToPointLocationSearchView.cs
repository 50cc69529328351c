/*
 * Lays out the address search page over a PointToPointLocationSearchViewModel. That view model
 * receives the kind of location, the address text already chosen and the callback that takes an
 * AddressPrediction. The entry's text is bound two-way to SearchedAddress, and each item of
 * Addresses is drawn as a tappable label. Tapping a label passes its item to SelectAddressCommand.
 * When a search runs and when the callback fires is left to the view model.
 */
using System;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// Searches for a trip's start or end address; choosing one, or the current location, hands
    /// it back to the trip.
    /// </summary>
    public class PointToPointLocationSearchView : BaseContentPage<PointToPointLocationSearchViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Location Search";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public PointToPointLocationSearchView(PointToPointLocationSearchViewModel.SelectedLocationType selectedLocation, string selectedAddressText, Action<AddressPrediction> callBackAction)
        {
            Title = "Search address";
            // The view model must exist before the item template runs, because the template reads
            // SelectAddressCommand from it directly.
            BindingContext = ViewModel = new PointToPointLocationSearchViewModel(AnalyticsContext, selectedLocation, selectedAddressText, callBackAction);

            var caption = new Label();
            // FormattedText is bound instead of Text, so the caption can mix styled spans.
            caption.SetBinding(Label.FormattedTextProperty, nameof(PointToPointLocationSearchViewModel.SelectedLocationFormattedString));
            var search = new Entry { Placeholder = "Search for an address" };
            search.SetBinding(Entry.TextProperty, nameof(PointToPointLocationSearchViewModel.SearchedAddress));
            var busy = new ActivityIndicator();
            busy.SetBinding(ActivityIndicator.IsRunningProperty, nameof(PointToPointLocationSearchViewModel.IsBusy));
            var addresses = new StackLayout();
            // A bindable layout draws one child for each item, with no scrolling or recycling, so
            // every prediction becomes its own label.
            BindableLayout.SetItemTemplate(addresses, new DataTemplate(() =>
            {
                var address = new Label();
                address.SetBinding(Label.TextProperty, nameof(AddressPrediction.Address));
                // The command is taken from the page's view model, not bound, because each label's
                // binding context is its AddressPrediction item, which has no such command.
                var tap = new TapGestureRecognizer { Command = ViewModel.SelectAddressCommand };
                // The "." path binds the parameter to the item itself, so the command receives the
                // whole AddressPrediction.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                address.GestureRecognizers.Add(tap);
                return address;
            }));
            // A new Addresses value rebuilds the rows from the template set above.
            addresses.SetBinding(BindableLayout.ItemsSourceProperty, nameof(PointToPointLocationSearchViewModel.Addresses));

            // Controls appear in this order, top to bottom.
            Content = DeductionViews.FormContent(caption, search,
                DeductionViews.BoundLabel(nameof(PointToPointLocationSearchViewModel.ErrorMessageSearchedAddress)),
                busy, addresses,
                DeductionViews.CommandButton("Use current location", nameof(PointToPointLocationSearchViewModel.UseCurrentLocationCommand)));
        }
    }
}

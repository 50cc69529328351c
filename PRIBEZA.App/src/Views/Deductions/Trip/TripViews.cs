/*
 * Builds the trip-use section that the trip pages share as one vertical stack. Each control takes
 * its value and visibility from string binding paths on the page's binding context, so that
 * context must expose those property names. Each call creates new views, so no two pages share an
 * instance.
 */
using PRIBEZA.App.Converters;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// The parts the trip pages share.
    /// </summary>
    public static class TripViews
    {
        /// <summary>
        /// The trip's use: the use picker (or its name when it can't be chosen), the business trip
        /// switch, the travel claim switch and the non-deductible trip notice.
        /// </summary>
        public static View TripTypeFields()
        {
            var tripType = new Picker { Title = "Trip type" };
            tripType.SetBinding(Picker.ItemsSourceProperty, "TripTypes");
            tripType.SetBinding(Picker.SelectedItemProperty, "TripType");
            // The picker and the name label both read CanSelectTripType, the label through
            // NotConverter, so the two are shown in turn rather than together.
            tripType.SetBinding(VisualElement.IsVisibleProperty, "CanSelectTripType");
            var tripTypeName = DeductionViews.BoundLabel("TripTypeNameText");
            tripTypeName.SetBinding(VisualElement.IsVisibleProperty, "CanSelectTripType", converter: new NotConverter());
            var businessToggle = new Switch();
            businessToggle.SetBinding(Switch.IsToggledProperty, "IsBusinessTrip");
            // The toggle and its bound label sit in one horizontal row, so IsBusinessToggleVisible
            // hides or shows them together.
            var business = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { DeductionViews.BoundLabel("BusinessTripToggleText"), businessToggle } };
            business.SetBinding(VisualElement.IsVisibleProperty, "IsBusinessToggleVisible");
            var businessName = DeductionViews.BoundLabel("BusinessTripNameText");
            businessName.SetBinding(VisualElement.IsVisibleProperty, "IsBusinessTripTextVisible");
            var travelClaim = DeductionViews.SwitchRow("Claim this trip", "TravelClaim");
            travelClaim.SetBinding(VisualElement.IsVisibleProperty, "ShowTravelClaim");
            var nonDeductible = new Label { Text = "This trip is not deductible" };
            nonDeductible.SetBinding(VisualElement.IsVisibleProperty, "DisplayNonDeductibleTripMessage");
            // The order of the children is the order on screen: type, business trip, claim, then
            // the notice.
            return new StackLayout { Children = { tripType, tripTypeName, business, businessName, travelClaim, nonDeductible } };
        }
    }
}

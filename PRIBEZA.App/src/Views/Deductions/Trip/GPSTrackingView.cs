/*
 * Lays out the GPS tracking page over a GPSTrackingViewModel created in the constructor. Every
 * control takes its text, visibility or command from that view model by property name, so the view
 * itself holds no tracking state. Both constructors build the same layout. The Uri constructor
 * does not read its argument: it starts from a trip that carries only the vehicle id held in
 * settings. When the page goes away, the view model hears of it after the base page's own
 * handling.
 */
using System;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// Records a trip by GPS: start and stop tracking, with the time and distance so far. Stopping
    /// opens the trip's details.
    /// </summary>
    public class GPSTrackingView : BaseContentPage<GPSTrackingViewModel>
    {
        /// <summary>
        /// Screen and feature names this page reports for analytics, overriding members of the base
        /// page.
        /// </summary>
        public override string AnalyticsScreenName => "myDeductions GPS Tracking";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GPSTrackingView(TripModel trip)
        {
            Title = "GPS tracking";
            // BindingContext and ViewModel are set to the same instance before any binding is
            // made, so each path below resolves against this view model. The paths use nameof, so
            // a renamed property breaks the build instead of silently breaking the binding.
            BindingContext = ViewModel = new GPSTrackingViewModel(AnalyticsContext, trip);

            var busy = new ActivityIndicator();
            busy.SetBinding(ActivityIndicator.IsRunningProperty, nameof(GPSTrackingViewModel.DisplayActivityIndicator));
            var time = new Label();
            // The colons are escaped because TimeSpan custom formats need it. A value of 1 h 5 min
            // 9 s shows as Time 01:05:09, and any whole days in the span are not shown.
            time.SetBinding(Label.TextProperty, nameof(GPSTrackingViewModel.TrackingTime), stringFormat: "Time {0:hh\\:mm\\:ss}");
            var distance = new Label();
            distance.SetBinding(Label.TextProperty, nameof(GPSTrackingViewModel.CalculatedDistance), stringFormat: "Distance {0} km");
            var accuracy = new Label();
            accuracy.SetBinding(Label.TextProperty, nameof(GPSTrackingViewModel.Accuracy), stringFormat: "Accuracy {0}");
            // The accuracy line shows only while IsTracking is true; its text binding stays live
            // while it is hidden.
            accuracy.SetBinding(IsVisibleProperty, nameof(GPSTrackingViewModel.IsTracking));
            var track = new Button();
            track.SetBinding(Button.TextProperty, nameof(GPSTrackingViewModel.TrackingActionText));
            // Both the text and the command come from the view model, so this one button serves
            // for starting and for stopping.
            track.SetBinding(Button.CommandProperty, nameof(GPSTrackingViewModel.TrackingCommand));

            Content = DeductionViews.FormContent(busy, time, distance, accuracy, track,
                DeductionViews.CommandButton("Cancel", nameof(GPSTrackingViewModel.CancelCommand)));
        }

        /// <summary>
        /// Opened from the tracking notification: the trip goes on for the vehicle being tracked.
        /// </summary>
        public GPSTrackingView(Uri uri) : this(new TripModel { VehicleId = Configuration.Settings.GPSTrackingVehicle })
        {
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Called after base.OnDisappearing, so the base page's handling runs first.
            ViewModel.OnDisappearing();
        }
    }
}

/*
 * Shows a route from CustomRouteMapView.Locations on an Android Google map as a red geodesic
 * polyline, with a green start marker and a red end marker. Every change to the location
 * collection queues a full redraw on a task factory built over SequentialTaskScheduler. A one-slot
 * semaphore then lets only one DrawRoute run at a time, and each draw does its map work on the UI
 * thread and waits for it to finish. The first layout after the native map exists waits for a
 * camera change, then draws with a forced zoom. It also finds the enclosing NestedScrollView, so
 * touches on the map can stop that scroll view from taking the gesture. The camera either fits the
 * whole route or follows the last point.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using AndroidX.Core.Widget;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.CustomControl;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;

namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomRouteMapRenderer : MapRenderer
    {
        /// <summary>
        /// Stays null until the first full layout finds an ancestor NestedScrollView; while null,
        /// DispatchTouchEvent leaves the scroll view alone.
        /// </summary>
        private NestedScrollView _scrollView;

        private CustomRouteMapView _customRouteMapView;
        private Polyline _polyline;
        /// <summary>
        /// Both markers are created once and then moved on later draws; they are removed and nulled
        /// only when the location list is empty.
        /// </summary>
        private Marker _startLocationMarker;
        private Marker _endLocationMarker;
        private TaskFactory _taskFactory;
        private SequentialTaskScheduler _sequentialTaskScheduler;
        private SemaphoreSlim _semaphoreSlim;
        /// <summary>
        /// Set once the follow-mode zoom to level 15 has happened, so later draws only pan; it is
        /// reset when the route is cleared.
        /// </summary>
        private bool _mapZoomed;
        /// <summary>
        /// After the first layout with a native map, every later OnLayout call returns at once
        /// without calling base.
        /// </summary>
        private bool _mapLaidOut = false;
        private LatLng _lastCenterCoordinate;

        public CustomRouteMapRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            try
            {
                base.OnElementChanged(e);

                // Unhooking from the old view's collection stops a detached element from
                // triggering redraws.
                if (e.OldElement != null && _customRouteMapView != null)
                {
                    _customRouteMapView.Locations.CollectionChanged -= CustomRouteMapView_Locations_CollectionChanged;
                }

                if (e.NewElement != null)
                {
                    // A new scheduler, factory and semaphore are created for each new element, so
                    // draws queued for a previous element do not share its lock.
                    _sequentialTaskScheduler = new SequentialTaskScheduler();
                    _taskFactory = new TaskFactory(_sequentialTaskScheduler);
                    _semaphoreSlim = new SemaphoreSlim(1, 1);

                    _customRouteMapView = e.NewElement as CustomRouteMapView;

                    if (_customRouteMapView != null)
                    {
                        _customRouteMapView.Locations.CollectionChanged += CustomRouteMapView_Locations_CollectionChanged;
                    }

                    // The native map arrives asynchronously, and NativeMap stays null until then;
                    // OnLayout and DrawRoute both check for that.
                    Control.GetMapAsync(this);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex, false);
            }
        }

        public override bool DispatchTouchEvent(Android.Views.MotionEvent e)
        {
            try
            {
                if (_scrollView != null)
                {
                    // On Down, the scroll view is told not to intercept, so a pan on the map moves
                    // the map instead of scrolling the page; Up or Cancel gives interception back.
                    switch (e.ActionMasked)
                    {
                        case Android.Views.MotionEventActions.Down:
                            _scrollView.RequestDisallowInterceptTouchEvent(true);
                            break;
                        case Android.Views.MotionEventActions.Up:
                        case Android.Views.MotionEventActions.Cancel:
                            _scrollView.RequestDisallowInterceptTouchEvent(false);

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex, false);
            }

            return base.DispatchTouchEvent(e);
        }

        protected override async void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            try
            {
                if (_mapLaidOut)
                {
                    return;
                }

                // Without a native map, the layout runs normally and the one-time setup is retried
                // on a later layout.
                if (NativeMap == null)
                {
                    base.OnLayout(changed, left, top, right, bottom);

                    return;
                }

                _mapLaidOut = true;

                // The first camera change after the base layout completes this source, so the
                // initial draw waits until the map has done its own first camera positioning.
                var animateCameraTaskCompletionSource = new TaskCompletionSource<bool>();

                void NativeMap_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
                {
                    animateCameraTaskCompletionSource.TrySetResult(true);
                }

                NativeMap.CameraChange += NativeMap_CameraChange;

                base.OnLayout(changed, left, top, right, bottom);

                await animateCameraTaskCompletionSource.Task;

                // The initial draw passes forceZoom true, so it zooms in to the last point even if
                // an earlier draw already did.
                await _taskFactory.StartNew(() => DrawRoute(_customRouteMapView.Locations.ToList(), true));

                NativeMap.CameraChange -= NativeMap_CameraChange;

                // Walks up the parent chain and keeps the nearest NestedScrollView, if there is
                // one.
                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is NestedScrollView nestedScrollView && _scrollView == null)
                    {
                        _scrollView = nestedScrollView;

                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e, false);
            }
        }

        private void CustomRouteMapView_Locations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // ToList takes a snapshot, so a queued draw uses the list as it was at the time of
                // this change.
                _taskFactory.StartNew(() => DrawRoute(_customRouteMapView.Locations.ToList(), false));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex, false);
            }
        }

        private async Task DrawRoute(List<Location> locations, bool forceZoom)
        {
            // The body runs on the UI thread through the current activity, and the outer task
            // waits on this source, so the semaphore stays held until the UI work is done,
            // including any awaited camera animation.
            TaskCompletionSource<bool> drawRouteTaskCompletionSource = null;

            await _semaphoreSlim.WaitAsync();

            try
            {
                drawRouteTaskCompletionSource = new TaskCompletionSource<bool>();

                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.RunOnUiThread(async () =>
                {
                    try
                    {
                        if (NativeMap == null)
                        {
                            return;
                        }

                        if (locations.Any())
                        {
                            var polylineOptions = new PolylineOptions();

                            polylineOptions.Geodesic(true);
                            polylineOptions.InvokeColor((int)global::Android.Graphics.Color.Red);
                            polylineOptions.InvokeWidth(10);

                            locations.ForEach(x => { polylineOptions.Add(new LatLng(x.Latitude, x.Longitude)); });

                            // With one location, only the start marker is placed; the end marker
                            // and the polyline need at least two points.
                            if (_startLocationMarker == null)
                            {
                                var startLocationMarkerOptions = new MarkerOptions();
                                startLocationMarkerOptions.SetPosition(polylineOptions.Points.First());
                                startLocationMarkerOptions.SetIcon(BitmapDescriptorFactory.DefaultMarker(120f));

                                _startLocationMarker = NativeMap.AddMarker(startLocationMarkerOptions);
                            }
                            else
                            {
                                _startLocationMarker.Position = polylineOptions.Points.First();
                            }

                            if (polylineOptions.Points.Count > 1)
                            {
                                if (_endLocationMarker == null)
                                {
                                    var endLocationMarkerOptions = new MarkerOptions();
                                    endLocationMarkerOptions.SetPosition(polylineOptions.Points.Last());
                                    endLocationMarkerOptions.SetIcon(BitmapDescriptorFactory.DefaultMarker(0f));

                                    _endLocationMarker = NativeMap.AddMarker(endLocationMarkerOptions);
                                }
                                else
                                {
                                    _endLocationMarker.Position = polylineOptions.Points.Last();
                                }

                                // The new line is added before the previous one is removed, and
                                // only then replaces the stored reference.
                                var polyline = NativeMap.AddPolyline(polylineOptions);

                                _polyline?.Remove();

                                _polyline = polyline;
                            }

                            // ShowCompleteRoute fits every polyline point in view with 50
                            // density-independent units of padding. For example, at density 3 that
                            // is 150 pixels.
                            if (_customRouteMapView.ShowCompleteRoute)
                            {
                                if (_polyline != null)
                                {
                                    var boundsBuilder = new LatLngBounds.Builder();

                                    _polyline.Points.ToList().ForEach(x => { boundsBuilder.Include(x); });

                                    var screenDensity = DeviceDisplay.MainDisplayInfo.Density;
                                    var screenPadding = (int)(screenDensity * 50);

                                    NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(boundsBuilder.Build(), screenPadding));
                                }
                                else
                                {
                                    // Without a polyline, which happens when the first draw has a
                                    // single point, the camera zooms to level 15 on the start
                                    // marker.
                                    NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(_startLocationMarker.Position, 15));
                                }
                            }
                            else
                            {
                                var centerCoordinate = polylineOptions.Points.Last();

                                // After the first zoom, non-forced draws only recentre on the last
                                // point with NewLatLng, which keeps the current zoom level.
                                if (_mapZoomed && !forceZoom)
                                {
                                    if (_lastCenterCoordinate.Latitude != centerCoordinate.Latitude && _lastCenterCoordinate.Longitude != centerCoordinate.Longitude)
                                    {
                                        _lastCenterCoordinate = centerCoordinate;

                                        NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLng(centerCoordinate));
                                    }
                                }
                                else
                                {
                                    // On the first zoom or a forced one, the camera zooms to level
                                    // 15 on the last point. The draw then waits until the
                                    // animation finishes or is cancelled, or until a camera change
                                    // fires, whichever comes first.
                                    _mapZoomed = true;
                                    _lastCenterCoordinate = centerCoordinate;

                                    var animateCameraTaskCompletionSource = new TaskCompletionSource<bool>();

                                    void NativeMap_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
                                    {
                                        animateCameraTaskCompletionSource.TrySetResult(true);
                                    }

                                    NativeMap.CameraChange += NativeMap_CameraChange;

                                    NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(centerCoordinate, 15), new AnimateCameraCallback(animateCameraTaskCompletionSource));

                                    await animateCameraTaskCompletionSource.Task;

                                    NativeMap.CameraChange -= NativeMap_CameraChange;
                                }
                            }
                        }
                        else
                        {
                            // An empty list removes the line and both markers and resets the zoom
                            // flag, so the next route zooms in again. The view also moves back to
                            // DefaultMapSpan.
                            _polyline?.Remove();
                            _polyline = null;

                            _startLocationMarker?.Remove();
                            _startLocationMarker = null;

                            _endLocationMarker?.Remove();
                            _endLocationMarker = null;

                            _mapZoomed = false;

                            _customRouteMapView.MoveToRegion(_customRouteMapView.DefaultMapSpan);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogError(ex, false);
                    }
                    finally
                    {
                        // This runs on every path, including the early return when NativeMap is
                        // null, so the outer await in DrawRoute always resumes and the semaphore
                        // is released.
                        drawRouteTaskCompletionSource.TrySetResult(true);
                    }
                });

                await drawRouteTaskCompletionSource.Task;
            }
            catch (Exception e)
            {
                Logging.LogError(e, false);
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Completes the shared source whether the animation finishes or is cancelled. TrySetResult
        /// ignores a second completion, so the camera-change handler may also complete it first.
        /// </summary>
        private class AnimateCameraCallback : Java.Lang.Object, GoogleMap.ICancelableCallback
        {
            private readonly TaskCompletionSource<bool> _taskCompletionSource;

            public AnimateCameraCallback(TaskCompletionSource<bool> taskCompletionSource)
            {
                _taskCompletionSource = taskCompletionSource;
            }

            public void OnCancel()
            {
                _taskCompletionSource.TrySetResult(true);
            }

            public void OnFinish()
            {
                _taskCompletionSource.TrySetResult(true);
            }
        }
    }
}

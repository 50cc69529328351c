using System;
using System.Reflection;
using System.Timers;
using Android.Content;
using Android.Graphics;
using Android.Views;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using HorizontalScrollView = Android.Widget.HorizontalScrollView;
using Math = Java.Lang.Math;

namespace PRIBEZA.App.Droid.Renderers
{
    /// <summary>
    /// Horizontal scroll view that snaps to whole pages, one page per item the width of the view.
    /// </summary>
    public class CustomCarouselViewRenderer : ScrollViewRenderer
    {
        //A renderer of the view rendered by the base class
        private HorizontalScrollView _nativeView;

        //If needed, a strongly typed reference to our CarouselView to get the SelectedIndex
        private CustomCarouselView _customView;

        //Timers to distinguish between scrolling and snap to scroll
        private Timer _deltaXResetTimer;   //The Motion event Action Move DeltaX to distinguish between movement and scroll stop only register an update of SelectedIndex on stop
        /// <summary>
        /// After 200 ms from release, the selected index is recomputed once the smooth scroll has
        /// settled.
        /// </summary>
        private Timer _scrollStopTimer;    //The time it takes from releasing the finger off the scroll before it snaps to single item

        //To set the initial SelectedIndex in the Draw method
        private bool _initialized;

        //To capture DeltaX comparing the last known scroll position with the new position after movement
        private int _prevScrollX;
        private int _deltaX;
        private bool _motionDown;

        public CustomCarouselViewRenderer(Context context) : base(context) {}

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.OldElement != null)
                {
                    if (_customView != null)
                        _customView.PropertyChanged -= ElementPropertyChanged;
                    if (_nativeView != null)
                        _nativeView.Touch -= ScrollView_Touched;
                    if (_scrollStopTimer != null)
                        _scrollStopTimer.Elapsed -= ScrollStopTime_Elapsed;
                }
                if (e.NewElement != null)
                {
                    _deltaXResetTimer = new Timer(100) { AutoReset = false };
                    _deltaXResetTimer.Elapsed += (sender, args) => { _deltaX = 0;};

                    _scrollStopTimer = new Timer(200) { AutoReset = false };
                    _scrollStopTimer.Elapsed += ScrollStopTime_Elapsed;

                    _customView = e.NewElement as CustomCarouselView;
                    if (_customView != null) 
                        _customView.PropertyChanged += ElementPropertyChanged;
                }
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private void ElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // The inner horizontal scroll view exists only once the renderer is attached, and
                // it is read by reflection from the private base field.
                if(e.PropertyName == ("Renderer"))
                {
                    //Retrieve a reference to the HorizontalScrollView and events on it
                    var property = typeof(ScrollViewRenderer).GetField("_hScrollView", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (property != null)
                    {
                        _nativeView = (HorizontalScrollView)property.GetValue(this);
                        _nativeView.HorizontalScrollBarEnabled = false;
                        _nativeView.OverScrollMode = OverScrollMode.Never;
                        _nativeView.Touch += ScrollView_Touched;
                    }
                }

                //Update the smooth scrolling when SelectedIndex is changed externally
                if (e.PropertyName == (CustomCarouselView.SelectedIndexProperty.PropertyName) && _motionDown == false)
                {
                    if (Element != null)
                        ScrollToIndex(_customView.SelectedIndex);
                }
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        /// <summary>
        /// Runs on a timer thread and catches only Java exceptions.
        /// </summary>
        private void ScrollStopTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                //Update the SelectedIndex
                Device.BeginInvokeOnMainThread(UpdateSelectedIndex);
            }
            catch (Java.Lang.Exception jle)
            {
                ServiceUtilities.Logging.LogError(jle);
            }
        }
        private void ScrollView_Touched(object sender, AView.TouchEventArgs e)
        {
            try
            {
                // Left unhandled so the scroll view still scrolls normally.
                e.Handled = false;

                switch (e.Event.Action)
                {
                    case MotionEventActions.Move:
                        if (_motionDown)
                        {
                            _customView.LastTouched = DateUtilities.DateTime.Now;
                        }

                        //Stop timer to see if SelectedIndex has changed
                        _deltaXResetTimer.Stop();

                        //Capture change of the X axis to distinguish between movement and scroll stop if smooth scrolling
                        _deltaX = _nativeView.ScrollX - _prevScrollX;
                        _prevScrollX = _nativeView.ScrollX;

                        //Update the viewmodel SelectedIndex
                        UpdateSelectedIndex();

                        _deltaXResetTimer.Start();
                        break;
                    case MotionEventActions.Down:
                        _motionDown = true;

                        //Stop timer incase down action was committed during a smooth scrolling
                        _customView.LastTouched = DateUtilities.DateTime.Now;
                        _scrollStopTimer.Stop();
                        break;
                    case MotionEventActions.Cancel:
                    case MotionEventActions.Up:
                        _motionDown = false;

                        _customView.LastTouched = DateUtilities.DateTime.Now;

                        //Disable Scroll, snap it back smoothly to an element
                        SnapScroll();

                        //If for some reason the SelectedIndex has been changed by programmatic changes to the layout, DeltaX will be zero.
                        //Smooth scrolling will not be undertaken, and so to distinguish between smooth scroll and programmatic changes this is checked.
                        _scrollStopTimer.Start();
                        break;
                }
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private void UpdateSelectedIndex()
        {
            try
            {
                if (_nativeView.Width != 0)
                {
                    // Nearest page by midpoint, e.g. a scroll of 550 in a 400-wide view gives
                    // (550+200)/400 = 1.
                    _customView.SelectedIndex = (_nativeView.ScrollX + _nativeView.Width / 2) / _nativeView.Width;
                }
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private void SnapScroll()
        {
            try
            {
                float offsetFloat = (float)_nativeView.ScrollX / _nativeView.Width;

                // Snaps in the direction of the last drag; with no recent movement it goes to the
                // nearest page, e.g. 1.3 becomes 2 moving right, 1 moving left, 1 when still.
                double closestTile = _deltaX < 0 ? Java.Lang.Math.Floor(offsetFloat) : _deltaX > 0 ? Java.Lang.Math.Ceil(offsetFloat) : Java.Lang.Math.Round(offsetFloat);

                ScrollToIndex((int)closestTile);
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        private void ScrollToIndex(int targetIndex)
        {
            try
            {
                // Posted so the scroll runs on the view's thread after pending layout.
                _nativeView.Post(new Java.Lang.Runnable(()=>{ _nativeView.SmoothScrollTo(targetIndex * _nativeView.Width, 0); }));
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        public override void Draw(Canvas canvas)
        {
            try
            {
                base.Draw(canvas);

                //Set initial position of SelectedIndex
                if (_initialized == false)
                {
                    _initialized = true;
                    // First draw jumps without animation to the selected page.
                    _nativeView.ScrollTo(_customView.SelectedIndex * Width, 0);
                }
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            try
            {
                //If width of parent changes, recalculate the Draw method so it gets the current SelectedIndex of the control
                if (_initialized && w != oldw)
                {
                    _initialized = false;
                }

                base.OnSizeChanged(w, h, oldw, oldh);
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }
    }
}

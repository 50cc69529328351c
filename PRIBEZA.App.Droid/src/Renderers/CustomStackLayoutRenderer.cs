/*
 * Turns horizontal drags over a CustomStackLayout into its swipe callbacks. The element saved in
 * OnElementChanged is checked when the finger lifts, comparing the screen X at touch-down with the
 * X at lift against a fixed threshold. Every touch is still passed to the base dispatch, so
 * children keep receiving it.
 */
using Android.Content;
using Android.Views;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomStackLayoutRenderer : VisualElementRenderer<CustomStackLayout>
    {
        /// <summary>
        /// Minimum horizontal travel, in raw screen pixels, between down and up for a swipe to
        /// count; a move of exactly 250 fires nothing.
        /// </summary>
        private const float SWIPE_DISTANCE = 250;
        private float _distanceX;
        private float _endX;
        private float _startX;
        private CustomStackLayout _view;

        public CustomStackLayoutRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomStackLayout> e)
        {
            try
            {
                base.OnElementChanged(e);
                if (e.NewElement != null)
                {
                    _view = e.NewElement;
                }
            }
            catch (Exception exception)
            {
                Logging.LogError(exception);
            }
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            try
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        _startX = e.RawX;
                        // Keeps ancestors from intercepting the rest of this gesture, so a
                        // scrolling parent cannot take the Up event the swipe is measured from.
                        Parent.RequestDisallowInterceptTouchEvent(true);
                        break;
                    case MotionEventActions.Move:
                        break;
                    case MotionEventActions.Up:
                        _endX = e.RawX;
                        // Starting at 100 and lifting at 400 gives 300, which is above 250, so the
                        // right-swipe action runs; going from 400 to 100 gives -300 and runs the
                        // left one.
                        _distanceX = _endX - _startX;
                        if (_view != null)
                        {
                            if (_distanceX > SWIPE_DISTANCE)
                            {
                                _view.RightSwipeGesture?.Invoke();
                            }
                            else if (_distanceX < -SWIPE_DISTANCE)
                            {
                                _view.LeftSwipeGesture?.Invoke();
                            }
                        }
                        break;
                }

                return base.DispatchTouchEvent(e);
            }
            catch (Exception exception)
            {
                Logging.LogError(exception);
                return false;
            }
        }

    }

}

/*
 * Routes taps on a Xamarin.Forms view through native Android click handling. On attach, the
 * handler, command and parameter are copied from the view's first TapGestureRecognizer, and Touch
 * and Click are hooked on the native control, or its container when there is no control. Touch
 * records whether a press left the view's on-screen bounds and, if it did not, turns the release
 * into PerformClick. Click then runs the copied handler and command, so a native click from any
 * source behaves like the Forms tap.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using PRIBEZA.App.Auth.Utilities.ServiceUtilities;
using Android.Graphics;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PRIBEZA.App.Auth.Droid.Effects
{
   internal class AccessibilityTappableEffectDroid : PlatformEffect
   {
      Android.Views.View _nativeView;
      /// <summary>
      /// Screen-space bounds captured on each Down; _moveOutOfBound latches true once a Move leaves
      /// them.
      /// </summary>
      Rect _rect;
      bool _moveOutOfBound;

      EventHandler _tappedEvent;
      ICommand _command;
      object _commandParameter;

      protected override void OnAttached()
      {
         try
         {
            var xfView = Element as Xamarin.Forms.View;

            _nativeView = Control ?? Container;

            // This picks up the events that the container assigned
            if (xfView?.GestureRecognizers != null && xfView.GestureRecognizers.Any())
            {
               // Only the first recognizer is considered; any later ones are ignored.
               if (xfView.GestureRecognizers[0] is TapGestureRecognizer tapGestureRecognizer)
               {
                  // Reads the backing delegate of the Tapped event through a non-public instance
                  // field. If that field is absent, GetValue throws and the touch and click hooks
                  // below are never attached.
                  var eventInfo = tapGestureRecognizer.GetType().GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);
                  // The delegate is captured once at attach time, so handlers added to Tapped
                  // later are not invoked.
                  _tappedEvent = eventInfo.GetValue(tapGestureRecognizer) as EventHandler;
                  _command = tapGestureRecognizer.Command;
                  _commandParameter = tapGestureRecognizer.CommandParameter;
               }
            }

            _nativeView.Touch += View_Touch;
            _nativeView.Click += View_Click;
         }
         catch (Exception e)
         {
            Logging.LogError(e);
         }
      }

      protected override void OnDetached()
      {
         try
         {
            _nativeView.Touch -= View_Touch;
            _nativeView.Click -= View_Click;
         }
         catch (Exception e)
         {
            Logging.LogError(e);
         }
      }

      protected void View_Click(object sender, EventArgs e)
      {
         try
         {
            // The Forms element is passed as sender rather than the native view.
            _tappedEvent?.Invoke(Element, e);
            _command?.Execute(_commandParameter);
         }
         catch (Exception ex)
         {
            Logging.LogError(ex);
         }
      }

      protected void View_Touch(object sender, Android.Views.View.TouchEventArgs e)
      {
         try
         {
            switch (e.Event.ActionMasked)
            {
               case MotionEventActions.Down:
                  _moveOutOfBound = false;
                  var xy = new int[2];
                  _nativeView.GetLocationOnScreen(xy);

                  var x = xy[0];
                  var y = xy[1];
                  // Example: a view at screen (100, 200), 50 wide and 30 high, gives Rect(100,
                  // 200, 150, 230). This matches RawX/RawY, which are also screen coordinates.
                  _rect = new Rect(x, y, x + _nativeView.Width, _nativeView.Height + y);
                  break;
               case MotionEventActions.Move:
                  // Once the pointer has left, moving back inside does not clear the flag, so that
                  // press will not click.
                  if (!_moveOutOfBound && _rect != null)
                     _moveOutOfBound = !_rect.Contains((int)e.Event.RawX, (int)e.Event.RawY);
                  break;
               case MotionEventActions.Up:
                  // A release that never left the bounds clicks, which reaches View_Click;
                  // otherwise the flag is reset for the next press.
                  if (!_moveOutOfBound)
                     _nativeView.PerformClick();
                  else
                     _moveOutOfBound = false;
                  break;
               case MotionEventActions.Cancel:
                  _moveOutOfBound = false;
                  break;
            }
         }
         catch (ObjectDisposedException) { }
         catch (Exception ex)
         {
            Logging.LogError(ex);
         }
      }
   }
}

using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using Color = Android.Graphics.Color;

namespace PRIBEZA.App.Droid.Renderers
{
    /// <summary>
    /// Renders a grid whose accessibility name is re-announced after it changes while the grid
    /// holds accessibility focus.
    /// </summary>
    public class CustomAnnouncingGridRenderer : ViewRenderer<CustomAnnouncingGrid, AView>
    {
        private CustomAnnouncingGrid _customGrid;
        /// <summary>
        /// Set to cut short a pending 10-second wait; reset before a new wait begins.
        /// </summary>
        private readonly System.Threading.ManualResetEvent _delayResetEvent = new System.Threading.ManualResetEvent(false);
        private Func<bool> _delayFunc;
        /// <summary>
        /// Guards against queueing more than one delayed readout at a time.
        /// </summary>
        private bool _hasQueuedReadout;
        private EventHandler _onAccessibilityFocus;

        public CustomAnnouncingGridRenderer(Context context) : base(context) {}

        protected override void OnElementChanged(ElementChangedEventArgs<CustomAnnouncingGrid> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.NewElement != null)
                {
                    _customGrid = Element;

                    if (ViewGroup != null)
                    {
                        //When the AutomationProperties.Name is changed, the Android accessibility system will announce two readouts
                        //of the new value. This is because the accessibility system actually has entire control over that particular value
                        //since it is a rendered value. Therefore trying to make a simple string value dynamic is not as straightforward
                        //as first thought. You can screen you mind reading readouts from other frameworks to see what value is correct,
                        //but in the end we were not able to get any one framework to read out only once the correct dynamic value.

                        //The solution is to manually force the readout if focus is currently set on this element. This method will check for
                        //the updated value once every 10 seconds (10,000 milliseconds). The delay is used to give the user time to read the current value.
                        //Since screen readers can be quite slow to read through content, the field may need some more time to finish reading what it is currently on.

                        //Another option would be to completely recreate the layout. This is less than ideal as the values are stored in this class
                        //for constant access. However the solution implemented works, as far as visible accessibility readouts, as the other solution.

                        _delayFunc = () => _delayResetEvent.WaitOne(10000) == false;
                        // The handler is wired through the delegate, which calls it with the event
                        // type as the sender.
                        _onAccessibilityFocus += OnAccessibilityFocused;
                        AndroidX.Core.View.ViewCompat.SetAccessibilityDelegate(ViewGroup, new AnnouncingGridAccessibilityDelegate(_onAccessibilityFocus));
                    }
                }

                // Unhooked when the old element is replaced so a replaced grid stops announcing.
                if (e.OldElement != null)
                    _onAccessibilityFocus -= OnAccessibilityFocused;
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        /// <summary>
        /// On Android above major version 8 the base behaviour is kept unchanged.
        /// </summary>
        protected override void SetContentDescription()
        {
            //On higher versions the device changes the content description on its own, so dont mess with it.
            if (ServiceUtilities.DeviceInfo.Version.Major > 8)
            {
                base.SetContentDescription();
                return;
            }

            //For lower versions of Android, escape when element is in focus. Changing the text of the element will force a readout which scrolls the content,
            //so this is the mitigation to prevent scroll position from changing when in focus.
            if (ViewGroup == null || ViewGroup.IsAccessibilityFocused)
                return;

            base.SetContentDescription();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                // Only name changes trigger a readout, and only while none is already queued.
                if (e.PropertyName == Xamarin.Forms.AutomationProperties.NameProperty.PropertyName && sender is CustomAnnouncingGrid && _hasQueuedReadout == false)
                {
                    //First reset the token, then wait an aritirary amount of time for the readout to settle
                    _delayResetEvent.Set();
                    System.Threading.Tasks.Task.Delay(20);
                    _delayResetEvent.Reset();

                    //let the class know we are now queued up to read new value
                    _hasQueuedReadout = true;

                    // The wait runs off the UI thread; it is true only when the full 10 seconds
                    // pass without the event being set.
                    _delayFunc.BeginInvoke(res =>{
                        bool isTimeUp = _delayFunc.EndInvoke(res);

                        if (isTimeUp)
                        {
                            // The announcement runs on the main thread and only if the grid still
                            // has accessibility focus at that moment.
                            ServiceUtilities.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    if (ViewGroup != null && ViewGroup.IsAccessibilityFocused)
                                        ViewGroup.AnnounceForAccessibility($"{Xamarin.Forms.AutomationProperties.GetName(_customGrid) ?? ""}");
                                }
                                catch (System.ObjectDisposedException) { } //Pass
                            });

                            // Cleared only after a full wait, so a cut-short wait keeps later name
                            // changes from queueing another readout.
                            _hasQueuedReadout = false;
                        }
                    }, null); 
                } 
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }

        /// <summary>
        /// The sender carries the accessibility event type, boxed as an int by the delegate.
        /// </summary>
        private void OnAccessibilityFocused(object sender, EventArgs e)
        {
            try
            {
                //Send a readout announcement when the client holds focus
                if ((int)sender == 32768)
                {
                    // Reads name then help text, e.g. "Total. Tap for details".
                    ViewGroup?.AnnounceForAccessibility($"{Xamarin.Forms.AutomationProperties.GetName(_customGrid)}. {Xamarin.Forms.AutomationProperties.GetHelpText(_customGrid)}");
                }
            }
            catch (Exception exc)
            {
                ServiceUtilities.Logging.LogError(exc);
            }
        }
    }

    /// <summary>
    /// Intercepts selected and focused events so the platform does not send its own readout for
    /// them.
    /// </summary>
    public class AnnouncingGridAccessibilityDelegate : AndroidX.Core.View.AccessibilityDelegateCompat
    {
        private readonly EventHandler _onFocusChange;

        public AnnouncingGridAccessibilityDelegate(EventHandler onFocusChange)
        {
            _onFocusChange = onFocusChange;
        }

        public override void SendAccessibilityEvent(AView host, int eventType)
        {
            //See: https://developer.android.com/reference/android/view/accessibility/AccessibilityEvent
            switch (eventType)
            {
                // Selected events are swallowed; only focused events reach the handler, and
                // neither is passed to the base.
                case 4: //selected
                case 32768: //focused
                    if (eventType == 32768) //focused
                        _onFocusChange.Invoke(eventType, null);
                    break;
                default:
                    base.SendAccessibilityEvent(host, eventType);
                    break;
            }
        }
    }
}

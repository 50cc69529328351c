/*
 * Hands accessibility focus on a slider to a supplied handler instead of sending the event on,
 * while every other event type goes through the default path.
 */
using AndroidX.Core.View;
using Android.Views;
using System;

namespace PRIBEZA.App.Droid.Renderers
{

    public class SliderAccessibilityDelegate : AccessibilityDelegateCompat
    {
        readonly EventHandler _onFocusChange;

        public SliderAccessibilityDelegate(EventHandler onFocusChange)
        {
            _onFocusChange = onFocusChange;
        }

        public override void SendAccessibilityEvent(View host, int eventType)
        {
            switch (eventType)
            {
                //Sent when an accessibility focus event happens 
                case (int)Android.Views.EventTypes.ViewSelected:
                case (int)Android.Views.EventTypes.ViewAccessibilityFocused:
                    // ViewSelected shares this branch only so it is kept from the base send; just
                    // a focus event calls the handler, with the event type as sender and null
                    // arguments.
                    if(eventType == (int)Android.Views.EventTypes.ViewAccessibilityFocused)
                    {
                        _onFocusChange(eventType, null);
                    }
                    break;
                default:
                    base.SendAccessibilityEvent(host, eventType);
                    break;
            }
        }
    }
}

using System.ComponentModel;
using Android.Content;
using Android.OS;
using Android.Views;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Droid.Renderers;
using PRIBEZA.App.Utilities.ServiceUtilities;
using AndroidX.Core.View;
using AndroidX.Core.View.Accessibility;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.FastRenderers;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(CustomLabel), typeof(CustomLabelRenderer))]
namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomLabelRenderer : Xamarin.Forms.Platform.Android.FastRenderers.LabelRenderer
    {
        private CustomLabel _customLabel;
        private LabelAccessibilityDelegate _announcingAccessibilityDelegate;

        public CustomLabelRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Each new element gets its own accessibility delegate, so the heading state follows the
        /// label now shown.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                _customLabel = e.NewElement as CustomLabel;

                _announcingAccessibilityDelegate = new LabelAccessibilityDelegate(_customLabel);

                ViewCompat.SetAccessibilityDelegate(Control, _announcingAccessibilityDelegate);

                UpdateContentDescription();
                UpdateFontPadding();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "AccessibilitySettings")
            {
                UpdateContentDescription();
            }

            if (e.PropertyName == "IncludeFontPadding")
            {
                UpdateFontPadding();
            }
        }

        private void UpdateContentDescription()
        {
            // setting the content description to a zero-width space prevents it from being read out initially
            // this content description is overridden later to read a preferenced alternative text
            if (Control != null)
            {
                // A zero-width space is not empty, so the platform uses it in place of the label
                // text and reads out nothing.
                this.Control.ContentDescription = "\u200B"; // Zero-width space
            }
        }

        private void UpdateFontPadding()
        {
            if (Control != null)
            {
                if (Element is CustomLabel customLabel)
                {
                    Control.SetIncludeFontPadding(customLabel.IncludeFontPadding);
                }
            }
        }

        /// <summary>
        /// Blanks what the screen reader would speak and keeps the heading flag in step with the
        /// label each time an accessibility event is sent.
        /// </summary>
        public class LabelAccessibilityDelegate : AccessibilityDelegateCompat
        {
            private readonly CustomLabel _control;
            /// <summary>
            /// Holds the last node info given by the platform, so SendAccessibilityEvent can change
            /// it later; it stays null until the node is first initialised.
            /// </summary>
            private AccessibilityNodeInfoCompat _info;

            public LabelAccessibilityDelegate(CustomLabel control)
            {
                _control = control;
            }

            public override void OnInitializeAccessibilityNodeInfo(View host, AccessibilityNodeInfoCompat info)
            {
                // this is off the back of the solutions give for the following issue:
                // https://bugzilla.xamarin.com/show_bug.cgi?id=55729
                // https://stackoverflow.com/questions/39408060/remove-spoken-content-from-touchtalk-back-in-api-24
                base.OnInitializeAccessibilityNodeInfo(host, info);

                // store the info so we can use it in SendAccessibilityEvent
                _info = info;

                // set heading state
                if (_info != null && _control != null)
                {
                    _info.Heading = _control.IsAccessibilityHeader;
                }
            }

            /// <summary>
            /// The description is blanked again before every event, so any value set since then
            /// does not get read out.
            /// </summary>
            public override void SendAccessibilityEvent(View host, int eventType)
            {
                // setting the content description to a zero-width space prevents it from being read out initially
                // this content description is overridden later to read a preferenced alternative text

                host.ContentDescription = "\u200B"; // Zero-width space

                if (_info != null)
                {
                    _info.Text = "\u200B"; // Zero-width space
                }


                if (_control != null)
                {
                    // AccessibilityHeading on the view exists from API 28; older levels can only
                    // set the flag on the stored node info.
                    if ((int) Build.VERSION.SdkInt >= 28)
                    {
                        // set the heading state (required when using in combination with labels that have headings
                        // and lables that don't... appears to keep a record)
                        host.AccessibilityHeading = _control.IsAccessibilityHeader;
                    }
                    else
                    {
                        // for < API level 28, we required a different approach
                        if (_info != null)
                        {
                            _info.Heading = _control.IsAccessibilityHeader;
                        }
                    }
                }
               
                base.SendAccessibilityEvent(host, eventType);
            }
        }
    }
}

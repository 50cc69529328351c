/*
 * Makes a CustomLabel on Android report itself as an accessibility heading. The label's content
 * description is kept as a zero-width space. OnElementChanged attaches a
 * LabelAccessibilityDelegate built from the element, and sets that description. It is set again
 * whenever "AccessibilitySettings" changes. The delegate stores the node info that the platform
 * passes in. It then sets the heading flag either on that node info or, from API 28, directly on
 * the view before each accessibility event is sent.
 */
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.Accessibility;
using AndroidX.Core.View;
using AndroidX.Core.View.Accessibility;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms.Platform.Android.FastRenderers;
using View = Android.Views.View;

namespace PRIBEZA.App.Auth.Droid.Renderers
{
	internal class CustomLabelRenderer : LabelRenderer
	{
		#region Fields

		private CustomLabel _customLabel;
		private LabelAccessibilityDelegate _announcingAccessibilityDelegate;
		#endregion

		#region Constructors

		public CustomLabelRenderer(Context context) : base(context)
		{
		}
		#endregion

		#region Methods

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				// Null when the element is not a CustomLabel; the delegate then skips every
				// heading step.
				_customLabel = e.NewElement as CustomLabel;

				_announcingAccessibilityDelegate = new LabelAccessibilityDelegate(_customLabel);

				ViewCompat.SetAccessibilityDelegate(Control, _announcingAccessibilityDelegate);

				// Required countermeasure to support heading.
				Control.ContentDescription = "\u200B";
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			// Reapplied here, probably because accessibility changes can reset the description.
			if (e.PropertyName == "AccessibilitySettings")
			{
				if (Control != null)
				{
					// Required countermeasure to support heading.
					Control.ContentDescription = "\u200B";
				}
			}
		}

		#region Implementations

		/// <summary>
		/// Receives both node-info setup and outgoing events for the label, so the heading flag is
		/// set on both paths.
		/// </summary>
		internal sealed class LabelAccessibilityDelegate : AccessibilityDelegateCompat
		{
			private readonly CustomLabel _control;
			/// <summary>
			/// The last node info passed to OnInitializeAccessibilityNodeInfo; it stays null until
			/// the first call, so SendAccessibilityEvent checks for null.
			/// </summary>
			private AccessibilityNodeInfoCompat _info;
			internal LabelAccessibilityDelegate(CustomLabel control)
			{
				_control = control;
			}

			public override void OnInitializeAccessibilityNodeInfo(View host, AccessibilityNodeInfoCompat info)
			{
				base.OnInitializeAccessibilityNodeInfo(host, info);
				_info = info;
				if (_info != null && _control != null)
				{
					_info.Heading = _control.IsAccessibilityHeader;
				}
			}

			public override void SendAccessibilityEvent(View host, int eventType)
			{
				// Resets the description and cached node text before every event, so anything
				// changed after setup is overwritten again.
				host.ContentDescription = "\u200B";

				if (_info != null)
				{
					_info.Text = "\u200B";
				}

				if (_control != null)
				{
					// API 28 and later have a heading property on the view itself; older versions
					// fall back to the cached node info.
					if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
						host.AccessibilityHeading = _control.IsAccessibilityHeader;
					else
					{
						if (_info != null)
						{
							_info.Heading = _control.IsAccessibilityHeader;
						}
					}
				}

				// Runs last so the event carries the values set above.
				base.SendAccessibilityEvent(host, eventType);
			}
		}
		#endregion

		#endregion
	}
}

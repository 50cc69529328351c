/*
 * Supplies the rows of a custom alert dialog's list: an optional content row holding a title and
 * message, then up to two button rows. The constructor decides which rows exist and numbers them
 * in order, and GetView builds a fresh view for each row from its type. GetButtonText lets a
 * caller map a tapped position back to its button label.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.Core.View.Accessibility;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Font = Xamarin.Forms.Font;
using Color = Xamarin.Forms.Color;
using ICharSequence = Java.Lang.ICharSequence;
using Object = Java.Lang.Object;
using SpannableString = Android.Text.SpannableString;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

namespace PRIBEZA.App.Droid.Adapters
{
	public class AlertDialogAdapter : BaseAdapter
	{
		private readonly List<BaseItem> _items;
		private readonly Activity _activity;

		public AlertDialogAdapter(Activity activity, string titleText, string messageText, string positiveButtonText, string negativeButtonText)
		{
			_items = new List<BaseItem>();
			_activity = activity;

			// Ids count only the rows actually added, so with no title or message and both buttons
			// present, the positive button gets id 0 and the negative gets id 1.
			var index = 0;
			// One content row covers both texts, and it is added when either one is not blank.
			if (!string.IsNullOrWhiteSpace(titleText) || !string.IsNullOrWhiteSpace(messageText))
				_items.Add(new ContentItem { Id = index++, Title = titleText, Message = messageText });

			if (!string.IsNullOrWhiteSpace(positiveButtonText))
				_items.Add(new ButtonItem { Id = index++, Text = positiveButtonText, IsPrimaryButton = true });

			if (!string.IsNullOrWhiteSpace(negativeButtonText))
				_items.Add(new ButtonItem { Id = index++, Text = negativeButtonText, IsPrimaryButton = false });

		}

		public override int Count => _items.Count;

		public override Object GetItem(int position)
		{
			return _items.ElementAt(position);
		}

		public string GetButtonText(int position)
		{
			// Returns null for the content row, which lets a caller tell a button tap from a tap
			// on the text.
			return _items.ElementAt(position) is ButtonItem button ? button.Text : null;
		}

		public override long GetItemId(int position)
		{
			return _items.ElementAt(position).Id;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
            // The convertView argument is never reused, so each call inflates a new layout.
            if (_items[position] is ButtonItem button)
			{
				// Both button kinds share one layout, and only the TextView that matches the
				// button's role is made visible.
				var buttonRow = _activity.LayoutInflater.Inflate(Resource.Layout.analysis_high_risk_confirm_adapter_div, parent, false);
				if (button.IsPrimaryButton)
				{
					var buttonText = buttonRow.FindViewById<TextView>(Resource.Id.PrimaryButtonText);
					buttonText.Visibility = ViewStates.Visible;
					buttonText.Text = button.Text;
				}
				else
				{
					var buttonText = buttonRow.FindViewById<TextView>(Resource.Id.SecondaryButtonText);
					buttonText.Visibility = ViewStates.Visible;
					buttonText.Text = button.Text;
				}

				return buttonRow;
			}

			if (_items[position] is ContentItem content)
			{
				var contentRow = _activity.LayoutInflater.Inflate(Resource.Layout.analysis_high_risk_confirm_adapter_content, parent, false);
				if (!string.IsNullOrEmpty(content.Title))
				{
					var textView = contentRow.FindViewById<TextView>(Resource.Id.textViewTitle);
					textView.Text = content.Title;
					textView.Visibility = ViewStates.Visible;

				}

				if (!string.IsNullOrEmpty(content.Message))
				{
					// The message is treated as HTML-formatted text and turned into a native
					// spannable string with a size-16 font and a fixed dark grey color.
					var messageTextSize = 16;
					var textType = Font.OfSize(FontService.DefaultSystemFontRegularName, messageTextSize);
					var textColor = Color.FromHex("#333333");
					var textView = contentRow.FindViewById<TextView>(Resource.Id.textViewMessage);
					var htmlFormattedString = content.Message.ToFormattedString(messageTextSize, textColor);
					var nativeText = (SpannableString)htmlFormattedString.ToAttributed(textType, textColor, textView);
					textView.TextFormatted = nativeText;

					textView.Visibility = ViewStates.Visible;
				}

				// The click handler is cleared and the accessibility delegate is attached so that
				// screen readers do not announce the text row as clickable.
				contentRow.SetOnClickListener(null);
				ViewCompat.SetAccessibilityDelegate(contentRow, new CustomAdapterAccessibilityDelegate());

				return contentRow;
			}

			// Only reached for an item that is neither a button row nor a content row.
			return new View(_activity);
		}


		/// <summary>
		/// Derives from the Java object type so that GetItem can return rows directly.
		/// </summary>
		private class BaseItem : Object
		{
			public long Id { get; set; }
		}

		private class ButtonItem : BaseItem
		{
			public string Text { get; set; }
			public bool IsPrimaryButton { get; set; }
		}

		private class ContentItem : BaseItem
		{
			public string Title { get; set; }
			public string Message { get; set; }
		}

		private class CustomAdapterAccessibilityDelegate : AccessibilityDelegateCompat
		{
			public override void OnInitializeAccessibilityNodeInfo(View host, AccessibilityNodeInfoCompat info)
			{
				base.OnInitializeAccessibilityNodeInfo(host, info);
				info.RemoveAction(AccessibilityNodeInfoCompat.AccessibilityActionCompat.ActionClick);
				info.Clickable = false;
			}
		}
	}
}

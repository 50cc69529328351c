/*
 * Makes an FFImageLoading cached image on Android respond to taps and show touch feedback. On a
 * new element it takes the first gesture recognizer, if it is a TapGestureRecognizer. It reads
 * that recognizer's Tapped handlers by reflection, plus its Command and CommandParameter, into
 * fields. It then hooks native Touch and Click. Touch goes to ViewUtilities, which dims the view.
 * A release inside the view's bounds calls PerformClick, and View_Click replays the stored
 * handlers and command.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Views;
using PRIBEZA.App.Auth.Droid.Utilities;
using FFImageLoading.Forms;
using FFImageLoading.Forms.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Views.View;
using TouchEventArgs = Android.Views.View.TouchEventArgs;

namespace PRIBEZA.App.Auth.Droid.Renderers
{
	// ffimageloading lacks click function for svg.
	internal class CustomSvgCachedImageRenderer : CachedImageRenderer
	{
		#region Fields

		/// <summary>
		/// Kept so the handlers can be removed from the same view when the element changes.
		/// </summary>
		private Android.Views.View _nativeView;
		private Rect _rect;
		private bool _moveOutOfBound;
		/// <summary>
		/// Handlers are captured once, at element change; later changes to the recognizer are not
		/// seen.
		/// </summary>
		private EventHandler _tappedEvent;
		private ICommand _command;
		private object _commandParameter;
		#endregion

		#region Constructors

		public CustomSvgCachedImageRenderer(Context context) : base(context)
		{
		}
		#endregion

		#region Methods

		protected override void OnElementChanged(ElementChangedEventArgs<CachedImage> e)
		{
			try
			{
				base.OnElementChanged(e);

				if (e.OldElement != null)
				{
					// Unhooks from the previous view so handlers are not attached twice.
					_nativeView.Touch -= View_Touch;
					_nativeView.Click -= View_Click;
				}
				if (e.NewElement != null)
				{
					var view = Element;
					_nativeView = Control;

					if (view != null && view.GestureRecognizers != null && view.GestureRecognizers.Any())
					{
						TapGestureRecognizer tapGesture = (view.GestureRecognizers[0] as TapGestureRecognizer);

						if (tapGesture != null)
						{
							// Reads the private delegate field behind the Tapped event, because an
							// event cannot be invoked from outside its class.
							var field = tapGesture.GetType().GetField("Tapped", BindingFlags.NonPublic | BindingFlags.Instance);
							_tappedEvent = field.GetValue(tapGesture) as EventHandler;
							_command = tapGesture.Command;
							_commandParameter = tapGesture.CommandParameter;
						}
					}

					_nativeView.Touch += View_Touch;
					_nativeView.Click += View_Click;
				}
			}
			catch (Exception)
			{
			}
		}

		protected internal void View_Click(object sender, EventArgs e)
		{
			// The element is passed as sender and null as the event args, then the command runs
			// with the stored parameter.
			_tappedEvent?.Invoke(Element, null);
			_command?.Execute(_commandParameter);
		}

		protected internal void View_Touch(object sender, TouchEventArgs e)
		{
			// Passed by ref so the utility keeps the bounds and the out-of-bounds flag in these
			// fields between touch events.
			ViewUtilities.SetViewTouchAnimation(e, ref _moveOutOfBound, ref _nativeView, ref _rect);
		}
		#endregion
	}
}

using Android.Graphics;
using Android.Views;

namespace PRIBEZA.App.Auth.Droid.Utilities
{
	/// <summary>
	/// Provides a collection of utility methods designed to help with Android
	/// view manipulation.
	/// </summary>
	internal static class ViewUtilities
	{
		#region Methods

		/// <summary>
		/// Called from the renderer to set View animation when it is touched by
		/// the user.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="moveOutOfBound"></param>
		/// <param name="nativeView"></param>
		/// <param name="rect"></param>
		internal static void SetViewTouchAnimation(View.TouchEventArgs e, ref bool moveOutOfBound, ref View nativeView, ref Rect rect)
		{
			// Fakes button feedback on a plain view: dim on press, restore when the finger leaves
			// or lifts, click only if it lifted inside.
			switch (e.Event.ActionMasked)
			{
				case MotionEventActions.Down:
					moveOutOfBound = false;

					var locationOnScreen = new int[2];
					nativeView.GetLocationOnScreen(locationOnScreen);
					var x = locationOnScreen[0];
					var y = locationOnScreen[1];

					// Bounds are in screen coordinates so they can be compared with RawX/RawY,
					// which are screen-relative too.
					rect = new Rect(x, y, x + nativeView.Width, nativeView.Height + y);

					nativeView.Alpha = 0.5f;

					break;
				case MotionEventActions.Move:

					if (!moveOutOfBound)
					{
						// Once the finger leaves the bounds the press is abandoned for good, even
						// if it comes back inside.
						moveOutOfBound = !rect.Contains((int)e.Event.RawX, (int)e.Event.RawY);
						if (moveOutOfBound)
						{
							nativeView.Alpha = 1;
						}
					}

					break;
				case MotionEventActions.Up:
					if (!moveOutOfBound)
					{
						nativeView.PerformClick();
						nativeView.Alpha = 1;
					}
					else
					{
						// Reset so the next gesture starts clean.
						moveOutOfBound = false;
						nativeView.Alpha = 1;
					}

					break;
				case MotionEventActions.Cancel:
					moveOutOfBound = false;
					nativeView.Alpha = 1;
					break;
			}
		}
		#endregion
	}
}

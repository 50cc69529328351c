/*
 * Hosts an external Custom Tab for a URL inside a translucent, title-less activity. OnCreate reads
 * the "Url" extra, builds a tab with a white toolbar, a shown title and a fade-out exit animation,
 * and starts it for a result. While alive, the activity listens for AuthenticationResultMessage
 * and finishes as soon as one is published. When the tab returns a canceled result, the static
 * Closed event fires before finishing. Finish and OnDestroy both release the subscription, and
 * OnDestroy also clears the token.
 */
using System;
using PRIBEZA.App.Auth.Messages;
using PRIBEZA.App.Auth.Utilities.ServiceUtilities;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using AndroidX.Browser.CustomTabs;
using TinyMessenger;

namespace PRIBEZA.App.Auth.Droid.Activities
{
   [Activity(Label = "", Theme = "@android:style/Theme.Translucent.NoTitleBar")]
   class CustomTabsActivity : Activity
   {
      TinyMessageSubscriptionToken _subscriptionToken;

      internal static event EventHandler Closed;

      protected override void OnCreate(Bundle savedInstanceState)
      {
         try
         {
            base.OnCreate(savedInstanceState);

            // Subscribing happens before the saved-state check, so an activity recreated after a
            // configuration change still finishes on an authentication result even though it does
            // not relaunch the tab.
            _subscriptionToken = Messenger.Subscribe<AuthenticationResultMessage>(message => { Finish(); });

            // A non-null bundle means the tab was already launched by an earlier instance, and
            // returning here avoids opening a second one.
            if (savedInstanceState != null)
               return;

            var url = Intent.GetStringExtra("Url");
            var uri = Android.Net.Uri.Parse(url);

            var colorSchemeParams = new CustomTabColorSchemeParams.Builder()
                                    .SetToolbarColor(Color.White)
                                    .Build();
            var intent = new CustomTabsIntent.Builder()
                         .SetShowTitle(true)
                         .SetDefaultColorSchemeParams(colorSchemeParams)
                         .SetExitAnimations(this, Resource.Animation.None, Resource.Animation.FadeOut)
                         .Build();

            intent.Intent.SetData(uri);
            // Request code 0 is not checked in OnActivityResult, so any returning result is
            // handled the same way.
            StartActivityForResult(intent.Intent, 0);
         }
         catch (Exception e)
         {
            Logging.LogError(e);
         }
      }

      protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
      {
         try
         {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a Canceled result raises Closed, with null event args; every other result code
            // just finishes.
            if (resultCode == Result.Canceled)
               Closed?.Invoke(this, null);

            Finish();
         }
         catch (Exception ex)
         {
            Logging.LogError(ex);
         }
      }

      public override void Finish()
      {
         try
         {
            base.Finish();

            if (_subscriptionToken != null)
               Messenger.Unsubscribe<AuthenticationResultMessage>(_subscriptionToken);
         }
         catch (Exception ex)
         {
            Logging.LogError(ex);
         }
      }

      protected override void OnDestroy()
      {
         try
         {
            if (_subscriptionToken != null)
               Messenger.Unsubscribe<AuthenticationResultMessage>(_subscriptionToken);
            _subscriptionToken = null;
         }
         catch (Exception ex)
         {
            Logging.LogError(ex);
         }

         base.OnDestroy();
      }
   }
}

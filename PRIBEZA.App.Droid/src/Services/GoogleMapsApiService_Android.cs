/*
 * Hosts a hidden Android WebView that loads a bundled HTML page and sends place-prediction,
 * reverse-geocoding and directions requests to JavaScript functions in it. Each request takes an
 * id from the current clock ticks, subscribes a local handler to a private event, then posts a
 * javascript: URL on the main thread. The page answers by calling an exported callback with that
 * id, which raises the matching event and completes the request's TaskCompletionSource. Every
 * public request first awaits the lazy private Initialise, which loads the page once and caches
 * success. Each wait is capped at thirty seconds, and failures come back as an UnknownError result
 * instead of an exception.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PRIBEZA.App.Droid.Clients;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.GoogleMaps;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using Android.Webkit;
using Java.Interop;
using JavaScriptInterface = Android.Webkit.JavascriptInterfaceAttribute;
using JObject = Newtonsoft.Json.Linq.JObject;

namespace PRIBEZA.App.Droid.Services
{
	/// <summary>
	/// Derives from Java.Lang.Object because AddJavascriptInterface takes a Java object, and this
	/// instance is what the page's script sees.
	/// </summary>
	public class GoogleMapsApiService_Android : Java.Lang.Object, IGoogleMapsApiService, IGeocodingService, IDirectionsService
	{	
		#region Constants

		/// <summary>
		/// The same limit applies to the page load and to each individual request.
		/// </summary>
		private const int TIMEOUT_SECONDS = 30;

		#endregion
		
		#region Private Members

		/// <summary>
		/// Set only when the page reports LoadFinished, so later calls skip loading entirely.
		/// </summary>
		private bool             _hasInitialised;
		/// <summary>
		/// Stops a second LoadUrl while a load is pending; overlapping callers still subscribe
		/// their own handlers and wait for the same load events.
		/// </summary>
		private bool             _isInitialising;

		private WebView                    _webView;
		private GoogleMapsApiWebViewClient _webViewClient;

		#endregion

		#region Events

		/// <summary>
		/// Raised from the JavaScript callbacks below; every waiting request receives every reply
		/// and keeps only the one whose ID matches its own.
		/// </summary>
		private event EventHandler<EventArgs<Result>> GetPlacePredictionsFinished;
		private event EventHandler<EventArgs<Result>> GeocodeFinished;
		private event EventHandler<EventArgs<Result>> RouteFinished;

		#endregion
		
		#region Methods

		/// <summary>
		/// The Export name is what the page's script calls on the JavaScriptInterface object;
		/// handler exceptions are logged here so they do not escape back into that call.
		/// </summary>
		[Export("GetPlacePredictionsCallBack")]
		[JavaScriptInterface]
		public void GetPlacePredictionsCallBack(string id, string value)
		{
			try
			{
				var eventArgs = new EventArgs<Result>(new Result(id, value));
				GetPlacePredictionsFinished?.Invoke(this, eventArgs);
			}
			catch (Exception e)
			{
				ServiceUtilities.Logging.LogError(e, false);
			}
		}

		[Export("GeocodeCallBack")]
		[JavaScriptInterface]
		public void GeocodeCallBack(string id, string value)
		{
			try
			{
				var eventArgs = new EventArgs<Result>(new Result(id, value));
				GeocodeFinished?.Invoke(this, eventArgs);
			}
			catch (Exception e)
			{
				ServiceUtilities.Logging.LogError(e, false);
			}
		}

		[Export("RouteCallBack")]
		[JavaScriptInterface]
		public void RouteCallBack(string id, string value)
		{
			try
			{
				var eventArgs = new EventArgs<Result>(new Result(id, value));
				RouteFinished?.Invoke(this, eventArgs);
			}
			catch (Exception e)
			{
				ServiceUtilities.Logging.LogError(e, false);
			}
		}
		
		/// <summary>
		/// Empty here: the WebView is created lazily by the private Initialise and is not added to
		/// any layout.
		/// </summary>
		public void Initialise(Xamarin.Forms.Layout<Xamarin.Forms.View> parent)
		{
		}
		
		private async Task<bool> Initialise()
		{
			try
			{
				if (_hasInitialised)
				{
					return true;
				}

				// Completed by the client's load events or by the catch below; TrySetResult is
				// used because more than one of these can fire.
				var loadingTask = new TaskCompletionSource<bool>();

				void OnLoadFailed(object sender, EventArgs args) => loadingTask.TrySetResult(false);
				void OnLoadFinished(object sender, EventArgs args) => loadingTask.TrySetResult(true);

				// The WebView must be created and driven on the main thread, so setup is posted
				// there and this method waits on the task instead.
				ServiceUtilities.MainThread.BeginInvokeOnMainThread(
					() =>
					{
						try
						{
							// The client is reused across attempts; the two handlers are added on
							// each attempt and removed once the wait ends.
							_webViewClient ??= new GoogleMapsApiWebViewClient();
							_webViewClient.LoadFailed  += OnLoadFailed;
							_webViewClient.LoadFinished += OnLoadFinished;

							if (_webView == null)
							{
								_webView = new WebView(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
								_webView.Settings.JavaScriptEnabled = true;
								_webView.Settings.AllowFileAccess   = true;
								_webView.Settings.AllowContentAccess = true;
								_webView.SetWebViewClient(_webViewClient);
								_webView.SetWebChromeClient(new WebChromeClient());
								_webView.AddJavascriptInterface(this, "JavaScriptInterface");
							}

							if (!_isInitialising)
							{
								_isInitialising = true;
								_webView.LoadUrl(Path.Combine(ServiceUtilities.FileSystem.AssetPath,
								                              "www/GoogleMapService.html"));
							}
						}
						catch (Exception e)
						{
							ServiceUtilities.Logging.LogError(e, false);
							loadingTask.TrySetResult(false);
						}
					});

				// If neither load event arrives within the timeout, the catch below treats it as a
				// failure and does not log timeouts.
				await loadingTask.Task.TimeoutAfter(TimeSpan.FromSeconds(TIMEOUT_SECONDS));
				// The task is already complete at this point, so this only reads the load outcome.
				_hasInitialised = await loadingTask.Task;
				_isInitialising = false;

				_webViewClient.LoadFailed  -= OnLoadFailed;
				_webViewClient.LoadFinished -= OnLoadFinished;
			}
			catch (Exception e)
			{
				// Cleared so a later call can start a fresh page load.
				_isInitialising = false;

				if (!(e is TimeoutException))
				{
					ServiceUtilities.Logging.LogError(e, false);
				}
			}

			return _hasInitialised;
		}

		public async Task<AddressPredictionsResult> GetAddressPredictions(string input)
		{
			// The same timestamp seeds the request id and is passed into the result, including the
			// error result.
			var currentTime = DateTime.Now;
			
			try
			{
				if (await Initialise())
				{
					// Ticks are 100-nanosecond units; two requests made in the same tick get the
					// same id, and both handlers would take the first reply.
					var id = currentTime.Ticks.ToString();
					var result = new TaskCompletionSource<string>();

					// Unsubscribes itself only on a matching id, so replies meant for other
					// pending requests leave it in place.
					void ResultFinished(object resultSender, EventArgs<Result> resultEventArgs)
					{
						if (resultEventArgs.Value.ID == id)
						{
							GetPlacePredictionsFinished -= ResultFinished;
							
							result.TrySetResult(resultEventArgs.Value.Value);
						}
					}

					GetPlacePredictionsFinished += ResultFinished;
					
					ServiceUtilities.MainThread.BeginInvokeOnMainThread(
						() =>
						{
							try
							{
								// JsonConvert.ToString with a single-quote delimiter yields a
								// quoted, escaped JS literal, so O'Brien becomes 'O\'Brien' and
								// cannot break the call.
								_webView.LoadUrl("javascript: GetPlacePredictions('" + id + "', " +
								                 Newtonsoft.Json.JsonConvert.ToString(input, '\'') + ")");
							}
							catch (Exception e)
							{
								ServiceUtilities.Logging.LogError(e, false);
								// An empty string ends the wait at once instead of running to the
								// timeout; the deserializer then gets "".
								result.TrySetResult(String.Empty);
							}
						});

					await result.Task.TimeoutAfter(TimeSpan.FromSeconds(TIMEOUT_SECONDS));
					var resultJson = await result.Task;
					return GoogleMapsUtilities.DeserializeAndConvertPlacePredictionsResult(currentTime, resultJson);
				}
			}
			catch (Exception e)
			{
				if (!(e is TimeoutException))
				{
					ServiceUtilities.Logging.LogError(e, false);
				}
			}

			return new AddressPredictionsResult(currentTime, AddressPredictionsStatus.UnknownError);
		}

		public async Task<ReverseGeocodingResult> ReverseGeocode(double latitude, double longitude)
		{
			try
			{
				if (await Initialise())
				{
					var id = DateTime.Now.Ticks.ToString();
					var result = new TaskCompletionSource<string>();

					void ResultFinished(object resultSender, EventArgs<Result> resultEventArgs)
					{
						if (resultEventArgs.Value.ID == id)
						{
							GeocodeFinished -= ResultFinished;
							
							result.TrySetResult(resultEventArgs.Value.Value);
						}
					}

					GeocodeFinished += ResultFinished;

					ServiceUtilities.MainThread.BeginInvokeOnMainThread(
						() =>
						{
							try
							{
								// Invariant formatting keeps "." as the decimal separator, so 51.5
								// is not written as 51,5, which would split into extra JS
								// arguments.
								_webView.LoadUrl(FormattableString.Invariant($"javascript: Geocode('{id}', {latitude}, {longitude})"));
							}
							catch (Exception e)
							{
								ServiceUtilities.Logging.LogError(e, false);
								result.TrySetResult(String.Empty);
							}
						});

					await result.Task.TimeoutAfter(TimeSpan.FromSeconds(TIMEOUT_SECONDS));
					var resultJson = await result.Task;
					return GoogleMapsUtilities.DeserializeAndConvertReverseGeocodingResult(resultJson);
				}
			}
			catch (Exception e)
			{
				if (!(e is TimeoutException))
				{
					ServiceUtilities.Logging.LogError(e, false);
				}
			}

			return new ReverseGeocodingResult(ReverseGeocodingStatus.UnknownError);
		}

		public async Task<DirectionsResult> CalculateDirections(double startLocationLatitude,
		                                                        double startLocationLongitude,
		                                                        double endLocationLatitude,
		                                                        double endLocationLongitude)
		{
			try
			{
				// Builds "lat,long" pairs such as "51.5,-0.12" and hands them to the string
				// overload as LatLong locations.
				return await CalculateDirections(
					FormattableString.Invariant($"{startLocationLatitude},{startLocationLongitude}"),
					LocationType.LatLong,
					FormattableString.Invariant($"{endLocationLatitude},{endLocationLongitude}"),
					LocationType.LatLong);
			}
			catch (Exception e)
			{
				ServiceUtilities.Logging.LogError(e, false);
				return new DirectionsResult(DirectionsStatus.UnknownError);
			}
		}

		public async Task<DirectionsResult> CalculateDirections(string startLocation,
		                                                        LocationType startLocationType,
		                                                        string endLocation,
		                                                        LocationType endLocationType)
		{
			try
			{
				if (await Initialise())
				{
					var id = DateTime.Now.Ticks.ToString();

					// ReSharper disable once UseObjectOrCollectionInitializer
					dynamic request = new JObject();
					// Enum types go to the script by name via ToString.
					request.StartLocation     = startLocation;
					request.StartLocationType = startLocationType.ToString();
					request.EndLocation       = endLocation;
					request.EndLocationType   = endLocationType.ToString();

					var result = new TaskCompletionSource<string>();

					void ResultFinished(object resultSender, EventArgs<Result> resultEventArgs)
					{
						if (resultEventArgs.Value.ID == id)
						{
							RouteFinished -= ResultFinished;
							
							result.TrySetResult(resultEventArgs.Value.Value);
						}
					}

					RouteFinished += ResultFinished;

					ServiceUtilities.MainThread.BeginInvokeOnMainThread(
						() =>
						{
							try
							{
								// The request is serialized compactly, then quoted again as a JS
								// string, so Route receives JSON text rather than an object
								// literal.
								_webView.LoadUrl(string.Format("javascript: Route('{0}', {1})", id,
								                               Newtonsoft.Json.JsonConvert.ToString(
									                               (string)request.ToString(Newtonsoft.Json.Formatting.None), '\'')));
							}
							catch (Exception e)
							{
								ServiceUtilities.Logging.LogError(e, false);
								result.TrySetResult(String.Empty);
							}
						});

					await result.Task.TimeoutAfter(TimeSpan.FromSeconds(TIMEOUT_SECONDS));
					var resultJson = await result.Task;
					return GoogleMapsUtilities.DeserializeAndConvertDirectionsResult(resultJson);
				}
			}
			catch (Exception e)
			{
				if (!(e is TimeoutException))
				{
					ServiceUtilities.Logging.LogError(e, false);
				}
			}

			// Reached when initialisation fails, the request times out, or any step throws.
			return new DirectionsResult(DirectionsStatus.UnknownError);
		}

		#endregion
	}
}

using System;
using System.Net;
using System.Net.Http;
using PRIBEZA.App.Auth.Services.Interfaces;
using Java.Lang;

namespace PRIBEZA.App.Auth.Droid.Services
{
	/// <summary>
	/// Provides an interface for making HTTP requests.
	/// </summary>
	internal class HttpService : IHttpService
	{
		#region Fields

		private HttpClient _httpClient;
		private string _proxyAddress;
		#endregion

		#region Methods

		public HttpClient GetHttpClient(TimeSpan timeout)
		{
			var proxyHost = JavaSystem.GetProperty("http.proxyHost");
			var proxyPort = JavaSystem.GetProperty("http.proxyPort");
			string theProxyAddress = (!string.IsNullOrWhiteSpace(proxyHost) && !string.IsNullOrWhiteSpace(proxyPort)) ? proxyHost + ":" + proxyPort : string.Empty;

			// The client is rebuilt whenever the system proxy changes, since a handler's proxy is
			// fixed once in use.
			if (_proxyAddress != theProxyAddress)
			{
				_proxyAddress = theProxyAddress;
				if (_httpClient != null)
				{
					_httpClient.Dispose();
					_httpClient = null;
				}
			}
			if (_httpClient == null)
			{
				var httpClientHandler = new HttpClientHandler
				{
					// Redirects are denied for the PRIBEZA resources as they are independent GET one time requests.for the future HTTP requests that does require redirect must make new GET web request.
					AllowAutoRedirect = false,
				};
				if (!string.IsNullOrWhiteSpace(theProxyAddress))
				{
					httpClientHandler.UseProxy = true;
					httpClientHandler.Proxy = new WebProxy(theProxyAddress);
				}
				// The timeout applies only when a client is created; later calls with another
				// timeout get the cached client.
				_httpClient = new HttpClient(httpClientHandler) { Timeout = timeout };
			}
			return _httpClient;
		}
		#endregion
	}
}

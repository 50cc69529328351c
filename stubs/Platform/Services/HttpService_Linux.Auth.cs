// Stands in for PRIBEZA.App.Auth.Droid's HttpService: Auth's client is built as there (no
// redirects, no session handler; the first timeout asked for stays) and sends through the hosts
// map.
using System;
using System.Net.Http;

namespace PRIBEZA.App.Linux.Services
{
    public partial class HttpService_Linux : Auth.Services.Interfaces.IHttpService
    {
        private HttpClient _authClient;

        HttpClient Auth.Services.Interfaces.IHttpService.GetHttpClient(TimeSpan timeout) =>
            _authClient ?? (_authClient = new HttpClient(new HostsMap(new HttpClientHandler { AllowAutoRedirect = false })) { Timeout = timeout });
    }
}

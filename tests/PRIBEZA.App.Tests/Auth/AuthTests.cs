using System;
using PRIBEZA.App.Auth.ServiceClient.Implementations;
using PRIBEZA.App.Auth.ServiceClient.Interfaces;
using PRIBEZA.App.Auth.Services;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xunit;

namespace PRIBEZA.App.Tests.Auth
{
    public class AuthTests : IDisposable
    {
        private readonly AuthTestServices _services = new AuthTestServices();

        public void Dispose() => _services.Dispose();

        [Fact]
        public void Init_RegistersTheSignInClientsOfTheProductionEnvironment()
        {
            ServiceContainer.RegisterSingleton<IOpenIdServiceClient>((IOpenIdServiceClient)null);

            PRIBEZA.App.Auth.Auth.Init(null, _services.Preferences, _services.Logging, _services.SecureStorage, null);

            Assert.Equal(PRIBEZA.App.Auth.Environment.Production, PRIBEZA.App.Auth.Auth.Environment);
            Assert.IsType<OpenIdServiceClient>(ServiceContainer.Resolve<IOpenIdServiceClient>());
            Assert.NotNull(ServiceContainer.Resolve<IExternalAuthenticationService>());
            Assert.Empty(_services.Logging.Errors);
        }
    }
}

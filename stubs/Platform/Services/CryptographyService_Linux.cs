// Stands in for 003's CryptographyService: reads PKCS#12 data with .NET's certificate loader.
using System;
using System.Security.Cryptography.X509Certificates;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Auth's cryptography on this machine.
    /// </summary>
    internal class CryptographyService_Linux : Auth.Services.Implementations.CryptographyService
    {
        /// <summary>
        /// The value must be Base64 PKCS#12 data; bad Base64 or a wrong password throws to the caller.
        /// </summary>
        public override X509Certificate2 ParsePkcs12(string value, string password) => X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(value), password);
    }
}

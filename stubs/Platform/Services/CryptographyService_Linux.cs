// Stands in for PRIBEZA.App.Auth.Droid's CryptographyService: reads PKCS#12 data with .NET's
// certificate loader, and makes keys as the device's runtime does (a CSP-style RSA key, which
// BouncyCastle can read back).
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PRIBEZA.App.Auth.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Auth's cryptography on this machine.
    /// </summary>
    internal class CryptographyService_Linux : Auth.Services.Implementations.CryptographyService, ICryptographyService
    {
        /// <summary>
        /// The value must be Base64 PKCS#12 data; bad Base64 or a wrong password throws to the caller.
        /// </summary>
        public override X509Certificate2 ParsePkcs12(string value, string password) => X509CertificateLoader.LoadPkcs12(Convert.FromBase64String(value), password);

        /// <summary>
        /// A 2048-bit RSA key of the kind the device's runtime gives.
        /// </summary>
        AsymmetricAlgorithm ICryptographyService.GenerateAsymmetricAlgorithm() => new RSACryptoServiceProvider(2048);
    }
}

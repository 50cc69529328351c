/*
 * Key and certificate helpers: generate a key pair, build a PKCS#10 request from subject fields,
 * bundle the key with a PKCS#7 string into a password-protected PKCS#12, and parse one back into
 * an X509Certificate2.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface ICryptographyService
    {
        #region Methods
        AsymmetricAlgorithm GenerateAsymmetricAlgorithm();

        string CreatePkcs10(string userIdentifier, string organizationalUnitName, string dnQualifier, AsymmetricAlgorithm algorithm);

        string CreatePkcs12(AsymmetricAlgorithm algorithm, string pkcs7, string password);

        X509Certificate2 ParsePkcs12(string value, string password);
        #endregion
    }
    #endregion
}

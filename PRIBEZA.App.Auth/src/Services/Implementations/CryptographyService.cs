/*
 * Produces the key material for a client certificate using BouncyCastle. It generates an RSA key
 * pair, then builds a self-verified PKCS#10 request whose subject has a fixed organization and
 * country. Once a certificate is returned, it packs that certificate and the private key into a
 * password-protected PKCS#12 store under a fixed alias. The same AsymmetricAlgorithm must be
 * passed to CreatePkcs10 and to CreatePkcs12, so that the stored private key matches the certified
 * public key. Both outputs are Base64 strings, and parsing PKCS#12 is left to subclasses.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PRIBEZA.App.Auth.Extensions;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Prng;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Extensions_StringExtensions = PRIBEZA.App.Auth.Extensions.StringExtensions;
using Extensions_ByteArrayExtensions = PRIBEZA.App.Auth.Extensions.ByteArrayExtensions;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    abstract class CryptographyService : ICryptographyService
    {
        #region Fields, Properties and Constructors
        protected const string ALIAS = "SomeAlias";
        #endregion
        #region Methods
        public abstract X509Certificate2 ParsePkcs12 (string value, string password);

        public AsymmetricAlgorithm GenerateAsymmetricAlgorithm ()
        {
            try
            {
                var keyPairGenerator = new RsaKeyPairGenerator();
                // The key size is 2048 bits, and the random source is seeded from
                // CryptoApiRandomGenerator.
                keyPairGenerator.Init(new KeyGenerationParameters(new SecureRandom(new CryptoApiRandomGenerator()), 2048));

                // The cast to the CRT form is needed because ToRSA takes
                // RsaPrivateCrtKeyParameters. Like any failure in this method, a failed cast
                // yields null rather than an exception, so callers must check for null.
                var privateKey = keyPairGenerator.GenerateKeyPair().Private as RsaPrivateCrtKeyParameters;
                return privateKey == null ? null : DotNetUtilities.ToRSA(privateKey);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
                return null;
            }
        }

        public string CreatePkcs10 (string userIdentifier, string organizationalUnitName, string dnQualifier, AsymmetricAlgorithm algorithm)
        {
            var keyPair = DotNetUtilities.GetKeyPair(algorithm);

            // The Hashtable holds the attribute values and the ArrayList fixes their order in the
            // subject name: UID, OU, O, C, and then DnQualifier last when it is given.
            var attributes = new Hashtable
            {
                {X509Name.UID, userIdentifier},
                {X509Name.OU, organizationalUnitName},
                {X509Name.O, "PRIBEZA"},
                {X509Name.C, "AU"}
            };
            var ordering = new ArrayList { X509Name.UID, X509Name.OU, X509Name.O, X509Name.C };
            // A blank or whitespace dnQualifier is left out of the subject completely, rather than
            // added as an empty attribute.
            if (!Extensions_StringExtensions.IsNullOrWhiteSpace(dnQualifier))
            {
                attributes.Add(X509Name.DnQualifier, dnQualifier);
                ordering.Add(X509Name.DnQualifier);
            }
            var subject = new X509Name(ordering, attributes);

            // The request is signed with the private key using SHA-512. Verify checks that
            // signature against the embedded public key, and a failed check returns null instead
            // of an encoded request.
            var request = new Pkcs10CertificationRequest("SHA512withRSA", subject, keyPair.Public, null, keyPair.Private);
            if (!request.Verify())
            {
                return null;
            }

            var derEncoded = request.GetEncoded();
            return derEncoded.EncodeBase64();
        }


        public string CreatePkcs12 (AsymmetricAlgorithm algorithm, string pkcs7, string password)
        {
            var keyPair = DotNetUtilities.GetKeyPair(algorithm);
            // The Base64 text is decoded and read by ReadCertificate as a single certificate,
            // which becomes the only entry in the chain stored below.
            var pkcs7Bytes = Extensions_StringExtensions.DecodeBase64(pkcs7);
            var certificate = new X509CertificateParser().ReadCertificate(pkcs7Bytes);
            var certificateEntry = new X509CertificateEntry(certificate);

            using (var memoryStream = new MemoryStream())
            {
                var store = new Pkcs12StoreBuilder().Build();
                // A null password throws on ToCharArray.
                store.SetKeyEntry(ALIAS, new AsymmetricKeyEntry(keyPair.Private), new[]{certificateEntry});
                // A fresh SecureRandom supplies the randomness used when the store is saved.
                store.Save(memoryStream, password.ToCharArray(), new SecureRandom());

                var pkcs12EncodedBytes = memoryStream.ToArray();
                return pkcs12EncodedBytes.EncodeBase64();
            }
        }
        #endregion
    }
}

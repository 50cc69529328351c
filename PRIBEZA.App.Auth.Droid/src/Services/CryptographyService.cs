/*
 * Parses a base64-encoded PKCS#12 string into an X509Certificate2 using the password. Input that
 * is not valid base64 throws FormatException.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace PRIBEZA.App.Auth.Droid.Services
{
	internal class CryptographyService : Services.Implementations.CryptographyService
	{
		#region Methods

		public override X509Certificate2 ParsePkcs12(string value, string password)
		{
			byte[] data = Convert.FromBase64String(value);
			return new X509Certificate2(data, password);
		}
		#endregion
	}
}

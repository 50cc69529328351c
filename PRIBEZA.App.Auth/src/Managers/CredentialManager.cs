/*
 * Creates, stores and loads the device and user client certificates. For each one it generates a
 * key pair, sends a PKCS#10 request to the credential service, and polls the resulting task until
 * a redirect gives the result location. It then fetches the certificate and stores key and
 * certificate as a PKCS#12 in Settings, protected by a random password. Both credentials share one
 * session id, and the device credential is created first. The DeviceCredential and UserCredential
 * properties parse the stored PKCS#12 again on every read.
 */
namespace PRIBEZA.App.Auth.Managers
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;
    using PRIBEZA.App.Auth.Common;
    using PRIBEZA.App.Auth.Configuration;
    using PRIBEZA.App.Auth.Exceptions;
    using PRIBEZA.App.Auth.Extensions;
    using PRIBEZA.App.Auth.Models;
    using PRIBEZA.App.Auth.Utilities;
    using static PRIBEZA.App.Auth.Utilities.ServiceUtilities;

    internal static class CredentialManager
    {
        /// <summary>
        /// Returns null when the setting is missing or cannot be parsed. Throws
        /// ExpiredCredentialException when expiry checking is on and the certificate has expired.
        /// </summary>
        internal static X509Certificate2 DeviceCredential => GetCredential(Settings.DeviceCredential, Settings.DeviceCredentialPassword, Settings.ValidateCredentialExpiration);

        internal static X509Certificate2 UserCredential => GetCredential(Settings.UserCredential, Settings.UserCredentialPassword, Settings.ValidateCredentialExpiration);

        internal static async Task CreateCredentials(TokenResponse token)
        {
            // Task.Run moves the network and key-generation work off the calling thread.
            await Task.Run(async () =>
            {
                var sessionId = StringUtilities.GenerateGuid("N");

                var deviceCredential = await CreateDeviceCredential(sessionId, token);
                var userCredential = await CreateUserCredential(sessionId, token);

                // If either certificate comes back without its private key, all four settings are
                // cleared, so no half-created pair remains.
                if (!deviceCredential.HasPrivateKey || !userCredential.HasPrivateKey)
                {
                    DeleteCredentials();
                    throw new InvalidCredentialException();
                }
            });
        }

        private static async Task<X509Certificate2> CreateDeviceCredential(string sessionId, TokenResponse token)
        {
            var password = Settings.DeviceCredentialPassword;

            // A stored password is reused. Otherwise a new one is generated and saved before the
            // request, so the PKCS#12 saved below always matches the stored password.
            if (password.IsNullOrWhiteSpace())
            {
                password = StringUtilities.GenerateRandomPassword(128);
                Settings.DeviceCredentialPassword = password;
            }

            var requestId = StringUtilities.GenerateGuid("N");

            var asymetricAlgorithm = Cryptography.GenerateAsymmetricAlgorithm();
            var p10 = Cryptography.CreatePkcs10(Guid.NewGuid().ToString(), "mobiledevice.example", null, asymetricAlgorithm);
            // CreateCredential has already waited the task's ETA before it returns.
            var taskId = await CreateCredential(p10, CspType.Device, sessionId, requestId, token.AccessToken);
            var cer = await GetCredential(taskId.Id.Value, sessionId, requestId, token.AccessToken);
            // Combines the locally generated private key with the P7 returned by the service.
            var p12 = Cryptography.CreatePkcs12(asymetricAlgorithm, cer.P7, password);

            Settings.DeviceCredential = p12;
            // Expiry is always checked here, whatever Settings.ValidateCredentialExpiration says.
            return GetCredential(p12, password, true);
        }

        private static async Task<X509Certificate2> CreateUserCredential(string sessionId, TokenResponse token)
        {
            var password = Settings.UserCredentialPassword;

            if (password.IsNullOrWhiteSpace())
            {
                password = StringUtilities.GenerateRandomPassword(128);
                Settings.UserCredentialPassword = password;
            }

            // The certificate subject comes from the ID token's subject claim.
            var subject = JWTUtilities.ReadToken(token.IdToken).Subject;
            var requestId = StringUtilities.GenerateGuid("N");

            var asymetricAlgorithm = Cryptography.GenerateAsymmetricAlgorithm();
            var p10 = Cryptography.CreatePkcs10(subject, Guid.NewGuid().ToString(), "Digital Registry", asymetricAlgorithm);
            var taskId = await CreateCredential(p10, CspType.User, sessionId, requestId, token.AccessToken);
            var cer = await GetCredential(taskId.Id.Value, sessionId, requestId, token.AccessToken);
            var p12 = Cryptography.CreatePkcs12(asymetricAlgorithm, cer.P7, password);

            Settings.UserCredential = p12;
            return GetCredential(p12, password, true);
        }

        /// <summary>
        /// Sends the ID token's identity strength and issue time to the service, keyed by the user
        /// certificate's serial number. Nothing is sent when the user credential is missing or
        /// unreadable. An expired one throws ExpiredCredentialException from the property read.
        /// </summary>
        internal static async Task UpdateBinding(TokenResponse token)
        {
            await Task.Run(async () =>
            {
                var userCredential = UserCredential;
                var hasNotBeenDeleted = userCredential != null;

                if (hasNotBeenDeleted)
                {
                    var jwt = JWTUtilities.ReadToken(token.IdToken);
                    var sessionId = StringUtilities.GenerateGuid("N");
                    var requestId = StringUtilities.GenerateGuid("N");
                    var body = new UpdateBindingRequest
                    {
                        Strength = jwt.GetIdentityStrength(),
                        VerificationDate = jwt.IssuedAt
                    };

                    await Credential.UpdateBinding(sessionId, requestId, token.AccessToken, userCredential.SerialNumber, body);
                }
            });
        }

        /// <summary>
        /// Clearing the passwords as well means the next creation generates new ones.
        /// </summary>
        internal static void DeleteCredentials()
        {
            Settings.DeviceCredential = null;
            Settings.DeviceCredentialPassword = null;
            Settings.UserCredential = null;
            Settings.UserCredentialPassword = null;
        }

        /// <summary>
        /// Returns null when either string is blank. The filter lets ExpiredCredentialException
        /// pass to the caller, while any other error is logged and turned into null. Expiry
        /// compares NotAfter in UTC against the server-adjusted UTC clock.
        /// </summary>
        internal static X509Certificate2 GetCredential(string credential, string password, bool validateNotAfter)
        {
            try
            {
                if (!credential.IsNullOrWhiteSpace() && !password.IsNullOrWhiteSpace())
                {
                    var x509Certificate2 = Cryptography.ParsePkcs12(credential, password);

                    var hasNotExpired = validateNotAfter
                                            ? x509Certificate2.NotAfter.ToUniversalTime() > DateTimeUtilities.ServerDateTime.UtcNow
                                            : true;

                    return hasNotExpired
                               ? x509Certificate2
                               : throw new ExpiredCredentialException();
                }

                return null;
            }
            catch (Exception ex) when (!(ex is ExpiredCredentialException))
            {
                Logging.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// The response must be JSON, must deserialize, and must be valid, or
        /// CredentialServiceException is thrown. The method then waits the task's ETA so that the
        /// first poll is not sent too early; an ETA of 5 means a 5-second delay.
        /// </summary>
        private static async Task<TaskResponse> CreateCredential(string p10, CspType cspType, string sessionId, string requestId, string accessToken)
        {
            var response = await Credential.CreateCredential(sessionId, requestId, accessToken, new CreateCredentialRequest { CspType = cspType, P10 = p10 });

            if (!response.IsContentTypeJson())
                throw new CredentialServiceException(CredentialServiceEndpoint.CreateCredential, response);

            var task = await response.DeserializeResponseContent<TaskResponse>();

            if (task == null)
                throw new CredentialServiceException(CredentialServiceEndpoint.CreateCredential, response);

            if (!task.IsValid)
            {
                var errorMessage = task?.ErrorMessage;

                throw new CredentialServiceException(CredentialServiceEndpoint.CreateCredential, response, errorMessage);
            }

            await Task.Delay(TimeSpan.FromSeconds(task.ETA.Value));
            return task;
        }

        /// <summary>
        /// Polls until the service gives the result location, then fetches and checks the
        /// credential with the same JSON and validity rules.
        /// </summary>
        private static async Task<CredentialResponse> GetCredential(long taskId, string sessionId, string requestId, string accessToken)
        {
            var resultUri = await WaitForTask(taskId, sessionId, requestId, accessToken);
            var response = await Credential.GetCredential(resultUri, sessionId, requestId, accessToken);

            if (!response.IsContentTypeJson())
                throw new CredentialServiceException(CredentialServiceEndpoint.GetCredential, response);

            var credential = await response.DeserializeResponseContent<CredentialResponse>();

            if (credential == null)
                throw new CredentialServiceException(CredentialServiceEndpoint.GetCredential, response);

            if (!credential.IsValid)
            {
                var errorMessage = credential?.ErrorMessage;

                throw new CredentialServiceException(CredentialServiceEndpoint.GetCredential, response, errorMessage);
            }

            return credential;
        }

        /// <summary>
        /// A 303 See Other (RedirectMethod) response ends the loop, and its Location header is the
        /// result URI. Any other response must hold a valid JSON task, and the loop waits that
        /// task's ETA before polling again. Polling goes on for as long as the service keeps
        /// returning valid tasks.
        /// </summary>
        private static async Task<Uri> WaitForTask(long taskId, string sessionId, string requestId, string accessToken)
        {
            Uri resultUri = null;
            HttpResponseMessage response;

            while (resultUri == null)
            {
                response = await Credential.GetTask(sessionId, requestId, accessToken, taskId);

                if (response.StatusCode == HttpStatusCode.RedirectMethod)
                {
                    resultUri = response.Headers.Location;
                }
                else
                {
                    if (!response.IsContentTypeJson())
                        throw new CredentialServiceException(CredentialServiceEndpoint.GetTask, response);

                    var task = await response.DeserializeResponseContent<TaskResponse>();

                    if (task == null)
                        throw new CredentialServiceException(CredentialServiceEndpoint.GetTask, response);

                    if (!task.IsValid)
                    {
                        // For this endpoint the error text is the first entry in Messages, not
                        // ErrorMessage.
                        var errorMessage = task?.Messages?.FirstOrDefault();

                        throw new CredentialServiceException(CredentialServiceEndpoint.GetTask, response, errorMessage);
                    }

                    await Task.Delay(TimeSpan.FromSeconds(task.ETA.Value));
                }
            }

            return resultUri;
        }
    }
}

/*
 * Table-driven theories build each error view model from a failure and compare its
 * ErrorDescription and ErrorCode pair with the expected row. Three tables cover external sign-in,
 * biometric sign-in and biometric enrolment. Their rows mix exceptions with BiometricResult and
 * BiometricStatus values, so the biometric theories pick the view model's type argument from each
 * row's runtime type. Two small exception classes supply session failures with a chosen status
 * code and session flag.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Contracts;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.Models;
using PRIBEZA.App.Auth.Services.Interfaces;
using PRIBEZA.App.Auth.ViewModels;
using Xunit;

namespace PRIBEZA.App.Tests.Auth
{
    /// <summary>
    /// Each failure a sign-in step can end in is mapped to its screen and message code.
    /// </summary>
    public class ErrorViewModelTests : IDisposable
    {
        /// <summary>
        /// Keeps the shared container filled with the doubles while view models are built; Dispose
        /// removes the temp folder.
        /// </summary>
        private readonly AuthTestServices _services = new AuthTestServices();

        public void Dispose() => _services.Dispose();

        public static IEnumerable<object[]> ExternalAuthenticationErrors => new[]
        {
            new object[] { new OpenIdException(OpenIdEndpoint.Token, Response(HttpStatusCode.InternalServerError)), "Server", "APP004 (500)" },
            new object[] { new OpenIdException(OpenIdEndpoint.Authorize, null, "access_denied"), "Ineligible", null },
            new object[] { new OpenIdException(OpenIdEndpoint.Keys, Response(HttpStatusCode.ServiceUnavailable), "server_error"), "System Maintenance", null },
            new object[] { new TokenValidationException(), "Server", "APP006" },
            new object[] { new SecurityAttributesException(SecurityAttributesEndpoint.SecurityAttributes, Response(HttpStatusCode.BadGateway)), "Server", "APP020 (502)" },
            new object[] { new SecurityAttributesException(SecurityAttributesEndpoint.Ranking, Response(HttpStatusCode.BadRequest), new Message { Code = "SA17" }), "Server", "SA17" },
            new object[] { new SessionFailure(HttpStatusCode.Unauthorized, false), "Timeout", null },
            new object[] { new SessionFailure(HttpStatusCode.InternalServerError, true), "Server", "APP018 (500)" },
            new object[] { new SessionUnavailable(), "System Maintenance", null },
            new object[] { new HttpClientException(), "Network", null },
            new object[] { new InvalidOperationException(), "App", "APP008" }
        };

        public static IEnumerable<object[]> BiometricAuthenticationErrors => new[]
        {
            new object[] { BiometricResult.Error, "App", "APP017" },
            new object[] { BiometricResult.LockedOut, "Temporarily Unavailable", null },
            new object[] { BiometricStatus.PasscodeNotSet, "No Passcode Set", null },
            new object[] { new OpenIdException(OpenIdEndpoint.Keys, Response(HttpStatusCode.InternalServerError)), "Server", "APP014 (500)" },
            new object[] { new TokenValidationException(), "Server", "APP015" },
            new object[] { new ExpiredCredentialException(), "Expired Credential", null },
            new object[] { new SecurityAttributesException(SecurityAttributesEndpoint.Invitation, Response(HttpStatusCode.InternalServerError)), "Server", "APP021 (500)" },
            new object[] { new SessionFailure(HttpStatusCode.InternalServerError, false), "Server", "APP016 (500)" },
            new object[] { new InvalidOperationException(), "App", "APP017" }
        };

        public static IEnumerable<object[]> BiometricEnrolmentErrors => new[]
        {
            new object[] { new CredentialServiceException(CredentialServiceEndpoint.CreateCredential, Response(HttpStatusCode.InternalServerError)), "Server", "APP009 (500)" },
            new object[] { new CredentialServiceException(CredentialServiceEndpoint.GetTask, Response(HttpStatusCode.OK), new Message { Code = "CS42" }), "Server", "CS42" },
            new object[] { new CredentialServiceException(CredentialServiceEndpoint.GetCredential, Response(HttpStatusCode.Unauthorized)), "Timeout", null },
            new object[] { BiometricStatus.NotEnrolled, "Unenrolled", null },
            new object[] { BiometricResult.NoHardware, "Hardware Unavailable", null },
            new object[] { new InvalidOperationException(), "App", "APP012" }
        };

        [Theory]
        [MemberData(nameof(ExternalAuthenticationErrors))]
        public void ExternalAuthenticationError_MapsToItsScreenAndCode(Exception error, string description, string code)
        {
            var viewModel = new ExternalAuthenticationErrorViewModel(error, "test", null, false, false, false, new TaskCompletionSource<bool>());

            // Comparing tuples reports both values when either one differs.
            Assert.Equal((description, code), (viewModel.ErrorDescription, viewModel.ErrorCode));
        }

        [Theory]
        [MemberData(nameof(BiometricAuthenticationErrors))]
        public void BiometricAuthenticationError_MapsToItsScreenAndCode(object error, string description, string code)
        {
            // Rows are typed object, so the switch chooses BiometricResult, BiometricStatus or
            // Exception as the type argument. A row of any other type would fail the Exception
            // cast.
            var (actualDescription, actualCode) = error switch
            {
                BiometricResult result => Map(new BiometricAuthenticationErrorViewModel<BiometricResult>(result, "test", null, new TaskCompletionSource<bool>())),
                BiometricStatus status => Map(new BiometricAuthenticationErrorViewModel<BiometricStatus>(status, "test", null, new TaskCompletionSource<bool>())),
                _ => Map(new BiometricAuthenticationErrorViewModel<Exception>((Exception)error, "test", null, new TaskCompletionSource<bool>()))
            };

            Assert.Equal((description, code), (actualDescription, actualCode));
        }

        [Theory]
        [MemberData(nameof(BiometricEnrolmentErrors))]
        public void BiometricEnrolmentError_MapsToItsScreenAndCode(object error, string description, string code)
        {
            var (actualDescription, actualCode) = error switch
            {
                BiometricResult result => Map(new BiometricEnrolmentErrorViewModel<BiometricResult>(result, new TaskCompletionSource<bool>())),
                BiometricStatus status => Map(new BiometricEnrolmentErrorViewModel<BiometricStatus>(status, new TaskCompletionSource<bool>())),
                _ => Map(new BiometricEnrolmentErrorViewModel<Exception>((Exception)error, new TaskCompletionSource<bool>()))
            };

            Assert.Equal((description, code), (actualDescription, actualCode));
        }

        private static (string, string) Map<T>(BiometricAuthenticationErrorViewModel<T> viewModel) => (viewModel.ErrorDescription, viewModel.ErrorCode);

        private static (string, string) Map<T>(BiometricEnrolmentErrorViewModel<T> viewModel) => (viewModel.ErrorDescription, viewModel.ErrorCode);

        private static HttpResponseMessage Response(HttpStatusCode statusCode) => new HttpResponseMessage(statusCode);

        /// <summary>
        /// Lets rows set StatusCode and HasSession directly; Error and Identifier stay null.
        /// </summary>
        private sealed class SessionFailure : Exception, ISessionException
        {
            internal SessionFailure(HttpStatusCode statusCode, bool hasSession)
            {
                StatusCode = statusCode;
                HasSession = hasSession;
            }

            public bool HasSession { get; }

            public HttpStatusCode StatusCode { get; }

            public string Error => null;

            public string Identifier => null;
        }

        /// <summary>
        /// Has no members, so only its type and interface set it apart; its row expects System
        /// Maintenance.
        /// </summary>
        private sealed class SessionUnavailable : Exception, ISessionUnavailableException
        {
        }
    }
}

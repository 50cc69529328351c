/*
 * Tests of DeserializeAndValidateResponseModel on HTTP 200 responses built from JSON text. It
 * checks the default mode, where a reported error fails with a ServiceClientException carrying its
 * Id. It also checks the mode that accepts expected Ids, the mode that ignores process messages,
 * and answers that are not JSON or are empty.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// The signed-in screens read service responses through one check: an error the service
    /// reports fails the call, unless the caller names it as expected (such as "no records").
    /// </summary>
    public class ServiceResponseValidationTests
    {
        private class Summary
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Always status 200, so only the body and content type decide the outcome.
        /// </summary>
        private static HttpResponseMessage Response(string json, string contentType = "application/json") =>
            new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, contentType) };

        /// <summary>
        /// One error-severity process message and no response object.
        /// </summary>
        private const string ErrorMessage = "{\"processMessages\":[{\"id\":\"40199\",\"severity\":\"E\"}]}";

        [Fact]
        public async Task ReportedErrors_FailTheCall_UnlessExpectedOrIgnored()
        {
            // In the default mode, the reported message Id is carried on the exception.
            var failure = await Assert.ThrowsAsync<ServiceClientException>(() => Response(ErrorMessage).DeserializeAndValidateResponseModel<Summary>());
            Assert.Equal("40199", failure.ErrorId);

            // With 40199 named as expected, the call succeeds; Response is null because the body
            // has none.
            var expected = await Response(ErrorMessage).DeserializeAndValidateResponseModel<Summary>(ValidationMode.OnlyValidateProcessMessages, new[] { "40199" });
            Assert.Null(expected.Response);

            // Substring(1) drops the error JSON's opening brace, so the two join into one object
            // holding both the response and processMessages.
            var ignored = await Response("{\"response\":{\"Name\":\"Account\"}," + ErrorMessage.Substring(1)).DeserializeAndValidateResponseModel<Summary>(ValidationMode.IgnoreProcessMessages);
            Assert.Equal("Account", ignored.Response.Name);

            // An exception object still fails the call even when process messages are ignored, and
            // its uniqueIdentifier becomes the ErrorId.
            var exception = await Assert.ThrowsAsync<ServiceClientException>(() => Response("{\"response\":{},\"exception\":{\"uniqueIdentifier\":\"X1\"}}").DeserializeAndValidateResponseModel<Summary>(ValidationMode.IgnoreProcessMessages));
            Assert.Equal("X1", exception.ErrorId);
        }

        [Fact]
        public async Task AnswersThatAreNotJsonOrEmpty_FailTheCall()
        {
            // An HTML answer fails the call.
            await Assert.ThrowsAsync<ServiceClientException>(() => Response("<html/>", "text/html").DeserializeAndValidateResponseModel<Summary>());
            // An empty JSON object fails the call in the default mode.
            await Assert.ThrowsAsync<ServiceClientException>(() => Response("{}").DeserializeAndValidateResponseModel<Summary>());
        }
    }
}

using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Models.Services;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Reads and checks service responses.
    /// </summary>
    public static class HttpResponseMessageExtensions
    {
        #region Fields
        private static readonly string[] _canberraTimeZoneIds = { "Australia/Sydney", "AUS Eastern Standard Time" };
        #endregion

        #region Methods
        /// <summary>
        /// Whether the response's media type starts with the content type, ignoring case.
        /// </summary>
        public static bool IsContentType(this HttpResponseMessage response, string contentType)
        {
            return response.Content?.Headers.ContentType?.MediaType?.StartsWithIgnoreCase(contentType) == true;
        }

        /// <summary>
        /// Whether the response is JSON.
        /// </summary>
        /// <summary>
        /// Throws a ServiceClientException with the status code when the response is not a
        /// success.
        /// </summary>
        public static void Validate(this HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new ServiceClientException(response.StatusCode);
            }
        }

        public static bool IsContentTypeJson(this HttpResponseMessage response)
        {
            return response.IsContentType("application/json");
        }

        /// <summary>
        /// Returns the response body as text.
        /// </summary>
        public static async Task<string> GetResponseContent(this HttpResponseMessage response)
        {
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Reads the JSON body as a T; throws ServiceClientException when it is not JSON or empty.
        /// </summary>
        public static async Task<T> DeserializeAndValidate<T>(this HttpResponseMessage response)
        {
            if (!response.IsContentTypeJson())
            {
                throw new ServiceClientException(response.StatusCode);
            }

            var model = JsonConvert.DeserializeObject<T>(await response.GetResponseContent());
            if (model == null)
            {
                throw new ServiceClientException(response.StatusCode);
            }

            return model;
        }

        /// <summary>
        /// Reads the JSON body as a service response of T and checks it, throwing
        /// ServiceClientException when it is not JSON, is empty, reports an exception or has no
        /// Response, and, unless process messages are ignored, when it holds an error process
        /// message whose id is not one of the accepted ids. A response holding an accepted message
        /// may have no Response.
        /// </summary>
        /// <param name="response">The service response.</param>
        /// <param name="mode">Whether process messages are checked.</param>
        /// <param name="acceptedProcessMessageIds">Ids of error process messages that are not failures.</param>
        public static async Task<ResponseModel<T>> DeserializeAndValidateResponseModel<T>(this HttpResponseMessage response, ValidationMode mode = ValidationMode.OnlyValidateProcessMessages, string[] acceptedProcessMessageIds = null) where T : new()
        {
            var model = await response.DeserializeAndValidate<ResponseModel<T>>();

            if (!string.IsNullOrWhiteSpace(model.Exception?.UniqueIdentifier))
            {
                throw new ServiceClientException(response.StatusCode, model.Exception.UniqueIdentifier);
            }

            if (mode == ValidationMode.OnlyValidateProcessMessages)
            {
                var error = model.ProcessMessages?.FirstOrDefault(x => x.Severity == Severity.Error && (acceptedProcessMessageIds == null || !acceptedProcessMessageIds.Contains(x.Id)));
                if (error != null)
                {
                    throw new ServiceClientException(response.StatusCode, error.Id);
                }
            }

            var accepted = model.ProcessMessages?.Any(x => acceptedProcessMessageIds?.Contains(x.Id) == true) == true;
            if (model.Response == null && !accepted)
            {
                throw new ServiceClientException(response.StatusCode);
            }

            return model;
        }

        /// <summary>
        /// Returns the response's Date header in Canberra time; the current time when it has none.
        /// </summary>
        public static DateTime GetHeaderDateConvertedToCanberraTime(this HttpResponseMessage response)
        {
            var date = response.Headers.Date ?? DateTimeOffset.UtcNow;

            foreach (var id in _canberraTimeZoneIds)
            {
                try
                {
                    return TimeZoneInfo.ConvertTime(date, TimeZoneInfo.FindSystemTimeZoneById(id)).DateTime;
                }
                catch (TimeZoneNotFoundException)
                {
                }
            }

            return date.LocalDateTime;
        }
        #endregion
    }
    #endregion
}

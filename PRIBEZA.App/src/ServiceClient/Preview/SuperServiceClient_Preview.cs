/*
 * Answers the superannuation interface from embedded samples; only the summaries get a placeholder
 * filled in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Extensions;
using static PRIBEZA.App.Extensions.DateExtensions;
using System.Net.Http;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class SuperServiceClient_Preview : BaseServiceClient_Preview, ISuperServiceClient
    {
        public async Task<HttpResponseMessage> GetSuperannuationSummaries()
        {
            // EARLIER_FY_DATE is filled with today's date in ISO form.
            return await GetResponse("Super.superannuation_summaries.json", new Dictionary<string, string>
            {
                { "EARLIER_FY_DATE", DateUtilities.DateTime.Now.ToFormattedDateTime(DateTimeFormat.ISODate) }
            });
        }

        public async Task<HttpResponseMessage> GetTaskCodes()
        {
            // Task codes come back unchanged from a fixed sample.
            return await GetResponse($"Super.task_codes.json");
        }
    }
}

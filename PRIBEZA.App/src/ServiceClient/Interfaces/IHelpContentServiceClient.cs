using PRIBEZA.App.Services.Interfaces;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIBEZA.App.ServiceClient.Interfaces
{
    /// <summary>
    /// A generic interface to interact to help content datasource (carousels, full help content, etc)
    /// </summary>
    public interface IHelpContentServiceClient 
    {
        /// <summary>
        /// Gets the help configuration to indicate what content may be available
        /// </summary>
        Task<HttpResponseMessage> GetHelpConfiguration();

        /// <summary>
        /// Gets the named page
        /// </summary>
        /// <param name="fileName">Name of the file to be obtained</param>
        Task<HttpResponseMessage> GetHelpContent(string fileName);
    }
}

/*
 * Declares async operations to create a session from a cookie container or an access token, and to
 * clear it.
 */
using System.Net;
using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
	public interface ISessionService
	{
        Task Create(CookieContainer cookieContainer);
        Task Create(string accessToken);
        Task Clear();
	}
}

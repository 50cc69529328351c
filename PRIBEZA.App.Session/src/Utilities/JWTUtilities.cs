/*
 * Parses a JWT string without validating its signature or lifetime. Malformed input is logged and
 * gives null, so callers must check for null before reading claims.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using PRIBEZA.App.Session.Models;

namespace PRIBEZA.App.Session.Utilities
{
    internal static class JWTUtilities
    {
        internal static JwtSecurityToken ReadToken(string token)
        {
            try
            {
                // create the jwt security token hanlder
                var handler = new JwtSecurityTokenHandler();

                // return the token from the handler
                return handler.ReadJwtToken(token);
            }
            catch(System.Exception e)
            {
                ServiceUtilities.Logging.LogError(e);

                return null;
            }
        }
    }
}

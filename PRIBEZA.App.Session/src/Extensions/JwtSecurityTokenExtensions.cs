/*
 * Reads claim values from an already parsed JWT. Claim types are matched case-insensitively, and
 * an empty string rather than null is returned when nothing fits.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace PRIBEZA.App.Session.Extensions
{
    internal static class JWTSecurityTokenExtensions
    {
        internal static string GetClaimValue(this JwtSecurityToken token, string key)
        {
            return token.Claims?.FirstOrDefault(x => x.Type.ToLower() == key.ToLower())?.Value ?? string.Empty;
        }

        /// <summary>
        /// Needs at least five colon-separated parts in acr, and returns the first three characters
        /// of the fifth part upper-cased: a:b:c:d:xyz9 gives XYZ. Fewer parts, or a fifth part
        /// shorter than three, gives an empty string.
        /// </summary>
        internal static string GetIdentityProofingLevel(this JwtSecurityToken token)
        {
            var idpLevel = token.GetClaimValue("acr");

            if (!string.IsNullOrWhiteSpace(idpLevel))
            {
                var items = idpLevel.Split(':');
                if (items.Length > 4)
                {
                    var proofingLevel = items[4];

                    if (!string.IsNullOrWhiteSpace(proofingLevel) && proofingLevel.Length >= 3)
                    {
                        return proofingLevel.Substring(0, 3).ToUpperInvariant();
                    }
                }
            }

            return string.Empty;
        }
    }
}

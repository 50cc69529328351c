namespace PRIBEZA.App.Auth.Extensions
{
    using System.IdentityModel.Tokens.Jwt;
    using System.Linq;
    using PRIBEZA.App.Auth.Common;

    internal static class JwtSecurityTokenExtensions
    {
        /// <summary>
        /// The claim's value, matched without regard to case, or an empty string.
        /// </summary>
        internal static string GetClaimValue(this JwtSecurityToken token, string key)
            => token.Claims?.FirstOrDefault(x => x.Type.ToLower() == key.ToLower())?.Value ?? string.Empty;

        /// <summary>
        /// The identity proofing level from the fifth segment of the acr claim, for example
        /// "urn:id.example:tdif:acr:ip2:cl2" gives "IP2"; empty when there is none.
        /// </summary>
        internal static string GetIdentityStrength(this JwtSecurityToken token)
        {
            var items = token.GetClaimValue("acr").Split(':');
            if (items.Length > 4 && items[4].Length >= 3)
            {
                return items[4].Substring(0, 3).ToUpperInvariant();
            }

            return string.Empty;
        }

        /// <summary>
        /// IP1 is Basic, IP2 Standard and IP3 Strong; null for any other level.
        /// </summary>
        internal static IdentityStrengthType? GetIdentityStrengthType(this JwtSecurityToken token)
        {
            switch (token.GetIdentityStrength())
            {
                case "IP1":
                    return IdentityStrengthType.Basic;
                case "IP2":
                    return IdentityStrengthType.Standard;
                case "IP3":
                    return IdentityStrengthType.Strong;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The client the token was issued to.
        /// </summary>
        internal static string GetClientId(this JwtSecurityToken token)
            => token.GetClaimValue("client_id");
    }
}

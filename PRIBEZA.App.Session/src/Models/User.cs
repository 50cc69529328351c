using System.IdentityModel.Tokens.Jwt;
using PRIBEZA.App.Session.Extensions;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// The signed-in user, as the claims of the session's access token describe them.
    /// </summary>
    public class User
    {
        #region Constructor
        internal User(JwtSecurityToken token)
        {
            TFN = token?.GetClaimValue("tfn");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the user's tax file number, from the "tfn" claim.
        /// </summary>
        public string TFN { get; }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The values of one browser sign-in: they build the authorize query, and the state and
    /// verifier are checked and sent again when the result comes back.
    /// </summary>
    internal class AuthenticationContext
    {
        public string ClientId { get; set; }

        public string CodeChallenge { get; set; }

        public string CodeChallengeMethod { get; set; }

        public string CodeVerifier { get; set; }

        /// <summary>
        /// Asks the identity provider to sign the user in again (prompt=login).
        /// </summary>
        public bool ForceAuthentication { get; set; }

        /// <summary>
        /// The stored identity token, sent as the hint of who is expected to sign in.
        /// </summary>
        public string IdToken { get; set; }

        public string Nonce { get; set; }

        public string RedirectUri { get; set; }

        public string ResponseMode { get; set; }

        public string ResponseType { get; set; }

        /// <summary>
        /// Space separated scopes, already escaped for the query.
        /// </summary>
        public string Scope { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Renders the authorize query (without the leading '?'). The verifier is never sent.
        /// </summary>
        public override string ToString()
        {
            var parameters = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("client_id", Uri.EscapeDataString(ClientId ?? string.Empty)),
                new KeyValuePair<string, string>("response_type", Uri.EscapeDataString(ResponseType ?? string.Empty)),
                new KeyValuePair<string, string>("response_mode", Uri.EscapeDataString(ResponseMode ?? string.Empty)),
                new KeyValuePair<string, string>("redirect_uri", Uri.EscapeDataString(RedirectUri ?? string.Empty)),
                new KeyValuePair<string, string>("scope", Scope ?? string.Empty),
                new KeyValuePair<string, string>("state", Uri.EscapeDataString(State ?? string.Empty)),
                new KeyValuePair<string, string>("nonce", Uri.EscapeDataString(Nonce ?? string.Empty)),
                new KeyValuePair<string, string>("code_challenge", Uri.EscapeDataString(CodeChallenge ?? string.Empty)),
                new KeyValuePair<string, string>("code_challenge_method", Uri.EscapeDataString(CodeChallengeMethod ?? string.Empty))
            };

            if (ForceAuthentication)
            {
                parameters.Add(new KeyValuePair<string, string>("prompt", "login"));
            }

            if (!string.IsNullOrWhiteSpace(IdToken))
            {
                parameters.Add(new KeyValuePair<string, string>("id_token_hint", Uri.EscapeDataString(IdToken)));
            }

            return string.Join("&", parameters.Select(x => $"{x.Key}={x.Value}"));
        }
    }
}

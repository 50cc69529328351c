/*
 * Attribute that ties an environment value to its authenticated and unauthenticated host base
 * addresses; Environment.Production carries one.
 */
using System;

namespace PRIBEZA.App.Auth.Attributes
{
    internal class EnvironmentAttribute : Attribute
    {
        #region Constructor
        /// <summary>
        /// Both hosts default to empty strings, so a member that omits them gets empty values, not
        /// null.
        /// </summary>
        public EnvironmentAttribute(EnvironmentType type, string authenticatedHost = "", string unauthenticatedHost = "")
        {
            Type = type;

            AuthenticatedHost = authenticatedHost;
            UnauthenticatedHost = unauthenticatedHost;
        }
        #endregion

        #region Properties
        public string AuthenticatedHost { get; set; }
        public string UnauthenticatedHost { get; set; }

        internal EnvironmentType Type { get; set; }
        #endregion
    }
}

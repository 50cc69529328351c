/*
 * Attribute that holds the hosts and the codes-table base URL for one Environment enum member.
 * EnvironmentType, its companion enum, has Standard as its only member.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class EnvironmentAttribute : Attribute
    {
        /// <summary>
        /// Sets only UnauthenticatedHost. Type stays Standard, the enum's zero value, and the other
        /// strings stay null.
        /// </summary>
        public EnvironmentAttribute(string unauthenticatedHost = "")
        {
            UnauthenticatedHost = unauthenticatedHost;
        }

        /// <summary>
        /// Runs the one-argument constructor first, so UnauthenticatedHost is set there. Any string
        /// left out here arrives as an empty string, not null.
        /// </summary>
        public EnvironmentAttribute(EnvironmentType type, string authenticatedHost = "", string unauthenticatedHost = "", string codesTableBaseUrl = "")
            : this(unauthenticatedHost)
        {
            Type = type;
            AuthenticatedHost = authenticatedHost;
            CodesTableBaseUrl = codesTableBaseUrl;
        }

        public string AuthenticatedHost { get; set; }

        public string UnauthenticatedHost { get; set; }

        public EnvironmentType Type { get; set; }

        public string CodesTableBaseUrl { get; set; }
    }

    public enum EnvironmentType
    {
        Standard,
    }
}

/*
 * Attribute that names the remote-configuration parameter holding a feature's enabled flag and,
 * optionally, the one holding its minimum app version.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class RemoteConfigurationFeatureAttribute : Attribute
    {
        public RemoteConfigurationFeatureAttribute(Common.RemoteConfigurationParameter enabled)
        {
            Enabled = enabled;
        }

        public RemoteConfigurationFeatureAttribute(Common.RemoteConfigurationParameter enabled, Common.RemoteConfigurationParameter minimumAppVersion)
            : this(enabled)
        {
            MinimumAppVersion = minimumAppVersion;
        }

        public Common.RemoteConfigurationParameter Enabled { get; set; }

        /// <summary>
        /// Stays null unless the two-argument constructor is used, so readers must check it before
        /// use.
        /// </summary>
        public Common.RemoteConfigurationParameter? MinimumAppVersion { get; set; }


    }
}

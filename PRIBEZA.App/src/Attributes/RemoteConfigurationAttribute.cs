/*
 * Attribute that links its target to one RemoteConfigurationFeature value given at construction.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class RemoteConfigurationAttribute : Attribute
    {
        public RemoteConfigurationAttribute(Common.RemoteConfigurationFeature feature)
        {
            Feature = feature;
        }

        public Common.RemoteConfigurationFeature Feature { get; set; }
    }
}

/*
 * Attribute that gives a remote-configuration key and the value to fall back on for it.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class RemoteConfigurationParameterAttribute : Attribute
    {
        public RemoteConfigurationParameterAttribute(string key, object defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Key { get; set; }

        /// <summary>
        /// Typed as object so a constant of any kind can be given. Value types arrive boxed and
        /// must be cast back.
        /// </summary>
        public object DefaultValue { get; set; }
    }
}

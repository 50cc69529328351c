/*
 * The only level is Production, value 5, with its base location attached.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.HelpContent
{
    public enum ConfigurationLevel
    {
        [Environment("https://helpcontent.example/cdn/appcontent/ui/")]
        [Description("Production")]
        Production = 5
    }
}

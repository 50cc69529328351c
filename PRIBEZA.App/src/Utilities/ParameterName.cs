/*
 * Names event parameters, each with a Description that is the member name split into words,
 * lower-cased and underscore-joined. For example, AttachmentCount gives "attachment_count" and
 * Postcode gives "postcode".
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Utilities
{
    public enum ParameterName
    {
        [Description("action")]
        Action,

        [Description("attachment_count")]
        AttachmentCount,

        [Description("business_type")]
        BusinessType,

        [Description("client_type")]
        ClientType,

        [Description("count")]
        Count,

        [Description("feature")]
        Feature,

        [Description("industry_type")]
        IndustryType,

        [Description("name_type")]
        NameType,

        [Description("outcome")]
        Outcome,

        [Description("period")]
        Period,

        [Description("postcode")]
        Postcode,

        [Description("return_trip")]
        ReturnTrip,

        [Description("screen_class")]
        ScreenClass,

        [Description("screen_name")]
        ScreenName,

        [Description("size")]
        Size,

        [Description("source")]
        Source,

        [Description("state")]
        State,

        [Description("status")]
        Status,

        /// <summary>
        /// SubType splits into two words, giving "sub_type" rather than "subtype".
        /// </summary>
        [Description("sub_type")]
        SubType,

        [Description("time")]
        Time,

        /// <summary>
        /// Type is the last of 21 members, value 20, so appending after it leaves earlier values
        /// unchanged.
        /// </summary>
        [Description("type")]
        Type
    }
}

using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Rates
{
    /// <summary>
    /// Values run 0 to 9 in declaration order, so Auto is the default and an unset field reads as
    /// Auto. Add new members at the end to keep existing numbers. Education's description,
    /// "Tutoring and coaching", is the same text as BusinessCode.Tutor001's.
    /// </summary>
    public enum IndustryCode
    {
        /// <summary>
        /// Automotive
        /// </summary>
        [Description("Automotive")]
        Auto,

        /// <summary>
        /// Building and construction
        /// </summary>
        [Description("Building and construction")]
        Building,

        /// <summary>
        /// Food and dining
        /// </summary>
        [Description("Food and dining")]
        Food,

        /// <summary>
        /// Health and medicine
        /// </summary>
        [Description("Health and medicine")]
        Health,

        /// <summary>
        /// Home and garden
        /// </summary>
        [Description("Home and garden")]
        Home,

        /// <summary>
        /// Personal care and services
        /// </summary>
        [Description("Personal care and services")]
        Personal,

        /// <summary>
        /// Printing services
        /// </summary>
        [Description("Printing services")]
        Printing,

        /// <summary>
        /// Retail trade
        /// </summary>
        [Description("Retail trade")]
        Retail,

        /// <summary>
        /// Transport, postal and warehousing
        /// </summary>
        [Description("Transport, postal and warehousing")]
        Transport,

        /// <summary>
        /// Tutoring and coaching
        /// </summary>
        [Description("Tutoring and coaching")]
        Education
    }
}

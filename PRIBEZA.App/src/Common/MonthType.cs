/*
 * Enum of calendar months, each with display text in a Description attribute.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Common
{
    public enum MonthType
    {
        /// <summary>
        /// None is 0, so an unset MonthType shows the "Select month" prompt. January to December
        /// then take 1 to 12, matching calendar month numbers, so (MonthType)3 is March.
        /// </summary>
        [Description("Select month")]
        None,

        [Description("January")]
        January,

        [Description("February")]
        February,

        [Description("March")]
        March,

        [Description("April")]
        April,

        [Description("May")]
        May,

        [Description("June")]
        June,

        [Description("July")]
        July,
        
        [Description("August")]
        August,

        [Description("September")]
        September,

        [Description("October")]
        October,

        [Description("November")]
        November,

        [Description("December")]
        December,

    }
}

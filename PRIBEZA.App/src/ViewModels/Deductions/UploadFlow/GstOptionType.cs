/*
 * GST registration choice with display labels; NotSelected is zero, so a fresh value means no
 * choice has been made.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public enum GstOptionType
    {
        [Description("Not Selected")]
        NotSelected,

        [Description("All of the year")]
        AllOfTheYear,

        [Description("Part of the year")]
        PartOfTheYear,

        [Description("None of the year")]
        NoneOfTheYear
    }
}

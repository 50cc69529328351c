/*
 * Single notification group, numbered from 1, so zero matches no member.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Services.Interfaces
{
    public enum NotificationGroupType
    {
        [Description("myDeductions")]
        myDeductions = 1
    }
}

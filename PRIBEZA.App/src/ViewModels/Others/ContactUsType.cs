/*
 * Contact channels offered; VisitUs is zero, the default, and there are seven members.
 */
namespace PRIBEZA.App.ViewModels.Others
{
    public enum ContactUsType
    {
        VisitUs,
        PRIBEZATipOff,
        PhoneUs,
        Facebook,
        Twitter,
        LinkedIn,
        PRIBEZACommunity
    }
}

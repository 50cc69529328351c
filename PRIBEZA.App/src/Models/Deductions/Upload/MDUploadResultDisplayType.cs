/*
 * Upload result display kinds, numbered implicitly from 0, so inserting a member mid-list shifts
 * every later number.
 */
namespace PRIBEZA.App.Models.Deductions.Upload
{
    public enum MDUploadResultDisplayType
    {
        Default,
        AppOutOfDate,
        HTMLResponse,
        SOAPResponse,
        UnableToConnect,
        UnableToUpload,
        AuthenticationExpired,
        AlreadyLodged,
        AlreadyUploaded,
        Sucessful,
        UnableToVerifyIdentity,
        MyGovNotLinked,
        NotLoggedIn
    }
}

/*
 * Result content kinds: Default, HTML and PlainText, numbered 0 to 2.
 */
namespace PRIBEZA.App.Models.Deductions.Upload
{
    public enum MDUploadResultContentType
    {
        Default,
        HTML,
        PlainText
    }
}

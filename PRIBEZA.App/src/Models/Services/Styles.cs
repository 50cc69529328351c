/*
 * Lists the text styles: heading, subheading, normal text and link.
 */
namespace PRIBEZA.App.Models.Services
{
    public enum Styles
    {
        Heading,
        Subheading,
        Normal,
        Link
    }
}

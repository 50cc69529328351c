/*
 * Alert action styles: Default (0) and Destructive (1).
 */
namespace PRIBEZA.App.Models
{
    public enum AlertActionStyle
    {
        Default,
        Destructive
    }
}

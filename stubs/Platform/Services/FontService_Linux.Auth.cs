// Stands in for PRIBEZA.App.Auth.Droid's FontService: Auth's side of the font stand-in, the same
// names and sizes.
namespace PRIBEZA.App.Linux.Services
{
    public partial class FontService_Linux : Auth.Services.Interfaces.IFontService
    {
    }
}

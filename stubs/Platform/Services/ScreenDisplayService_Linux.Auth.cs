// Stands in for PRIBEZA.App.Auth.Droid's ScreenDisplayService: Auth's side of the screen stand-in,
// no insets.
namespace PRIBEZA.App.Linux.Services
{
    public partial class ScreenDisplayService_Linux : Auth.Services.Interfaces.IScreenDisplayService
    {
    }
}

// Stands in for 003's ScreenDisplayService: Auth's side of the screen stand-in, no insets.
namespace PRIBEZA.App.Linux.Services
{
    public partial class ScreenDisplayService_Linux : Auth.Services.Interfaces.IScreenDisplayService
    {
    }
}

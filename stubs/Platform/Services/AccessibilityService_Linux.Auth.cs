// Stands in for PRIBEZA.App.Auth.Droid's AccessibilityService: Auth's side of the accessibility
// stand-in.
namespace PRIBEZA.App.Linux.Services
{
    public partial class AccessibilityService_Linux : Auth.Services.Interfaces.IAccessiblityService
    {
    }
}

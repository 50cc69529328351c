/*
 * Supplies the default regular and semibold system font names, and the size for a Xamarin.Forms
 * NamedSize.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Services.Interfaces 
{
    public interface IFontService
    {
        string DefaultSystemFontRegularName { get; }
        string DefaultSystemFontSemiBoldName { get; }
        double GetNamedSize(NamedSize size);
    }
}

using FFImageLoading.Svg.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// Auth's SVG image view (drawn by the platform renderer).
    /// </summary>
    internal class CustomSvgCachedImage : SvgCachedImage
    {
    }
}

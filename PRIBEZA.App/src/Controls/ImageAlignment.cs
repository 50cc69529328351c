/*
 * Where an image sits: left or top.
 */
namespace PRIBEZA.App.Controls
{
    public enum ImageAlignment
    {
        Left,
        Top
    }
}

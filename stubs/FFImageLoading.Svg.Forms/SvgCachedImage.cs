// Stand-in for FFImageLoading.Svg.Forms (package not served here): the SVG image view and the
// source that names an embedded SVG resource. The source is held, not rendered.
using System.IO;
using System.Reflection;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    /// <summary>
    /// A view showing an SVG image.
    /// </summary>
    public class SvgCachedImage : CachedImage
    {
    }

    /// <summary>
    /// An SVG image read from an embedded resource.
    /// </summary>
    public class SvgImageSource : StreamImageSource
    {
        private SvgImageSource(string resourceName, Assembly assembly)
        {
            ResourceName = resourceName;
            Assembly = assembly;
            Stream = token => System.Threading.Tasks.Task.FromResult<Stream>(assembly.GetManifestResourceStream(resourceName));
        }

        /// <summary>
        /// The name of the embedded resource.
        /// </summary>
        public string ResourceName { get; }

        /// <summary>
        /// The assembly that holds the resource.
        /// </summary>
        public Assembly Assembly { get; }

        /// <summary>
        /// Creates a source for an embedded SVG; without an assembly, the caller's is used.
        /// </summary>
        public static SvgImageSource FromResource(string resource, Assembly resolvingAssembly = null)
        {
            return new SvgImageSource(resource, resolvingAssembly ?? Assembly.GetCallingAssembly());
        }
    }
}

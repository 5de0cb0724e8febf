// Stand-in for XNA 3.1: back buffer settings, the adapter and its display mode (no real hardware).
namespace Microsoft.Xna.Framework.Graphics
{
    public class PresentationParameters
    {
        internal PresentationParameters()
        {
        }

        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
    }

    public class GraphicsAdapter
    {
        internal GraphicsAdapter()
        {
        }

        /// <summary>
        /// This always reports a Color-format mode, whatever the real display uses, and it has no
        /// size; XNA reads the adapter's actual mode.
        /// </summary>
        public DisplayMode CurrentDisplayMode { get { return new DisplayMode(SurfaceFormat.Color); } }

        /// <summary>The headless device supports no multisampling.</summary>
        public bool CheckDeviceMultiSampleType(DeviceType deviceType, SurfaceFormat surfaceFormat, bool isFullScreen, MultiSampleType sampleType, out int qualityLevels)
        {
            qualityLevels = 0;
            return false;
        }
    }

    public struct DisplayMode
    {
        readonly SurfaceFormat format;

        internal DisplayMode(SurfaceFormat format)
        {
            this.format = format;
        }

        public SurfaceFormat Format { get { return format; } }
    }
}

// Stand-in for XNA 3.1: device, surface and buffer enums (only the members the game names).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SurfaceFormat
    {
        Color,
        Vector2
    }

    public enum DepthFormat
    {
        Depth24,
        Depth24Stencil8
    }

    public enum MultiSampleType
    {
        None,
        TwoSamples
    }

    public enum DeviceType
    {
        Hardware
    }

    public enum ShaderProfile
    {
        PS_3_0,
        VS_3_0
    }

    public enum BufferUsage
    {
        None
    }

    public enum PrimitiveType
    {
        LineList,
        TriangleList,
        TriangleStrip
    }
}

// Stand-in for XNA 3.1: the render state enums (only the members the game names).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// These are numbered from 0 here; XNA's render state enums carry the Direct3D values, which
    /// start at 1.
    /// </summary>
    public enum Blend
    {
        Zero,
        One,
        SourceColor,
        InverseSourceColor,
        SourceAlpha,
        InverseSourceAlpha,
        DestinationAlpha,
        InverseDestinationAlpha,
        DestinationColor,
        InverseDestinationColor,
        SourceAlphaSaturation,
        BothSourceAlpha,
        BothInverseSourceAlpha,
        BlendFactor,
        InverseBlendFactor
    }

    public enum BlendFunction
    {
        Add,
        Subtract,
        ReverseSubtract,
        Min,
        Max
    }

    public enum CullMode
    {
        None,
        CullClockwiseFace,
        CullCounterClockwiseFace
    }

    public enum FillMode
    {
        Solid,
        WireFrame
    }
}

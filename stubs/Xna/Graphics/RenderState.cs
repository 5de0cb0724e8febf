// Stand-in for XNA 3.1: render and sampler state. The values are kept but change nothing (nothing is drawn).
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderState
    {
        /// <summary>
        /// Every property starts at its type's default (false, 0 or the first enum member), so
        /// CullMode starts at None and DepthBufferEnable at false; XNA starts with
        /// counter-clockwise culling and the depth buffer on.
        /// </summary>
        internal RenderState()
        {
        }

        public bool AlphaBlendEnable { get; set; }
        public BlendFunction AlphaBlendOperation { get; set; }
        public bool AlphaTestEnable { get; set; }
        public Color BlendFactor { get; set; }
        public BlendFunction BlendFunction { get; set; }
        public CullMode CullMode { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public Blend DestinationBlend { get; set; }
        public FillMode FillMode { get; set; }
        public Blend SourceBlend { get; set; }
    }

    public class SamplerState
    {
        internal SamplerState()
        {
        }

        public float MipMapLevelOfDetailBias { get; set; }
    }

    /// <summary>Sampler states by index, created on first use.</summary>
    public class SamplerStateCollection
    {
        readonly Dictionary<int, SamplerState> states = new Dictionary<int, SamplerState>();

        internal SamplerStateCollection()
        {
        }

        /// <summary>
        /// Any int index, even a negative one, gets its own state here; XNA has a fixed set of
        /// sampler slots.
        /// </summary>
        public SamplerState this[int index]
        {
            get
            {
                SamplerState state;
                if (!states.TryGetValue(index, out state))
                {
                    state = new SamplerState();
                    states[index] = state;
                }
                return state;
            }
        }
    }

    /// <summary>Textures bound to the sampler slots.</summary>
    public class TextureCollection
    {
        readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();

        internal TextureCollection()
        {
        }

        public Texture2D this[int index]
        {
            get
            {
                Texture2D texture;
                textures.TryGetValue(index, out texture);
                return texture;
            }
            set { textures[index] = value; }
        }
    }
}

// Stand-in for XNA 3.1: an effect. It draws nothing; any parameter or technique name gives an object
// (created on first use), and there is always a current technique.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect
    {
        readonly EffectParameterCollection parameters = new EffectParameterCollection();
        readonly EffectTechniqueCollection techniques = new EffectTechniqueCollection();

        internal Effect()
        {
            CurrentTechnique = techniques[""];
        }

        public EffectParameterCollection Parameters { get { return parameters; } }
        public EffectTechniqueCollection Techniques { get { return techniques; } }
        public EffectTechnique CurrentTechnique { get; set; }

        public void Begin()
        {
        }

        public void CommitChanges()
        {
        }

        public void End()
        {
        }
    }

    /// <summary>Shared effect parameters (the game only passes null).</summary>
    public class EffectPool
    {
        internal EffectPool()
        {
        }
    }
}

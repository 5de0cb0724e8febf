// Stand-in for XNA 3.1: effect techniques and passes (Begin/End do nothing).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class EffectTechnique
    {
        readonly EffectPassCollection passes = new EffectPassCollection();

        internal EffectTechnique()
        {
        }

        public EffectPassCollection Passes { get { return passes; } }
    }

    /// <summary>Techniques by name; an unknown name gives a new technique, never null.</summary>
    public class EffectTechniqueCollection
    {
        readonly Dictionary<string, EffectTechnique> byName = new Dictionary<string, EffectTechnique>();

        internal EffectTechniqueCollection()
        {
        }

        public EffectTechnique this[string name]
        {
            get
            {
                EffectTechnique technique;
                // An unknown name is stored and returned as a new technique in this stub, unlike
                // XNA, which returns null for a technique name the effect lacks.
                if (!byName.TryGetValue(name, out technique))
                {
                    technique = new EffectTechnique();
                    byName[name] = technique;
                }
                return technique;
            }
        }
    }

    public class EffectPass
    {
        internal EffectPass()
        {
        }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    /// <summary>A technique's passes: one at first; indexing past the end adds passes up to that index.</summary>
    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        readonly List<EffectPass> passes = new List<EffectPass> { new EffectPass() };

        internal EffectPassCollection()
        {
        }

        public EffectPass this[int index]
        {
            get
            {
                while (passes.Count <= index) passes.Add(new EffectPass());
                return passes[index];
            }
        }

        public IEnumerator<EffectPass> GetEnumerator()
        {
            return passes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

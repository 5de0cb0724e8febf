// Stand-in for XNA 3.1: effect parameters. SetValue takes the value and does nothing with it.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class EffectParameter
    {
        /// <summary>Element count of a parameter seen as an array (the bloom sample tables hold 15).</summary>
        const int ElementCount = 15;

        EffectParameterCollection elements;

        internal EffectParameter()
        {
        }

        /// <summary>
        /// Any parameter gives 15 elements, scalars too, whereas XNA gives the array length the
        /// shader declares.
        /// </summary>
        public EffectParameterCollection Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new EffectParameterCollection();
                    for (int i = 0; i < ElementCount; i++) elements.Add(new EffectParameter());
                }
                return elements;
            }
        }

        /// <summary>
        /// Each SetValue overload throws its argument away, whereas XNA stores the value in the
        /// effect for later draws.
        /// </summary>
        public void SetValue(bool value)
        {
        }

        public void SetValue(int value)
        {
        }

        public void SetValue(float value)
        {
        }

        public void SetValue(float[] value)
        {
        }

        public void SetValue(Vector2 value)
        {
        }

        public void SetValue(Vector2[] value)
        {
        }

        public void SetValue(Vector3 value)
        {
        }

        public void SetValue(Vector4 value)
        {
        }

        public void SetValue(Matrix value)
        {
        }

        public void SetValue(Matrix[] value)
        {
        }

        public void SetValue(Texture2D value)
        {
        }
    }

    /// <summary>Parameters by name; an unknown name gives a new parameter, never null.</summary>
    public class EffectParameterCollection
    {
        readonly List<EffectParameter> list = new List<EffectParameter>();
        readonly Dictionary<string, EffectParameter> byName = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection()
        {
        }

        public int Count { get { return list.Count; } }

        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                // XNA returns null for an unknown name, but here a new parameter is made and kept
                // under that name.
                if (!byName.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter();
                    byName[name] = parameter;
                    list.Add(parameter);
                }
                return parameter;
            }
        }

        internal void Add(EffectParameter parameter)
        {
            list.Add(parameter);
        }
    }
}

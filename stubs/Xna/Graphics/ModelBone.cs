// Stand-in for XNA 3.1: a model bone and the model's bone list (by index or by name).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public class ModelBone
    {
        internal ModelBone(int index, string name, ModelBone parent, Matrix transform)
        {
            Index = index;
            Name = name;
            Parent = parent;
            Transform = transform;
        }

        public int Index { get; private set; }
        /// <summary>
        /// Name, Transform and Parent are public in XNA, but here only code in this assembly can
        /// reach them.
        /// </summary>
        internal string Name { get; private set; }
        /// <summary>Transform relative to the parent bone.</summary>
        internal Matrix Transform { get; set; }
        internal ModelBone Parent { get; private set; }
    }

    public class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones)
            : base(bones)
        {
        }

        public ModelBone this[string boneName]
        {
            get
            {
                foreach (ModelBone bone in this)
                {
                    if (bone.Name == boneName) return bone;
                }
                throw new KeyNotFoundException("The model has no bone named \"" + boneName + "\".");
            }
        }
    }
}

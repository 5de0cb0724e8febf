// Stand-in for XNA 3.1: a loaded model: its bones (relative transforms, absolutes through the
// parents), its meshes with their bounding spheres, and Tag (the XSI animation data, if any).
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Model
    {
        internal Model(List<ModelBone> bones, List<ModelMesh> meshes)
        {
            Bones = new ModelBoneCollection(bones);
            Meshes = new ModelMeshCollection(meshes);
        }

        public ModelBoneCollection Bones { get; private set; }
        public ModelMeshCollection Meshes { get; private set; }
        public object Tag { get; set; }

        /// <summary>Writes each bone's absolute transform (its own times its parents', root last).</summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
            {
                ModelBone bone = Bones[i];
                destinationBoneTransforms[i] = bone.Parent == null
                    ? bone.Transform
                    : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
            }
        }
    }
}

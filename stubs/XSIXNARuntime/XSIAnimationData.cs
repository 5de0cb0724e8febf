// Stand-in for the XSI runtime: the animation data that a model carries in Model.Tag. It holds the
// model's clips by name, in file order. Placeholder models carry no skinning, so the bone
// transforms are left as they are and BoneTransforms is empty.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XSIXNARuntime
{
    public class XSIAnimationData
    {
        internal XSIAnimationData(IEnumerable<XSIAnimationContent> clips)
        {
            RuntimeAnimationContentDictionary = new Dictionary<string, XSIAnimationContent>();
            foreach (XSIAnimationContent clip in clips)
                RuntimeAnimationContentDictionary.Add(clip.Name, clip);
            BoneTransforms = new Matrix[0];
        }

        public Dictionary<string, XSIAnimationContent> RuntimeAnimationContentDictionary { get; private set; }
        public Matrix[] BoneTransforms { get; private set; }

        public void ResolveBones(Model model)
        {
        }

        public void ComputeBoneTransforms(Matrix[] transforms)
        {
        }
    }
}

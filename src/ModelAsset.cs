using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using XSIXNARuntime;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3DSTG
{
    public class ModelAsset 
    {
        // Model 
        public List<XSIAnimationContent> Animations;
        public Model CrosswalkModel;
        public int AnimationIndex;
        public int OldAnimationIndex;
        public string FilePath;

        /// <summary>
        /// Constructor that initializes a ModelAsset from setup parameters.
        /// </summary>
        /// <param name="AssetPath"> Path to .xnb </param>
        public ModelAsset(string AssetPath, ContentManager content)
        {
            // FilePath is set only after loading, so if the load throws, no path is recorded.
            LoadContent(AssetPath, content);
            FilePath = AssetPath;
        }

        /// <summary>
        /// Method that loads model data and animations.
        /// </summary>
        /// <param name="AssetPath"> Path to the model asset </param>
        public void LoadContent(string AssetPath, ContentManager content)
        {
            CrosswalkModel = content.Load<Model>(AssetPath);
		    Animations = new List<XSIAnimationContent>();
            // When the model carries no XSI animation data, Animations stays empty rather than
            // null, so callers can iterate it safely.
            if (CrosswalkModel.Tag is XSIAnimationData)
            {
                
                XSIAnimationData xsiAnimationData = (XSIAnimationData)CrosswalkModel.Tag;

                foreach (KeyValuePair<string, XSIAnimationContent> item in xsiAnimationData.RuntimeAnimationContentDictionary)
                {
                    // Each clip is bound to this model's bones before it is stored, so every entry
                    // in Animations can drive this model.
                    item.Value.BindModelBones(CrosswalkModel);
                    Animations.Add(item.Value);
                }
                // Bones are resolved once, after all clips have been bound.
                xsiAnimationData.ResolveBones(CrosswalkModel);
            }
        }
    }
}

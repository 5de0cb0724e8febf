// Stand-in, not XNA: reads the placeholder model format (one item a line; '#' comments):
//   bone NAME PARENT [tx ty tz]   mesh NAME BONEINDEX cx cy cz radius   clip NAME SECONDS
// Clips, if any, become an XSIXNARuntime.XSIAnimationData in Model.Tag, in file order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using XSIXNARuntime;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Lines are read in file order, so a bone's PARENT and a mesh's BONEINDEX must point at a bone
    /// line already read, and a negative PARENT makes a root; a line with an unknown first word is
    /// skipped.
    /// </summary>
    internal static class ModelLoader
    {
        internal static Model Read(string path, GraphicsDevice device)
        {
            List<ModelBone> bones = new List<ModelBone>();
            List<ModelMesh> meshes = new List<ModelMesh>();
            List<XSIAnimationContent> clips = new List<XSIAnimationContent>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                switch (w[0])
                {
                    case "bone":
                        int parent = int.Parse(w[2], CultureInfo.InvariantCulture);
                        Matrix transform = w.Length >= 6
                            ? Matrix.CreateTranslation(F(w[3]), F(w[4]), F(w[5]))
                            : Matrix.Identity;
                        bones.Add(new ModelBone(bones.Count, w[1], parent < 0 ? null : bones[parent], transform));
                        break;
                    case "mesh":
                        ModelBone bone = bones[int.Parse(w[2], CultureInfo.InvariantCulture)];
                        BoundingSphere sphere = new BoundingSphere(new Vector3(F(w[3]), F(w[4]), F(w[5])), F(w[6]));
                        meshes.Add(new ModelMesh(device, w[1], bone, sphere));
                        break;
                    case "clip":
                        clips.Add(new XSIAnimationContent(w[1], TimeSpan.FromSeconds(double.Parse(w[2], CultureInfo.InvariantCulture))));
                        break;
                }
            }
            Model model = new Model(bones, meshes);
            if (clips.Count > 0) model.Tag = new XSIAnimationData(clips);
            return model;
        }

        static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}

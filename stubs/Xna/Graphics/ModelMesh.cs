// Stand-in for XNA 3.1: a model mesh (name, parent bone, bounding sphere, one part with one
// BasicEffect) and the mesh, part and effect lists. Drawing does nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public class ModelMesh
    {
        internal ModelMesh(GraphicsDevice device, string name, ModelBone parentBone, BoundingSphere boundingSphere)
        {
            Name = name;
            ParentBone = parentBone;
            BoundingSphere = boundingSphere;
            // Whatever the model, the vertex buffer here is zero bytes and the index buffer is
            // empty; in XNA they hold the mesh's geometry.
            VertexBuffer = new VertexBuffer(device, 0, BufferUsage.None);
            IndexBuffer = new IndexBuffer();
            List<Effect> effects = new List<Effect>();
            effects.Add(new BasicEffect(device, null));
            Effects = new ModelEffectCollection(effects);
            List<ModelMeshPart> parts = new List<ModelMeshPart>();
            parts.Add(new ModelMeshPart(device, effects, 0));
            MeshParts = new ModelMeshPartCollection(parts);
        }

        public string Name { get; private set; }
        public ModelBone ParentBone { get; private set; }
        public BoundingSphere BoundingSphere { get; private set; }
        public ModelMeshPartCollection MeshParts { get; private set; }
        public ModelEffectCollection Effects { get; private set; }
        public VertexBuffer VertexBuffer { get; private set; }
        public IndexBuffer IndexBuffer { get; private set; }

        public void Draw()
        {
        }
    }

    public class ModelMeshPart
    {
        readonly IList<Effect> meshEffects;
        readonly int index;

        internal ModelMeshPart(GraphicsDevice device, IList<Effect> meshEffects, int index)
        {
            this.meshEffects = meshEffects;
            this.index = index;
            VertexDeclaration = new VertexDeclaration(device, new VertexElement[0]);
        }

        /// <summary>The part's effect; setting it also changes the mesh's Effects, as in XNA.</summary>
        public Effect Effect
        {
            get { return meshEffects[index]; }
            set { meshEffects[index] = value; }
        }

        public VertexDeclaration VertexDeclaration { get; private set; }
        /// <summary>
        /// BaseVertex, NumVertices, PrimitiveCount, StartIndex, StreamOffset and VertexStride are
        /// never set, so they always read 0, unlike XNA, where they come from the loaded model.
        /// </summary>
        public int BaseVertex { get; private set; }
        public int NumVertices { get; private set; }
        public int PrimitiveCount { get; private set; }
        public int StartIndex { get; private set; }
        public int StreamOffset { get; private set; }
        public int VertexStride { get; private set; }
    }

    public class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes)
            : base(meshes)
        {
        }
    }

    public class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts)
            : base(parts)
        {
        }
    }

    public class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects)
            : base(effects)
        {
        }
    }
}

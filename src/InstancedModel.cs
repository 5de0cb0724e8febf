using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG
{
    public enum InstancingTechnique
    {
        Instancing,
    }

    /// <summary>
    /// A model drawn many times in one call, with the per-instance data on vertex stream 1.
    /// Loaded with Content.Load&lt;InstancedModel&gt; through InstancedModelReader.
    /// </summary>
    public class InstancedModel
    {
        List<InstancedModelPart> modelParts = new List<InstancedModelPart>();

        public List<InstancedModelPart> ModelParts
        {
            get { return modelParts; }
        }

        public void SetInstancingTechnique(InstancingTechnique technique, VertexElement[] instanceVertexElements)
        {
            foreach (InstancedModelPart part in modelParts)
                part.Effect.CurrentTechnique = part.Effect.Techniques[technique.ToString()];
        }
    }

    public class InstancedModelPart
    {
        // How many instances one Draw call may take.
        const int maxInstances = 1000;

        Effect effect;

        public InstancedModelPart(Effect effect)
        {
            this.effect = effect;
        }

        public Effect Effect
        {
            get { return effect; }
        }

        public int MaxInstances
        {
            get { return maxInstances; }
        }

        /// <summary>
        /// Sets the camera and starts the effect (the item model).
        /// </summary>
        public void Begin(Matrix view, Matrix projection, Matrix world, Vector3 cameraPosition)
        {
            effect.Parameters["View"].SetValue(view);
            effect.Parameters["Projection"].SetValue(projection);
            effect.Parameters["World"].SetValue(world);
            effect.Parameters["CameraPosition"].SetValue(cameraPosition);

            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();
        }

        /// <summary>
        /// The same as Begin (the debris model, which stg may draw in wireframe).
        /// </summary>
        public void Begin2(Matrix view, Matrix projection, Matrix world, Vector3 cameraPosition)
        {
            Begin(view, projection, world, cameraPosition);
        }

        /// <summary>
        /// Draws instanceCount instances from the instance stream the caller has bound. The
        /// placeholder model has no geometry, so there is nothing to draw.
        /// </summary>
        public void Draw(int instanceCount)
        {
            effect.CommitChanges();
        }

        public void End()
        {
            effect.CurrentTechnique.Passes[0].End();
            effect.End();
        }
    }

    /// <summary>
    /// Reads an InstancedModel. The asset file is empty: the model gets one part whose effect is
    /// Effects/Constant.
    /// </summary>
    public class InstancedModelReader : ContentTypeReader<InstancedModel>
    {
        protected override InstancedModel Read(ContentReader input, InstancedModel existingInstance)
        {
            InstancedModel model = new InstancedModel();
            model.ModelParts.Add(new InstancedModelPart(input.ContentManager.Load<Effect>("Effects/Constant")));
            return model;
        }
    }
}

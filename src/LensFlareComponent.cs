using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG
{
    /// <summary>
    /// Lens flare of the background sky. stg hands it the background view and projection every
    /// frame; it has no flare textures and draws nothing.
    /// </summary>
    public class LensFlareComponent : DrawableGameComponent
    {
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        public LensFlareComponent(Game game)
            : base(game)
        { }

        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }

        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }
    }
}

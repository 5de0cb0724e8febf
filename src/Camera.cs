using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace _3DSTG
{
    /// <summary>
    /// The game camera. The eye and look-at point come from the camera rig (bones "cam" and
    /// "camlookat", read into stg.Position and stg.Interest in LoadContent). The stage rotation
    /// stg.camerarotation (degrees) turns the play plane about the X axis; ypr holds that turn,
    /// view follows it and view2 does not.
    /// </summary>
    public class Camera
    {
        public Matrix world;
        public Matrix view;
        /// <summary>
        /// View without the stage rotation, for the background when unrotatebg is on.
        /// </summary>
        public Matrix view2;
        public Matrix projection;
        /// <summary>
        /// World matrix applied after every gameplay object's translation.
        /// </summary>
        public Matrix gamematrix;
        /// <summary>
        /// Stage rotation about X. Turns play-plane offsets into game space, so
        /// Transform(UnitZ, ypr) is the current forward axis.
        /// </summary>
        public Matrix ypr;
        public Matrix mvpppt;

        // Written by stg.DrawCamera from the camera rig's meshes (up, position, look-at).
        public Matrix cameraPositionMatrix;
        public Matrix cameraLookAtMatrix;
        public Matrix cameraUpMatrix;

        public Viewport viewport;

        /// <summary>
        /// Rig eye position. Read by LoadContent before load, so it starts at the
        /// stg.Initialize default (0, 2, 20).
        /// </summary>
        public Vector3 cameraPosition = new Vector3(0, 2, 20);
        public Vector3 camerapos = new Vector3(0, 2, 20);
        public Vector3 lookatpos = Vector3.Zero;
        public Vector3 frontDirection = new Vector3(0, 0, -1);
        public Vector3 sideDirection = new Vector3(-1, 0, 0);
        public Vector3 xsiCameraLookAtPositionrot = Vector3.Zero;

        public float aspectRatio = (float)stg.DISPLAYWIDTH / stg.DISPLAYHEIGHT;

        // デバッグカメラ (arc and rotation in degrees)
        public float cameraArc = 0;
        public float cameraRotation = 0;
        public float cameraDistance;
        public float cammoveratio = 0.5f;

        /// <summary>
        /// Vertical field of view in degrees of the gameplay and background projections.
        /// </summary>
        public float perspectiveratio = 45;
        public float perspectiveratiobg = 90;

        // 画面揺れ: the view shakes by quakepower while quakecnt counts down.
        public int quakecnt = 0;
        public float quakepower = 0;
        // ブラー: blurcnt counts down; blurpower, blurx, blury are read by the bloom pass.
        public int blurcnt = 0;
        public float blurpower = 0;
        public float blurx = 0.5f;
        public float blury = 0.5f;

        public bool Isinwater = false;

        public Camera()
        {
            world = Matrix.Identity;
            gamematrix = Matrix.Identity;
            ypr = Matrix.Identity;
            mvpppt = Matrix.Identity;
            cameraDistance = Vector3.Distance(camerapos, lookatpos);
            view = Matrix.CreateLookAt(camerapos, lookatpos, Vector3.Up);
            view2 = view;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(perspectiveratio), aspectRatio, 0.1f, 3000f);
        }

        /// <summary>
        /// Called once in LoadContent, after the rig has been read into stg.Position and
        /// stg.Interest. stg.DrawCamera reads the rig's meshes into the three camera matrices;
        /// the up mesh gives the view's up direction.
        /// </summary>
        public void load(ContentManager content)
        {
            stg.DrawCamera(stg.LightsAndCam.CrosswalkModel);
            cameraPosition = cameraPositionMatrix.Translation;
            reset();
        }

        /// <summary>
        /// Back to the rig's eye and look-at point, the default field of view, and no debug
        /// orbit. Shake and blur keep running.
        /// </summary>
        public void reset()
        {
            camerapos = stg.Position;
            lookatpos = stg.Interest;
            perspectiveratio = stg.FieldOfView;
            cameraArc = 0;
            cameraRotation = 0;
            cameraDistance = Vector3.Distance(camerapos, lookatpos);
        }

        /// <summary>
        /// Builds this frame's matrices. The debug orbit (arc, rotation, distance) only applies
        /// while stg.debugcamera is on.
        /// </summary>
        public void draw()
        {
            ypr = Matrix.CreateFromYawPitchRoll(0, MathHelper.ToRadians(-stg.camerarotation), 0);

            Vector3 eye = camerapos;
            if (stg.debugcamera)
            {
                eye = lookatpos + Vector3.Transform(Vector3.Normalize(camerapos - lookatpos) * cameraDistance,
                    Matrix.CreateRotationX(MathHelper.ToRadians(-cameraArc)) * Matrix.CreateRotationY(MathHelper.ToRadians(cameraRotation)));
            }

            frontDirection = Vector3.Normalize(lookatpos - eye);
            sideDirection = Vector3.Normalize(new Vector3(frontDirection.Z, 0, -frontDirection.X));

            // 揺れ: eye and look-at move together. The QUAKEFX option scales it, 0 turns it off.
            Vector3 quake = Vector3.Zero;
            if (quakecnt > 0)
            {
                quake = new Vector3(stg.getrndfminus(), stg.getrndfminus(), 0) * (quakepower * stg.saveData.camerafx);
            }

            Vector3 up = Vector3.Normalize(cameraUpMatrix.Translation - cameraPositionMatrix.Translation);

            world = Matrix.Identity;
            gamematrix = Matrix.Identity;
            view2 = Matrix.CreateLookAt(eye + quake, lookatpos + quake, up);
            view = Matrix.CreateLookAt(Vector3.Transform(eye + quake, ypr), Vector3.Transform(lookatpos + quake, ypr), Vector3.TransformNormal(up, ypr));
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(perspectiveratio), aspectRatio, 0.1f, 3000f);

            xsiCameraLookAtPositionrot = Vector3.Transform(lookatpos, ypr);
        }

        /// <summary>
        /// Every frame after draw: counts the shake and the blur down and checks whether the
        /// eye is under the water surface.
        /// </summary>
        public void update()
        {
            if (quakecnt > 0) quakecnt--;
            if (blurcnt > 0) blurcnt--;

            Isinwater = Vector3.Transform(camerapos, ypr).Y < stg.waterheight;
        }
    }
}

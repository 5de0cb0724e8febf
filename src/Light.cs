/*
 * Keeps the lighting state for the scene: three chlight and three bglight entries, the shadow
 * light shlight, four hemisphere colours, two fog colours, and the view and projection matrices
 * for shlight. Initialize sets starting positions, colours and angles, then turns each colour into
 * HSV with rgb2hsv. From then on update treats hsv as the source value and rebuilds every color
 * from it with hsv2rgb, so an edit to a hsv field shows on the next update while a direct edit to
 * color is overwritten. update also places each light along the direction given by its arc and rot
 * angles and aims shlight at the origin. GameData only carries two fixed integer tables.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace _3DSTG
{
    public class Light
    {
		public Colordata chhemi_skycolor;
		public Colordata chhemi_groundcolor;
		public Colordata bghemi_skycolor;
		public Colordata bghemi_groundcolor;
		Vector4 lightPosition = new Vector4(1.0f, 1.0f, 1.0f, 0f);
        Vector3 lightPosition2 = new Vector3(10, 10, 10);
        /// <summary>
        /// Radius update uses for shlight, independent of the camera distance that places chlight
        /// and bglight.
        /// </summary>
        public float lightDistance = 125;
        public Vector4 lightColor = new Vector4(1.0f, 0.8f, 0.5f, 1.0f);
        public Vector4 ambientLightColor = new Vector4(0.2f, 0.2f, 0.2f, 1.0f);

		/// <summary>
		/// Indices 0 to 2 on each array; update recomputes every pos from rot and arc and every
		/// color from hsv.
		/// </summary>
		public Lightdata[] chlight = new Lightdata[3];
		public Lightdata[] bglight = new Lightdata[3];
		public Lightdata shlight;
		public Vector3 light1poscopy = new Vector3(-10, 10, -10);

		public Matrix LightProjection;
		public Matrix LightView;
		public float shadowMaxDepth = 550;
		/// <summary>
		/// Field of view in degrees for the square frustum that update builds as lightProjection.
		/// </summary>
		public float shadowperspective = 90;

		// others
		public Matrix lightView, lightProjection;
		public float lightdist;
		public float dfog_near = 200.0f;
		public float dfog_far = 900.0f;
		public float hfog_near = 10.0f;
		public float hfog_far = -30.0f;
		public Vector4 dfogcolor = new Vector4(0.6f, 0.7f, 0.8f, 1);
		public Vector4 hfogcolor = new Vector4(0.6f, 0.8f, 1.0f, 1);
		/// <summary>
		/// These start as copies of the RGB values, but Initialize replaces them with rgb2hsv of
		/// dfogcolor and hfogcolor, and update rebuilds the fog colours from them.
		/// </summary>
		public Vector4 dfoghsv = new Vector4(0.6f, 0.7f, 0.8f, 1);
		public Vector4 hfoghsv = new Vector4(0.6f, 0.8f, 1.0f, 1);
		public Vector2 dfog;
		public Vector2 hfog;

		public Light()
        {

        }

        /// <summary>
        /// Sets starting positions, colours and angles, then derives each hsv from its color. Run
        /// it before update, which reads hsv and the angles.
        /// </summary>
        public void Initialize()
        {
			chlight[0].pos = new Vector3(-10, 10, -10);
			chlight[1].pos = new Vector3(10, -10, 0);
			chlight[2].pos = new Vector3(-10, -10, 10);

			chlight[0].color = new Vector4(1.0f, 0.9f, 0.8f, 1.0f);
			chlight[1].color = new Vector4(0.4f, 0.3f, 0.3f, 1.0f);
			chlight[2].color = new Vector4(0.3f, 0.4f, 0.5f, 1.0f);

			// The rgb2hsv calls further down replace these values, so the color fields decide the
			// starting tint.
			chlight[0].hsv = new Vector4(1.0f, 0.9f, 0.8f, 1.0f);
			chlight[1].hsv = new Vector4(0.4f, 0.5f, 0.3f, 1.0f);
			chlight[2].hsv = new Vector4(0.3f, 0.4f, 0.5f, 1.0f);

			// rot turns about Y and arc about X, both in degrees; update derives pos from them, so
			// the pos values above last only until the first update.
			chlight[0].rot = 0.0f;
			chlight[0].arc = 00.0f;

			chlight[1].rot = 180.0f;
			chlight[1].arc = 90.0f;

			chlight[2].rot = -120.0f;
			chlight[2].arc = 030.0f;



			bglight[0].pos = new Vector3(-10, 10, -10);
			bglight[1].pos = new Vector3(10, -10, 0);
			bglight[2].pos = new Vector3(-10, -10, 10);

			bglight[0].color = new Vector4(1.0f, 0.9f, 0.8f, 1.0f);
			bglight[1].color = new Vector4(0.4f, 0.5f, 0.3f, 1.0f);
			bglight[2].color = new Vector4(0.3f, 0.4f, 0.5f, 1.0f);

			bglight[0].hsv = new Vector4(1.0f, 0.9f, 0.8f, 1.0f);
			bglight[1].hsv = new Vector4(0.4f, 0.5f, 0.3f, 1.0f);
			bglight[2].hsv = new Vector4(0.3f, 0.4f, 0.5f, 1.0f);

			bglight[0].rot = 0.0f;
			bglight[0].arc = -50.0f;

			bglight[1].rot = 120.0f;
			bglight[1].arc = 30.0f;

			bglight[2].rot = -120.0f;
			bglight[2].arc = 30.0f;


			// shlight's colour and hsv start at zero; its rot and arc decide where update places
			// it.
			shlight.pos = new Vector3(-10, 10, -10);
			shlight.color = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
			shlight.hsv = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
			shlight.rot = -7.5f;
			shlight.arc = -15.0f;


			chhemi_skycolor.color = new Vector4(0, 0, 0, 1);
			chhemi_skycolor.hsv = new Vector4(0.21f, 0.20f, 0.2f, 1);
			chhemi_groundcolor.color = new Vector4(0, 0, 0, 1);
			chhemi_groundcolor.hsv = new Vector4(0.20f, 0.20f, 0.20f, 1);

			bghemi_skycolor.color = new Vector4(0.21f, 0.20f, 0.2f, 1);
			bghemi_skycolor.hsv   = new Vector4(0.21f, 0.20f, 0.2f, 1);
			bghemi_groundcolor.color = new Vector4(0.21f, 0.20f, 0.20f, 1);
			bghemi_groundcolor.hsv   = new Vector4(0.21f, 0.20f, 0.20f, 1);




			// A grey colour such as the black chhemi_skycolor gets a NaN hue with zero saturation,
			// which hsv2rgb treats as grey, so it round-trips to black.
			chlight[0].hsv = rgb2hsv(chlight[0].color);
			chlight[1].hsv = rgb2hsv(chlight[1].color);
			chlight[2].hsv = rgb2hsv(chlight[2].color);

			bglight[0].hsv = rgb2hsv(bglight[0].color);
			bglight[1].hsv = rgb2hsv(bglight[1].color);
			bglight[2].hsv = rgb2hsv(bglight[2].color);

			chhemi_skycolor.hsv = rgb2hsv(chhemi_skycolor.color);
			chhemi_groundcolor.hsv = rgb2hsv(chhemi_groundcolor.color);
			bghemi_skycolor.hsv = rgb2hsv(bghemi_skycolor.color);
			bghemi_groundcolor.hsv = rgb2hsv(bghemi_groundcolor.color);

			dfoghsv = rgb2hsv(dfogcolor);
			hfoghsv = rgb2hsv(hfogcolor);


			// Built once with an 80 degree square frustum from shlight's starting position toward
			// the origin; update fills the separate lightProjection and lightView fields instead.
			LightProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(80),1, 0.5f, 500);
			LightView = Matrix.CreateLookAt(shlight.pos, Vector3.Zero, Vector3.Up);
		}

        public void update()
        {
			#region 色ベクトルの最終的な処理

			// Each hue is wrapped by a single step, so 1.05 becomes 0.05 and -0.1 becomes 0.9; a
			// hue of exactly 1.0 passes through and hsv2rgb maps it to 0.
			if (chlight[0].hsv.X > 1.0f) chlight[0].hsv.X -= 1.0f;
			if (chlight[0].hsv.X < 0.0f) chlight[0].hsv.X += 1.0f;
			if (chlight[1].hsv.X > 1.0f) chlight[1].hsv.X -= 1.0f;
			if (chlight[1].hsv.X < 0.0f) chlight[1].hsv.X += 1.0f;
			if (chlight[2].hsv.X > 1.0f) chlight[2].hsv.X -= 1.0f;
			if (chlight[2].hsv.X < 0.0f) chlight[2].hsv.X += 1.0f;

			if (bglight[0].hsv.X > 1.0f) bglight[0].hsv.X -= 1.0f;
			if (bglight[0].hsv.X < 0.0f) bglight[0].hsv.X += 1.0f;
			if (bglight[1].hsv.X > 1.0f) bglight[1].hsv.X -= 1.0f;
			if (bglight[1].hsv.X < 0.0f) bglight[1].hsv.X += 1.0f;
			if (bglight[2].hsv.X > 1.0f) bglight[2].hsv.X -= 1.0f;
			if (bglight[2].hsv.X < 0.0f) bglight[2].hsv.X += 1.0f;

			if (chhemi_skycolor.hsv.X > 1.0f) chhemi_skycolor.hsv.X -= 1.0f;
			if (chhemi_skycolor.hsv.X < 0.0f) chhemi_skycolor.hsv.X += 1.0f;
			if (chhemi_groundcolor.hsv.X > 1.0f) chhemi_groundcolor.hsv.X -= 1.0f;
			if (chhemi_groundcolor.hsv.X < 0.0f) chhemi_groundcolor.hsv.X += 1.0f;
			if (bghemi_skycolor.hsv.X > 1.0f) bghemi_skycolor.hsv.X -= 1.0f;
			if (bghemi_skycolor.hsv.X < 0.0f) bghemi_skycolor.hsv.X += 1.0f;
			if (bghemi_groundcolor.hsv.X > 1.0f) bghemi_groundcolor.hsv.X -= 1.0f;
			if (bghemi_groundcolor.hsv.X < 0.0f) bghemi_groundcolor.hsv.X += 1.0f;


			chlight[0].color = hsv2rgb(chlight[0].hsv);
			chlight[1].color = hsv2rgb(chlight[1].hsv);
			chlight[2].color = hsv2rgb(chlight[2].hsv);

			bglight[0].color = hsv2rgb(bglight[0].hsv);
			bglight[1].color = hsv2rgb(bglight[1].hsv);
			bglight[2].color = hsv2rgb(bglight[2].hsv);

			chhemi_skycolor.color = hsv2rgb(chhemi_skycolor.hsv);
			chhemi_groundcolor.color = hsv2rgb(chhemi_groundcolor.hsv);
			bghemi_skycolor.color = hsv2rgb(bghemi_skycolor.hsv);
			bghemi_groundcolor.color = hsv2rgb(bghemi_groundcolor.hsv);

			// The fog hues get no wrap step here; hsv2rgb itself only shifts a hue of 1 or more
			// down by one.
			dfogcolor = hsv2rgb(dfoghsv);
			hfogcolor = hsv2rgb(hfoghsv);

			#endregion

			// The distance from the camera to its look-at point scales the chlight and bglight
			// positions to one fifth of it, so they follow the camera's zoom.
			lightdist = Vector3.Distance(stg.camera.camerapos, stg.camera.lookatpos);
			
			// UnitZ is turned about X by arc, then about Y by rot, giving (cos arc·sin rot, -sin
			// arc, cos arc·cos rot), so a negative arc raises the light. chlight[1] with arc 90
			// points down at (0, -1, 0), and with lightdist 100 it sits at (0, -20, 0).
			Vector3 rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(chlight[0].arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(chlight[0].rot)));
			chlight[0].pos = rv3 * lightdist / 5;

			rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(chlight[1].arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(chlight[1].rot)));
			chlight[1].pos = rv3 * lightdist / 5;
			rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(chlight[2].arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(chlight[2].rot)));
			chlight[2].pos = rv3 * lightdist / 5;

			rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(bglight[0].arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(bglight[0].rot)));
			bglight[0].pos = rv3 * lightdist / 5;
			rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(bglight[1].arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(bglight[1].rot)));
			bglight[1].pos = rv3 * lightdist / 5;
			rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(bglight[2].arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(bglight[2].rot)));
			bglight[2].pos = rv3 * lightdist / 5;

			rv3 = Vector3.TransformNormal(Vector3.UnitZ, Matrix.CreateRotationX(MathHelper.ToRadians(shlight.arc)) * Matrix.CreateRotationY(MathHelper.ToRadians(shlight.rot)));
			// Same direction rule but at the fixed lightDistance: arc -15 and rot -7.5 give about
			// (-0.126, 0.259, 0.958), so at 125 shlight sits near (-15.8, 32.4, 119.7).
			shlight.pos = rv3 * lightDistance;

			// Square frustum of shadowperspective degrees, with near plane 1 and far plane 650, so the
			// scene around the origin, lightDistance away, lies inside it.
			lightProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(shadowperspective), 1, 1.0f, 650);
			lightView = Matrix.CreateLookAt(shlight.pos, Vector3.Zero, new Vector3(0f, 1f, 0f));
		}



		//====r g b to h s v======//
		public Vector4 rgb2hsv(Vector4 rgb)
		{
			// Returns hue, saturation and value in 0..1, with alpha copied. Example (1, 0.9, 0.8):
			// delta 0.2, hue (0.9-0.8)/0.2/6 ≈ 0.083, saturation 0.2, value 1.
			Vector4 hsv = new Vector4(0f, 0f, 0f, 0f);
			float max = Math.Max(rgb.X, Math.Max(rgb.Y, rgb.Z));
			float min = Math.Min(rgb.X, Math.Min(rgb.Y, rgb.Z));
			float delta = max - min;

			hsv.Z = max;

			// A black input has max 0, so saturation is set to 0 instead of dividing by zero.
			if (max != 0)
			{
				hsv.Y = delta / max;
			}
			else
			{
				hsv.Y = 0f;
			}


			// The hue sector is picked by which channel is the maximum. Each sector spans -1..1
			// around 0, 2 or 4, so dividing by 6 gives -1/6..5/6 before the wrap. For a grey input
			// delta is zero, so hue is NaN while saturation is 0.
			if (rgb.X == max)
			{
				hsv.X = (rgb.Y - rgb.Z) / delta;
			}
			else if (rgb.Y == max)
			{
				hsv.X = 2 + (rgb.Z - rgb.X) / delta;
			}
			else
			{
				hsv.X = 4 + (rgb.X - rgb.Y) / delta;
			}

			hsv.X = hsv.X / 6f;
			// Only the red sector can go negative, e.g. (1, 0, 0.5) gives -0.5/6 ≈ -0.083, which
			// becomes 0.917.
			if (hsv.X < 0f) hsv.X += 1.0f;
			if (1 <= hsv.X) hsv.X -= 1.0f;

			hsv.W = rgb.W;


			return hsv;
		}

		//====h s v to r g b======//
		public Vector4 hsv2rgb(Vector4 hsv)
		{
			Vector4 rgb = new Vector4(0f, 0f, 0f, 0f);
			float W = 0f, X = 0f, U = 0f, S = 0f, T = 0f;

			// Zero saturation means grey: every channel takes the value and hue is ignored, so a
			// NaN hue from a grey rgb2hsv input never reaches the sector maths.
			if (hsv.Y == 0f)
			{
				rgb.X = rgb.Y = rgb.Z = hsv.Z;
			}
			else
			{
				// A hue from 1 up to 2 is shifted down once so that W stays within 0..5.
				if (1 <= hsv.X) hsv.X -= 1.0f;

				hsv.X = hsv.X * 6f;

				// W is the sector, X the fraction within it, U the lowest channel, and S and T
				// fall and rise across the sector. Example hsv (0.0833, 0.2, 1): hue·6 = 0.5, W 0,
				// X 0.5, U 0.8, S 0.9, T 0.9, and sector 0 returns (1, 0.9, 0.8), the rgb2hsv
				// example in reverse.
				W = (float)(Math.Floor(hsv.X));

				X = hsv.X - W;
				U = hsv.Z * (1f - hsv.Y);
				S = hsv.Z * (1f - (hsv.Y * X));
				T = hsv.Z * (1f - (hsv.Y * (1f - X)));

				if (W < 1f)
				{
					rgb.X = hsv.Z;
					rgb.Y = T;
					rgb.Z = U;
				}
				else if (W < 2f)
				{
					rgb.X = S;
					rgb.Y = hsv.Z;
					rgb.Z = U;
				}
				else if (W < 3f)
				{
					rgb.X = U;
					rgb.Y = hsv.Z;
					rgb.Z = T;
				}
				else if (W < 4f)
				{
					rgb.X = U;
					rgb.Y = S;
					rgb.Z = hsv.Z;
				}
				else if (W < 5f)
				{
					rgb.X = T;
					rgb.Y = U;
					rgb.Z = hsv.Z;
				}
				else
				{
					rgb.X = hsv.Z;
					rgb.Y = U;
					rgb.Z = S;
				}
			}
			rgb.W = hsv.W;
			return rgb;
		}
	}




	/// <summary>
	/// Two fixed integer tables with three columns each, indexed [row, column]: edatarot has 8 rows
	/// and bdatarot has 13.
	/// </summary>
	public class GameData
	{
		public int[,] edatarot = new int[,] { 
			{ 10, 5, 50}, 
			{ 10, 5, 50}, 
			{ 10, 5, 50}, 
			{ 100, 30, 70},
			{ 100, 30, 70},
			{ 100, 30, 70},
			{ 100, 30, 70},
			{ 100, 100, 70},
            };

		public int[,] bdatarot = new int[,] { 
			{ 10, 50, 50}, 
			{ 4500, 2000, 120}, 
			{ 5500, 2000, 140}, 
			{ 7000, 2500, 230}, 
			{ 7500, 3000, 230},
			{ 8000, 3500, 230},
			{ 1800, 100000, 120},
			{ 2200, 150000, 140},
			{ 2800, 200000, 230},
			{ 3300, 250000, 230},
			{ 3800, 300000, 230},
			{ 100, 50, 70},
			{ 100, 50, 70},
            };

		public GameData()
		{
		}
	}

}

/*
 * Small value types pairing an RGB colour with its HSV form, a light adding position, rotation and
 * arc, and a parameterless draw callback delegate.
 */
namespace _3DSTG
{
    using System.Xml.Serialization;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;






    public struct Colordata
    {
	    public Vector4 color;			// RGB
	    public Vector4 hsv;
    };

    public struct Lightdata
    {
	    public Vector3 pos;
        public Vector4 color;			// RGB
        public Vector4 hsv;
	    public float rot;
	    public float arc;
    };


    delegate void DrawDelegate();
}

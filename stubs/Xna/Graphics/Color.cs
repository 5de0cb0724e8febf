// Stand-in for XNA 3.1: Color (Graphics namespace in 3.1), four bytes R, G, B, A (R, G, B with setters).
// Overloads: byte x3, byte x4, float x3, float x4, Vector4; the float forms clamp to 0..1.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 255;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
        {
            this.r = ToByte(r);
            this.g = ToByte(g);
            this.b = ToByte(b);
            this.a = 255;
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = ToByte(r);
            this.g = ToByte(g);
            this.b = ToByte(b);
            this.a = ToByte(a);
        }

        public Color(Vector4 vector)
            : this(vector.X, vector.Y, vector.Z, vector.W)
        {
        }

        public byte R
        {
            get { return r; }
            set { r = value; }
        }

        public byte G
        {
            get { return g; }
            set { g = value; }
        }

        public byte B
        {
            get { return b; }
            set { b = value; }
        }

        /// <summary>
        /// A has no setter here, unlike XNA 3.1, where A is settable like R, G and B.
        /// </summary>
        public byte A
        {
            get { return a; }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }

        public static Color Gray
        {
            get { return new Color(128, 128, 128, 255); }
        }

        public static Color DarkGray
        {
            get { return new Color(169, 169, 169, 255); }
        }

        public static Color LightGray
        {
            get { return new Color(211, 211, 211, 255); }
        }

        // clamp to 0..1 and scale to 0..255, rounded
        private static byte ToByte(float value)
        {
            value = MathHelper.Clamp(value, 0f, 1f);
            return (byte)(value * 255f + 0.5f);
        }
    }
}

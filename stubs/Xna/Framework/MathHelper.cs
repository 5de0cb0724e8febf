// Stand-in for XNA 3.1: MathHelper, pure float helpers (stateless; worker threads call them).
namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float Pi = (float)System.Math.PI;
        public const float TwoPi = (float)(System.Math.PI * 2.0);
        public const float PiOver4 = (float)(System.Math.PI / 4.0);

        public static float ToRadians(float degrees)
        {
            return degrees * (Pi / 180f);
        }

        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value > max)
            {
                value = max;
            }
            if (value < min)
            {
                value = min;
            }
            return value;
        }
    }
}

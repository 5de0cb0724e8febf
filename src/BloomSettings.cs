using System;

namespace _3DSTG
{
    /// <summary>
    /// Bloom parameters. BloomComponent starts with PresetSettings[0] and overwrites its values
    /// from stg.gBloomThreshold … gBaseSaturation every frame.
    /// </summary>
    public class BloomSettings
    {
        // Brightness above which a pixel blooms, 0 to 1.
        public float BloomThreshold;

        // Gaussian blur deviation.
        public float BlurAmount;

        public float BloomIntensity;
        public float BaseIntensity;

        public float BloomSaturation;
        public float BaseSaturation;

        public BloomSettings(float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        // The same values as stg's defaults.
        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings(0.25f, 2, 1.25f, 1, 1, 1),
        };
    }
}

/*
 * Asks for two-sample multisampling by handling the graphics device manager's
 * PreparingDeviceSettings event, which the constructor subscribes to. The handler changes the
 * presentation parameters before the device is created, so it only has an effect if this object is
 * built before that happens.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace _3DSTG
{
    public class Anti_Aliasing
    {
        private GraphicsDeviceManager graphics;

        /// <summary>
        /// Creates a new Anti_Aliasing object.
        /// </summary>
        public Anti_Aliasing(Game game)
        {
            graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
        }

        /// <summary>
        /// Attempts to set up the device for multisampling. If it is unsuccessful, it does nothing.
        /// </summary>
        private void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            PresentationParameters preferences = e.GraphicsDeviceInformation.PresentationParameters;
            GraphicsAdapter adapter = e.GraphicsDeviceInformation.Adapter;
            // Support is checked for the adapter's current display-mode format, and the false
            // argument asks about windowed rather than full-screen use.
            SurfaceFormat format = adapter.CurrentDisplayMode.Format;
            MultiSampleType[] multisampleTypes = new MultiSampleType[] { 
                MultiSampleType.TwoSamples };

            foreach (MultiSampleType type in multisampleTypes)
            {
                int quality;
                // The first listed type the hardware accepts is used, with quality fixed at 0 and
                // the reported quality ignored. If none is accepted, the parameters stay as they
                // were.
                if (adapter.CheckDeviceMultiSampleType(DeviceType.Hardware, format, false, type, out quality))
                {
                    preferences.MultiSampleQuality = 0;
                    preferences.MultiSampleType = type;
                    return;
                }
            }
        }
    }
}

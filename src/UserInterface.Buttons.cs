/*
 * Draws gamepad button and stick icons through the shared spriteBatch, each centred on the given
 * screen position with no rotation, no tint and layer depth 0. Every method repeats one Draw call
 * and differs only in texture and scale: Y, B, A, X and Start draw at half size, while the
 * shoulders, triggers, Back and both sticks draw at 0.3. Callers must be inside a spriteBatch
 * Begin/End pair, since SpriteBatch.Draw throws otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace _3DSTG
{
    public partial class UserInterface : Microsoft.Xna.Framework.DrawableGameComponent
    {
        public void draw_Y_BUTTON(Vector2 pos)
        {
            // The origin is half the texture size, so scaling happens around the centre and the
            // icon's middle lands on pos. For example, a 64x64 texture at 0.5 spans from pos minus
            // 16 to pos plus 16 on both axes. Integer division drops the half pixel on odd sizes.
            spriteBatch.Draw(button_Y, pos, null, Color.White, 0f, new Vector2(button_Y.Width / 2, button_Y.Height / 2), 0.5f, SpriteEffects.None, 0f);
        }

        public void draw_B_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_B, pos, null, Color.White, 0f, new Vector2(button_B.Width / 2, button_B.Height / 2), 0.5f, SpriteEffects.None, 0f);
        }

        public void draw_A_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_A, pos, null, Color.White, 0f, new Vector2(button_A.Width / 2, button_A.Height / 2), 0.5f, SpriteEffects.None, 0f);
        }

        public void draw_X_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_X, pos, null, Color.White, 0f, new Vector2(button_X.Width / 2, button_X.Height / 2), 0.5f, SpriteEffects.None, 0f);
        }

        public void draw_LB_BUTTON(Vector2 pos)
        {
            // At 0.3, a 64-pixel-wide icon shrinks to about 19 pixels and stays centred on pos.
            spriteBatch.Draw(button_LB, pos, null, Color.White, 0f, new Vector2(button_LB.Width / 2, button_LB.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }

        public void draw_RB_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_RB, pos, null, Color.White, 0f, new Vector2(button_RB.Width / 2, button_RB.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }

        public void draw_BACK_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_back, pos, null, Color.White, 0f, new Vector2(button_back.Width / 2, button_back.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }

        public void draw_START_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_start, pos, null, Color.White, 0f, new Vector2(button_start.Width / 2, button_start.Height / 2), 0.5f, SpriteEffects.None, 0f);
        }

        public void draw_LT_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_LT, pos, null, Color.White, 0f, new Vector2(button_LT.Width / 2, button_LT.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }

        public void draw_RT_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(button_RT, pos, null, Color.White, 0f, new Vector2(button_RT.Width / 2, button_RT.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }

        public void draw_STICK_R_BUTTON(Vector2 pos)
        {
            // Stick icons use the same centred origin and 0.3 scale as the shoulder buttons.
            spriteBatch.Draw(stick_R, pos, null, Color.White, 0f, new Vector2(stick_R.Width / 2, stick_R.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }

        public void draw_STICK_L_BUTTON(Vector2 pos)
        {
            spriteBatch.Draw(stick_L, pos, null, Color.White, 0f, new Vector2(stick_L.Width / 2, stick_L.Height / 2), 0.3f, SpriteEffects.None, 0f);
        }
    }
}

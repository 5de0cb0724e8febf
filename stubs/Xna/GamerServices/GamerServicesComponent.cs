// Stand-in for XNA 3.1: GamerServicesComponent. Starts gamer services: on its first update it raises
// SignedInGamer.SignedIn for the profile already signed in.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        bool started;

        public GamerServicesComponent(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (!started)
            {
                started = true;
                SignedInGamer.RaiseSignedIn();
            }
            base.Update(gameTime);
        }
    }
}

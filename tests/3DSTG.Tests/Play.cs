// Drives the real game through the stand-in host: input commands in, trace out, public state read back.
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using _3DSTG;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace _3DSTG.Tests
{
    static class Play
    {
        /// <summary>A new game, run through the boot logo and the press-start screen to the title menu.</summary>
        public static stg ToTitle()
        {
            Guide.SimulateTrialMode = true;
            stg game = new stg();
            Run(game, "wait 200\npad Start\nwait 60");
            return game;
        }

        /// <summary>Carries out the input commands and returns the trace they gave.</summary>
        public static string Run(stg game, string commands)
        {
            StringWriter trace = new StringWriter();
            StandIn.Output = trace;
            StandIn.Input = new StringReader(commands);
            game.Run();
            return trace.ToString();
        }
    }
}

// Drives the real game through the stand-in host: input commands in, trace out, public state read back.
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace _3DSTG.Tests
{
    static class Play
    {
        /// <summary>A new game, run through the boot logo and the press-start screen to the title menu.</summary>
        public static stg ToTitle()
        {
            stg game = NewGame();
            Run(game, "wait 200\npad Start\nwait 60");
            return game;
        }

        /// <summary>
        /// A new game as at a new start of the program. The game starts once per process, so this
        /// first ends the worker threads of the last one and clears what it left in static fields.
        /// </summary>
        public static stg NewGame()
        {
            stg.multithread = false;
            SpinWait.SpinUntil(() => !stg.multithreadrun, 5000);
            stg.gamecnt = 0;
            stg.gamemodecnt = 0;
            stg.check_signin = false;
            stg.storageDevice = null;
            typeof(stg).GetField("endgameflag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Guide.SimulateTrialMode = true;
            return new stg();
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

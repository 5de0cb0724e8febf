using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace _3DSTG.Tests
{
    public class ExchangeTests
    {
        /// <summary>Runs the command, then frames one by one, each only after the game's network thread has
        /// done the last frame's work (the console's 60 Hz frames give it that time; the stand-in loop does not).</summary>
        static void Paced(stg game, string first, int frames)
        {
            StandIn.Output = new StringWriter();
            StandIn.Input = new PacedReader(first, frames);
            game.Run();
        }

        sealed class PacedReader : TextReader
        {
            readonly Queue<string> lines = new Queue<string>();

            public PacedReader(string first, int frames)
            {
                lines.Enqueue(first);
                for (int i = 0; i < frames; i++) lines.Enqueue("wait 1");
            }

            public override string ReadLine()
            {
                SpinWait.SpinUntil(() => stg.threadcnt == 0, 2000);
                return lines.Count > 0 ? lines.Dequeue() : null;
            }
        }

        /// <summary>RANKING, Y: blocked in trial; when purchased the game joins the test's session (the second
        /// console), sends its global tables and merges the ones it receives: all 100 blocks, or the first 10
        /// when the host leaves early (the rest arrive blank, many rows with one empty name). Stored rows that
        /// share a name leave fewer than 1000 entries after the merge: the rest of the table is blank.</summary>
        [Theory]
        [InlineData(100, false)]
        [InlineData(10, false)]
        [InlineData(10, true)]
        public void RankingExchangeSwapsGlobalTablesWithAnotherConsole(int blocks, bool repeatedNames)
        {
            stg game = Play.ToTitle();
            Play.Run(game, "pad DPadDown 1\nwait 2\npad DPadDown 1\nwait 2\npad A 1\nwait 35");
            Assert.Equal(stg.GAMEMODE.RANKING, stg.gamemode);

            NetworkSession.NextGamertag = "Other";
            NetworkSession other = NetworkSession.Create(NetworkSessionType.PlayerMatch, 1, 2);
            try
            {
                // Trial: a message, and nobody joins.
                Play.Run(game, "pad Y 1\nwait 20");
                other.Update();
                Assert.True(stg.userinterface.trialmodemessagecnt > 0);
                Assert.False(stg.networkflag);
                Assert.Single(other.AllGamers);

                if (repeatedNames)
                    for (int i = 500; i < 1000; i++)
                        stg.saveData.globalscorename[i] = stg.saveData.globalscorename_end[i] = "Same";
                Guide.SimulateTrialMode = false;
                Paced(game, "pad Y 1", 40);
                Assert.True(stg.networkflag);
                other.Update();
                Assert.Equal(2, other.AllGamers.Count);

                // The game's table reached the other console: block 0 starts with its top entry.
                LocalNetworkGamer me = other.LocalGamers[0];
                Assert.True(me.IsDataAvailable);
                PacketReader reader = new PacketReader();
                NetworkGamer sender;
                me.ReceiveData(reader, out sender);
                Assert.False(sender.IsLocal);
                Assert.Equal(stg.saveData.globalhiscore[0], reader.ReadInt32());
                Assert.Equal(stg.saveData.globalscorename[0], reader.ReadString());

                // The other console sends its blocks of 10 entries (score, name, info for both tables):
                // "Other" on top, the rest between the game's own entries.
                PacketWriter writer = new PacketWriter();
                for (int block = 0; block < blocks; block++)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        int n = block * 10 + i;
                        string name = n == 0 ? "Other" : "other_" + n;
                        writer.Write(n == 0 ? 5000000 : 999500 - n * 1000);
                        writer.Write(name);
                        writer.Write("Rank 9.0");
                        writer.Write(n == 0 ? 6000000 : 999500 - n * 1000);
                        writer.Write(name);
                        writer.Write("WAVE 99");
                    }
                    me.SendData(writer, SendDataOptions.ReliableInOrder);
                }
                Paced(game, "wait 1", 5);
                other.Dispose();   // the host leaves: the session ends and the game merges what it got
                Paced(game, "wait 1", 10);
                Assert.False(stg.networkflag);
                Assert.Equal("Other", stg.saveData.globalscorename[0]);
                Assert.Equal(5000000, stg.saveData.globalhiscore[0]);
                Assert.Equal("Other", stg.saveData.globalscorename_end[0]);
                Assert.Equal(6000000, stg.saveData.globalhiscore_end[0]);
                Assert.Equal("rev360_1", stg.saveData.globalscorename[1]);
                Assert.Equal("other_1", stg.saveData.globalscorename[3]);   // 998500, after rev360_2 (999000)
                if (repeatedNames)
                {
                    Assert.Equal("", stg.saveData.globalscorename[999]);
                    Assert.Equal("", stg.saveData.globalscorename_end[999]);
                }
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                other.Dispose();
                stg.multithread = false;   // ends the game's network thread
                Thread.Sleep(50);
                stg.network.endnetwork();
            }
        }
    }
}

/*
 * Drives the debug menu from the title screen with DEBUGMODE set: Back toggles stg.debugpause, the
 * D-pad turns its pages, and on the bloom page the triggers cycle BloomComponent's ShowBuffer.
 * Each check reads the last frame of the trace to see the page title. The finally blocks reset the
 * static debug flags so later tests start from the normal title.
 */
using Xunit;

namespace _3DSTG.Tests
{
    public class DebugTests
    {
        /// <summary>
        /// Each press holds the D-pad for two frames, then ten empty frames pass before the next
        /// step; StandIn also adds one blank frame after every pad command.
        /// </summary>
        const string Right = "pad DPadRight 2\nwait 10\n";
        const string Left = "pad DPadLeft 2\nwait 10\n";

        [Fact]
        public void BackOpensTheDebugMenuAndPagesWrap()
        {
            stg game = Play.ToTitle();
            try
            {
                stg.DEBUGMODE = true;
                string trace = Play.Run(game, "pad Back 1\nwait 2");
                Assert.True(stg.debugpause);
                Assert.Contains("\"PAGE0  CHARA-LIGHT\"", MenuTests.LastFrame(trace));

                trace = Play.Run(game, Right);
                Assert.Contains("\"PAGE1  BG-LIGHT\"", MenuTests.LastFrame(trace));
                // From PAGE1, two Lefts go to PAGE0 and then wrap to the last page, PAGE8; the
                // following Right wraps back to PAGE0.
                trace = Play.Run(game, Left + Left);
                Assert.Contains("\"PAGE8", MenuTests.LastFrame(trace));
                trace = Play.Run(game, Right);
                Assert.Contains("\"PAGE0  CHARA-LIGHT\"", MenuTests.LastFrame(trace));

                Play.Run(game, "pad Back 1\nwait 2");
                Assert.False(stg.debugpause);
            }
            finally
            {
                stg.DEBUGMODE = false;
                stg.debugpause = false;
            }
        }

        [Fact]
        public void BloomViewStepsThroughAllFiveBuffersAndWrapsAtBothEnds()
        {
            stg game = Play.ToTitle();
            try
            {
                stg.DEBUGMODE = true;
                string trace = Play.Run(game, "pad Back 1\nwait 2\n" + Right + Right + Right + Right + "pad DPadDown 2\nwait 10");
                // Four Rights from PAGE0 reach PAGE4, where the bloom view is on FinalResult.
                Assert.Contains("\"PAGE4  BLOOM\"", MenuTests.LastFrame(trace));
                Assert.Equal(BloomComponent.IntermediateBuffer.FinalResult, stg.bloom.ShowBuffer);

                // The order RightTrigger steps through: from FinalResult it wraps to ToneCurve,
                // and it is back on FinalResult after five presses.
                BloomComponent.IntermediateBuffer[] up =
                {
                    BloomComponent.IntermediateBuffer.ToneCurve,
                    BloomComponent.IntermediateBuffer.PreBloom,
                    BloomComponent.IntermediateBuffer.BlurredHorizontally,
                    BloomComponent.IntermediateBuffer.BlurredBothWays,
                    BloomComponent.IntermediateBuffer.FinalResult,
                };
                foreach (BloomComponent.IntermediateBuffer buffer in up)
                {
                    Play.Run(game, "pad RightTrigger 2\nwait 2");
                    Assert.Equal(buffer, stg.bloom.ShowBuffer);
                }

                Play.Run(game, "pad LeftTrigger 2\nwait 2");
                Assert.Equal(BloomComponent.IntermediateBuffer.BlurredBothWays, stg.bloom.ShowBuffer);
                // From BlurredBothWays: Right goes to FinalResult, Right wraps to ToneCurve, and
                // Left wraps back to FinalResult.
                Play.Run(game, "pad RightTrigger 2\nwait 2\npad RightTrigger 2\nwait 2\npad LeftTrigger 2\nwait 2");
                Assert.Equal(BloomComponent.IntermediateBuffer.FinalResult, stg.bloom.ShowBuffer);
            }
            finally
            {
                stg.DEBUGMODE = false;
                stg.debugpause = false;
            }
        }
    }
}

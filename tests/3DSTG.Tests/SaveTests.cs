using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace _3DSTG.Tests
{
    public class SaveTests
    {
        static string Xml(stg.SaveData data)
        {
            StringWriter text = new StringWriter();
            new XmlSerializer(typeof(stg.SaveData)).Serialize(text, data);
            return text.ToString();
        }

        /// <summary>Trial: leaving the options saves nothing. Purchased: it writes the save file, which is read
        /// back at the next start by PRETITLE Start -> sign-in -> storage device -> load.</summary>
        [Fact]
        public void TrialSavesNothingPurchasedSavesAndPressStartLoadsTheSaveFile()
        {
            string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string folder = Path.Combine(Path.GetTempPath(), "3dstg-save-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            string file = Path.Combine(folder, "3DSTG", "REVOLVER360", "savedata.rvv");
            try
            {
                stg game = Play.ToTitle();
                Play.Run(game, "pad DPadUp 1\nwait 2\npad DPadUp 1\nwait 2\npad A 1\nwait 12\npad B 1\nwait 3");
                Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
                Assert.True(stg.storagemessagecnt <= 0);   // no "NOW SAVING..."
                Assert.False(File.Exists(file));

                // Purchased: leaving the options saves through the save thread.
                Guide.SimulateTrialMode = false;
                stg.saveData.hiscore[0] = 1234567;
                stg.saveData.scorename[0] = "Saver";
                stg.saveData.volume_bgm = 0.25f;
                stg.saveData.playcount_arcade = 7;
                Play.Run(game, "pad A 1\nwait 12\npad B 1\nwait 3");
                Assert.True(SpinWait.SpinUntil(() => stg.dataStatus == "saved", 10000));
                Assert.True(File.Exists(file));
                string saved = Xml(stg.saveData);

                game = Play.ToTitle();      // defaults, then PRETITLE Start -> sign-in -> storage -> load
                Assert.Equal(stg.GAMEMODE.TITLE, stg.gamemode);
                Assert.Equal(1234567, stg.saveData.hiscore[0]);
                Assert.Equal(saved, Xml(stg.saveData));

                // A save that cannot write its file ends as an error, not as saved.
                Guide.SimulateTrialMode = false;
                Directory.CreateDirectory(Path.Combine(folder, "3DSTG", "REVOLVER360", "savedata.rv"));
                Play.Run(game, "pad DPadUp 1\nwait 2\npad DPadUp 1\nwait 2\npad A 1\nwait 12\npad B 1\nwait 3");
                Assert.True(SpinWait.SpinUntil(() => stg.dataStatus == "saved" || stg.dataStatus == "saveerror", 10000));
                Assert.Equal("saveerror", stg.dataStatus);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }
    }
}

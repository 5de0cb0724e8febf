/*
 * Saves and loads the game's score data and a debug-menu settings object as XML, and passes most
 * of these files through Deflate compression. The methods coordinate through static fields on stg:
 * dataStatus is a string state ("set", "save", "saved", "saveerror", "load", "loaded",
 * "loaderror", "debugmenusave" or empty) that both blocks repeat calls and reports the outcome,
 * storageDevice holds the chosen device, and result holds the last selector's async result. Each
 * Pre method runs only while the Guide is closed. It sets its status, then either opens the
 * storage device selector with a matching callback or calls that callback directly when a
 * connected device is already known. The callbacks end the selector, do the file work and write
 * the final status, while the debug-menu methods write to the title's Content folder instead of a
 * storage container.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
using System.IO.Compression;

namespace _3DSTG
{
    public class Storage : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Ends the message box, then spins until the Guide is no longer visible before asking for
        /// a device, because storageset does nothing while the Guide is shown.
        /// </summary>
        public void callbackmsgbox(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
            do
            { }
            while (Guide.IsVisible);
            storageset();
        }

        /// <summary>
        /// Starts the device selector once: setting dataStatus to "set" before the call makes
        /// repeated calls do nothing while the first selector is pending.
        /// </summary>
        public static void storageset()
        {
            if ((!Guide.IsVisible) && (stg.dataStatus != "set"))
            {
                stg.dataStatus = "set";
                stg.result = Guide.BeginShowStorageDeviceSelector(new
                    AsyncCallback(callbackstorageset), null);
            }
        }

        /// <summary>
        /// Ignores results that arrive after dataStatus has moved on to another action. A connected
        /// device leaves the status at "set", a disconnected one gives "seterror", and a cancelled
        /// selector (null device) clears the status so storageset can run again.
        /// </summary>
        public static void callbackstorageset(IAsyncResult result)
        {
            if ((stg.dataStatus == "set") && result.IsCompleted)
            {
                stg.storageDevice = Guide.EndShowStorageDeviceSelector(result);
                if (stg.storageDevice != null)
                {
                    if (stg.storageDevice.IsConnected)
                    {
                        stg.dataStatus = "set";
                    }
                    else
                    {
                        stg.dataStatus = "seterror";
                    }
                }
                else
                {
                    stg.dataStatus = "";
                }
            }
        }

        /// <summary>
        /// Entry point for saving; calling it again while the status is still "save" does nothing,
        /// so a call made every frame starts only one save.
        /// </summary>
        public void SaveGameDataPre()
        {
            if ((!Guide.IsVisible) && (stg.dataStatus != "save"))
            {
                stg.dataStatus = "save";
                // check safety, need to call this method every time before accessing the storagedevice to prevent
                // objectexception from being thrown if the player disconnects the storage device.
                if ((stg.storageDevice != null) && (!stg.storageDevice.IsConnected))
                {
                    // Forgetting a disconnected device and its async result makes the null check
                    // below show the selector again.
                    stg.storageDevice = null;
                    stg.result = null;
                }
                //storageDevice is null, or player disconnected
                if (stg.storageDevice == null)
                {
                    // The selector call returns at once; callbacksave runs when the player picks a
                    // device or cancels.
                    stg.result = Guide.BeginShowStorageDeviceSelector(new
                        AsyncCallback(callbacksave), null);
                }
                //already has storage device, just call callbacksave()
                if (stg.storageDevice != null)
                {
                    // With a device already known the selector is skipped, and stg.result, the
                    // async result kept from the last selector call, is passed on for the
                    // IsCompleted check in callbacksave.
                    callbacksave(stg.result);
                }
            }
        }

        /// <summary>
        /// Writes stg.saveData in two steps: it serializes to plain XML at savedata.rv, then
        /// deflates that file into savedata.rvv and deletes the plain one. It returns true only
        /// when every step succeeds; any exception is caught and ends in false, which callbacksave
        /// turns into "saveerror". With a null or disconnected device it returns false without
        /// touching any file.
        /// </summary>
        public static bool SaveGameData(StorageDevice device)
        {
            if ((device != null) && device.IsConnected)
            {

                string filename = "savedata.rv";

                try
                {
                    // Open a storage container.
                    StorageContainer container = device.OpenContainer("REVOLVER360");

                    // Get the path of the save game.
                    string path = Path.Combine(container.Path, filename);

                    if (File.Exists(path)) { File.Delete(path); }

                    FileStream str = File.Open(path, FileMode.Create);
                    XmlSerializer ser = new XmlSerializer(typeof(stg.SaveData));
                    ser.Serialize(str, stg.saveData);
                    str.Close();

                    // The plain XML is reopened as the source for compression; its path plus "v"
                    // gives savedata.rvv, the name LoadGameData reads.
                    FileStream inStream = new FileStream(path, FileMode.Open);

                    if (File.Exists(path)) { File.Delete(path + "v"); }
                    // FileMode.CreateNew throws an IOException if the file already exists, so the
                    // old compressed file is deleted first.
                    FileStream outStream = new FileStream(path + "v", FileMode.CreateNew);


                    DeflateStream defStream = new DeflateStream(outStream, CompressionMode.Compress);

                    int rsz;
                    byte[] buffer = new byte[512];
                    // Copies 512 bytes at a time until Read returns 0, and that last pass writes
                    // zero bytes. A 1300-byte XML file takes passes of 512, 512, 276 and 0.
                    do
                    {
                        rsz = inStream.Read(buffer, 0, buffer.Length);
                        defStream.Write(buffer, 0, rsz);
                    } while (rsz != 0);

                    inStream.Close();
                    // Closing the DeflateStream flushes the last compressed block into outStream;
                    // without it the .rvv file would be cut short.
                    defStream.Close();
                    outStream.Close();

                    // Only the compressed file is left in the container.
                    if (File.Exists(path)) { File.Delete(path); }

                    // Dispose the container, to commit changes.
                    container.Dispose();
                    return true;
                }
                catch (IOException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Handles both paths from SaveGameDataPre. After the selector it takes the device from the
        /// result; when called directly the device is already set, so EndShowStorageDeviceSelector
        /// is not called again. A null device (selector cancelled) clears the status so another
        /// save can start.
        /// </summary>
        public static void callbacksave(IAsyncResult result)
        {
            if ((stg.dataStatus == "save") && result.IsCompleted)
            {
                if (stg.storageDevice == null)
                {
                    stg.storageDevice = Guide.EndShowStorageDeviceSelector(result);
                }
                if (stg.storageDevice != null)
                {
                    if (stg.storageDevice.IsConnected)
                    {
                        // Status becomes "saveerror" when SaveGameData could not write the file.
                        stg.dataStatus = SaveGameData(stg.storageDevice) ? "saved" : "saveerror";
                    }
                    else
                    {
                        stg.dataStatus = "saveerror";
                    }
                }
                else
                {
                    stg.dataStatus = "";
                }
            }
        }

        /// <summary>
        /// Mirror of SaveGameDataPre for loading, guarded by the "load" status and finishing in
        /// callbackload.
        /// </summary>
        public void LoadGameDataPre()
        {
            if ((!Guide.IsVisible) && (stg.dataStatus != "load"))
            {
                stg.dataStatus = "load";
                // check safety, need to call this method every time before accessing the storagedevice to prevent
                // objectexception from being thrown if the player disconnects the storage device.
                if ((stg.storageDevice != null) && (!stg.storageDevice.IsConnected))
                {
                    stg.storageDevice = null;
                    stg.result = null;
                }
                //storageDevice is null, or player disconnected
                if (stg.storageDevice == null)
                {
                    stg.result = Guide.BeginShowStorageDeviceSelector(new
                        AsyncCallback(callbackload), null);
                }
                //already has storage device, just call callbackload()
                if (stg.storageDevice != null)
                {
                    callbackload(stg.result);
                }
            }
        }

        /// <summary>
        /// Reads savedata.rvv, inflates it into a temporary savedata.rvv.dcp next to it,
        /// deserializes that into stg.saveData and deletes the temporary file. Exceptions are
        /// swallowed, and stg.saveData keeps whatever it held before.
        /// </summary>
        public static void LoadGameData(StorageDevice device)
        {
            if ((device != null) && device.IsConnected)
            {

                // Choose a filename.
                string filename = "savedata.rvv";

                try
                {
                    // Open a storage container.
                    StorageContainer container = device.OpenContainer("REVOLVER360");

                    // Get the path of the save game.
                    string path = Path.Combine(container.Path, filename);

                    // No save file is not an error: the data already in memory (Initialize's
                    // defaults at the first start) stays.
                    if (!File.Exists(path))
                    {
                        container.Dispose();
                        return;
                    }

                    FileStream inStream = new FileStream(path, FileMode.Open);
                    DeflateStream defStream = new DeflateStream(inStream, CompressionMode.Decompress);
                    // FileMode.Create overwrites a temporary file left by an earlier attempt.
                    FileStream outStream = new FileStream(path + ".dcp", FileMode.Create);

                    int rsz;
                    byte[] buffer = new byte[512];
                    do
                    {
                        rsz = defStream.Read(buffer, 0, buffer.Length);
                        outStream.Write(buffer, 0, rsz);
                    } while (rsz != 0);

                    inStream.Close();
                    defStream.Close();
                    outStream.Close();


                    // Same file as path + ".dcp" above; the two names must stay in step.
                    path = Path.Combine(container.Path, "savedata.rvv.dcp");

                    //reade
                    Stream stream = File.Open(path, FileMode.Open);
                    XmlSerializer ser = new XmlSerializer(typeof(stg.SaveData));
                    stg.saveData = (stg.SaveData)ser.Deserialize(stream);
                    stream.Close();

                    if (File.Exists(path)) { File.Delete(path); }

                    // Dispose the container, to commit changes.
                    container.Dispose();
                }

                catch (IOException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidOperationException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (Exception)
                {
                }
            }
            // Runs whether or not a file was read, so a missing file, an unreadable file and an
            // older-version save all end with this default score table whenever the stored version
            // differs from stg.gameversion.
            if (stg.saveData.savedataversion != stg.gameversion)
            {
                // Fills 1000 entries in each global table with falling scores: i = 0 gives 1000000
                // and i = 999 gives 1000, with names running from rev360_1 to rev360_1000.
                for (int i = 0; i < 1000; i++)
                {
                    stg.saveData.globalhiscore[i] = 1000000 - (1000 * i);
                    stg.saveData.globalscorename[i] = "rev360_" + (i + 1);
                    stg.saveData.globalscoreinfo[i] = "Rank 1.0 2010/08/27 00:00:00";
                    stg.saveData.globalhiscore_end[i] = 1000000 - (1000 * i);
                    stg.saveData.globalscorename_end[i] = "rev360_" + (i + 1);
                    stg.saveData.globalscoreinfo_end[i] = "WAVE 10 2010/08/27 00:00:00";
                }
                // The ten local entries step down by 100000: the first gets 1000000 and the last
                // 100000.
                for (int i = 0; i < 10; i++)
                {
                    stg.saveData.hiscore[i] = 1000000 - (i * 100000);
                    stg.saveData.scorename[i] = "rev360_" + (i + 1);
                    stg.saveData.scoreinfo[i] = "Rank 1.0 2010/08/27 00:00:00";
                    stg.saveData.hiscore_end[i] = 1000000 - (i * 100000);
                    stg.saveData.scorename_end[i] = "rev360_" + (i + 1);
                    stg.saveData.scoreinfo_end[i] = "WAVE 10 2010/08/27 00:00:00";
                }
                // Stamping the current version keeps the reset from running again on the next
                // load.
                stg.saveData.savedataversion = stg.gameversion;
            }
        }

        /// <summary>
        /// Works like callbacksave, but LoadGameData reports no failure, so a connected device
        /// always ends in "loaded" even if the file was missing or unreadable. Both "loaded" and a
        /// cancelled selector clear check_storage and check_signin; a disconnected device gives
        /// "loaderror" and leaves them unchanged.
        /// </summary>
        public static void callbackload(IAsyncResult result)
        {
            if ((stg.dataStatus == "load") && result.IsCompleted)
            {
                if (stg.storageDevice == null)
                {
                    stg.storageDevice = Guide.EndShowStorageDeviceSelector(result);
                }
                if (stg.storageDevice != null)
                {
                    if (stg.storageDevice.IsConnected)
                    {
                        LoadGameData(stg.storageDevice);
                        stg.dataStatus = "loaded";
                        stg.check_storage = false; stg.check_signin = false;
                    }
                    else
                    {
                        stg.dataStatus = "loaderror";
                    }
                }
                else
                {
                    stg.dataStatus = ""; stg.check_storage = false; stg.check_signin = false;
                }
            }
        }

        #region SaveDebugMenuData

        /// <summary>
        /// Opens the selector with no callback, so only stg.result is kept and no device is taken
        /// from it here; the status makes repeated calls do nothing.
        /// </summary>
        public void SaveDebugMenuDataPre()
        {
            if ((!Guide.IsVisible) && (stg.dataStatus != "debugmenusave"))
            {
                stg.dataStatus = "debugmenusave";
                stg.result = Guide.BeginShowStorageDeviceSelector(null, null);
            }
        }

        /// <summary>
        /// Serializes stg.dbd to dat.xn in the title's Content folder, deflates it into dat.xnb and
        /// deletes dat.xn. No exceptions are caught, so an IO failure reaches the caller.
        /// </summary>
        public void SaveDebugMenuData2(StorageDevice device)
        {
            string filename = Path.Combine(StorageContainer.TitleLocation, "Content/");
            filename = Path.Combine(filename, "dat.xn");

            if (File.Exists(filename)) { File.Delete(filename); }


            FileStream str = File.Open(filename, FileMode.OpenOrCreate);
            XmlSerializer ser = new XmlSerializer(typeof(stg.DebugMenuData));
            ser.Serialize(str, stg.dbd);
            str.Close();

            FileStream inStream = new FileStream(filename, FileMode.Open);

            if (File.Exists(filename)) { File.Delete(filename + "b"); }
            // Same CreateNew rule as in SaveGameData: the old dat.xnb has to be gone before this
            // line runs.
            FileStream outStream = new FileStream(filename + "b", FileMode.CreateNew);


            DeflateStream defStream = new DeflateStream(outStream, CompressionMode.Compress);

            int rsz;
            byte[] buffer = new byte[512];
            do
            {
                rsz = inStream.Read(buffer, 0, buffer.Length);
                defStream.Write(buffer, 0, rsz);
            } while (rsz != 0);

            inStream.Close();
            defStream.Close();
            outStream.Close();

            if (File.Exists(filename)) { File.Delete(filename); }
        }

        /// <summary>
        /// Reverses SaveDebugMenuData2. It returns with stg.dbd unchanged when dat.xnb is absent;
        /// otherwise it inflates the file to dat.xnb.dcp, deserializes stg.dbd from that and
        /// deletes the temporary file. Exceptions reach the caller.
        /// </summary>
        public void LoadDebugMenuData2()
        {
            string filename = Path.Combine(StorageContainer.TitleLocation, "Content/");
            filename = Path.Combine(filename, "dat.xnb");

            // Check to see whether the save exists.
            if (!File.Exists(filename))
            // If not, we're done.
            {
                return;
            }
            FileStream inStream = new FileStream(filename, FileMode.Open);
            DeflateStream defStream = new DeflateStream(inStream, CompressionMode.Decompress);
            FileStream outStream = new FileStream(filename + ".dcp", FileMode.Create);

            int rsz;
            byte[] buffer = new byte[512];
            do
            {
                rsz = defStream.Read(buffer, 0, buffer.Length);
                outStream.Write(buffer, 0, rsz);
            } while (rsz != 0);

            inStream.Close();
            defStream.Close();
            outStream.Close();

            filename = Path.Combine(StorageContainer.TitleLocation, "Content/");
            // Rebuilt path equals filename + ".dcp" from above; both must stay in step.
            filename = Path.Combine(filename, "dat.xnb.dcp");

            //reade
            Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read);
            XmlSerializer ser = new XmlSerializer(typeof(stg.DebugMenuData));
            stg.dbd = (stg.DebugMenuData)ser.Deserialize(stream);
            stream.Close();

            if (File.Exists(filename)) { File.Delete(filename); }

        }

        /// <summary>
        /// Uncompressed variant that writes stg.dbd as readable XML to debugdata.xml, the file
        /// LoadDebugMenuData reads.
        /// </summary>
        public void SaveDebugMenuData(StorageDevice device)
        {

            string filename = Path.Combine(StorageContainer.TitleLocation, "Content/");
            filename = Path.Combine(filename, "debugdata.xml");

            if (File.Exists(filename)) { File.Delete(filename); }

            // The delete above matters because FileMode.OpenOrCreate does not truncate: a shorter
            // new document would otherwise leave trailing bytes of the old one.
            FileStream str = File.Open(filename, FileMode.OpenOrCreate);
            XmlSerializer ser = new XmlSerializer(typeof(stg.DebugMenuData));
            ser.Serialize(str, stg.dbd);
            str.Close();

        }

        /// <summary>
        /// Replaces stg.dbd from debugdata.xml when the file is present; otherwise stg.dbd is left
        /// unchanged.
        /// </summary>
        public void LoadDebugMenuData()
        {
            string filename = Path.Combine(StorageContainer.TitleLocation, "Content/");
            filename = Path.Combine(filename, "debugdata.xml");

            // Check to see whether the save exists.
            if (!File.Exists(filename))
            // If not, we're done.
            {
                return;
            }

            //reade
            Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read);
            XmlSerializer ser = new XmlSerializer(typeof(stg.DebugMenuData));

            stg.dbd = (stg.DebugMenuData)ser.Deserialize(stream);
            stream.Close();

        }
        #endregion
    }
}

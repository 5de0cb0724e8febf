// Stand-in for XNA 3.1: storage. The device is always connected; a container is a real folder
// ($XDG_DATA_HOME or ~/.local/share)/3DSTG/<container>, and TitleLocation is the app folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected { get { return true; } }

        /// <summary>Opens (and creates) the container folder.</summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(titleName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string titleName)
        {
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (string.IsNullOrEmpty(data))
                data = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
            Path = System.IO.Path.Combine(data, "3DSTG", titleName);
            Directory.CreateDirectory(Path);
        }

        /// <summary>The app folder (holds Content/).</summary>
        public static string TitleLocation { get { return AppContext.BaseDirectory; } }

        public string Path { get; }

        public void Dispose()
        {
        }
    }
}

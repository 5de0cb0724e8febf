// Stand-in for XNA 3.1: the content manager. Assets are the placeholder files of the build
// (<app folder>/<RootDirectory>/<name>.xnb): textures, fonts and effects are blank, models are a small
// text format (ModelLoader), and other types are read by the ContentTypeReader<T> found in T's assembly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            RootDirectory = "";
        }

        internal IServiceProvider ServiceProvider { get; private set; }
        public string RootDirectory { get; set; }

        public virtual T Load<T>(string assetName)
        {
            string name = assetName.Replace('\\', '/');
            object asset;
            if (loaded.TryGetValue(name, out asset)) return (T)asset;

            string path = Path.Combine(AppContext.BaseDirectory, (RootDirectory ?? "").Replace('\\', '/'), name + ".xnb");
            if (!File.Exists(path))
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");

            asset = Read<T>(path, name);
            loaded[name] = asset;
            return (T)asset;
        }

        /// <summary>
        /// This stub only empties the cache; XNA's Unload also disposes each loaded asset that is
        /// IDisposable.
        /// </summary>
        public virtual void Unload()
        {
            loaded.Clear();
        }

        object Read<T>(string path, string name)
        {
            GraphicsDevice device = Device;
            Type type = typeof(T);
            if (type == typeof(Texture2D))
            {
                // XNA reads the pixel format and data from the .xnb; here the file gives only
                // width and height as text, else 1 by 1.
                string[] size = File.ReadAllText(path).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                int width = size.Length >= 2 ? int.Parse(size[0], CultureInfo.InvariantCulture) : 1;
                int height = size.Length >= 2 ? int.Parse(size[1], CultureInfo.InvariantCulture) : 1;
                Texture2D texture = new Texture2D(device, width, height);
                texture.Name = name;
                return texture;
            }
            if (type == typeof(SpriteFont)) return new SpriteFont();
            if (type == typeof(Effect)) return new Effect();
            if (type == typeof(Model)) return ModelLoader.Read(path, device);

            // XNA uses the reader named in the .xnb header; this stub takes the first non-abstract
            // ContentTypeReader<T> in T's assembly.
            foreach (Type readerType in type.Assembly.GetTypes())
            {
                if (readerType.IsAbstract || !typeof(ContentTypeReader<T>).IsAssignableFrom(readerType)) continue;
                ContentTypeReader<T> reader = (ContentTypeReader<T>)Activator.CreateInstance(readerType, true);
                using (ContentReader input = new ContentReader(this, File.OpenRead(path)))
                    return reader.Read(input, default(T));
            }
            throw new ContentLoadException("Error loading \"" + name + "\". Cannot find ContentTypeReader for " + type.FullName + ".");
        }

        /// <summary>The device of the game whose services this manager uses (or the running game's).</summary>
        GraphicsDevice Device
        {
            get
            {
                GraphicsDeviceManager manager = ServiceProvider == null ? null
                    : ServiceProvider.GetService(typeof(IGraphicsDeviceManager)) as GraphicsDeviceManager;
                if (manager != null && manager.GraphicsDevice != null) return manager.GraphicsDevice;
                return GraphicsDeviceManager.Current;
            }
        }
    }
}

// Stand-in for the XNA Game Studio 3.1 framework, not the real one: the one storage device, a
// real folder under the user's local data folder (see README.md).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// A container is the folder SavedGames/titleName under the local data folder, created
        /// when missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                    "SavedGames", titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        internal StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose()
        {
        }
    }
}

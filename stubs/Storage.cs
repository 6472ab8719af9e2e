// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage (the Xbox storage device). Not a
// rebuild of the device: the one device is always connected, and a container is a folder of the
// user's local application data for this title ("Telbemex"; XDG_DATA_HOME moves it).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer();
        }
    }

    public class StorageContainer : IDisposable
    {
        private string path;

        public StorageContainer()
        {
            path = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                "Telbemex");
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The program's own folder.
        /// </summary>
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public string Path
        {
            get { return path; }
        }

        public void Dispose()
        {
        }
    }
}

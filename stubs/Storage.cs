// Small working replacement for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame lacks.
// There is one storage device: a container is a folder under the user's local application data.
namespace Microsoft.Xna.Framework.Storage
{
    using System;
    using System.IO;

    public class StorageDevice
    {
        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.Xna.Framework.Storage;

    public static partial class Guide
    {
        /// <summary>
        /// Completes at once and runs callback on the calling thread before returning, with no
        /// selector shown, unlike XNA, which completes the request asynchronously.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            TaskCompletionSource<StorageDevice> selection = new TaskCompletionSource<StorageDevice>(state);
            selection.SetResult(new StorageDevice());
            callback(selection.Task);
            return selection.Task;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Cyrabex.Common
{
    /// <summary>
    /// Downloads each image once and keeps it, trying a failed one again; at most
    /// maxConcurrentDownloads run at once.
    /// Continuations stay on the caller's SynchronizationContext.
    /// </summary>
    public abstract class ImageDownloader
    {
        private readonly SemaphoreSlim slots;
        private readonly Dictionary<Uri, Task<object>> images = new Dictionary<Uri, Task<object>>();

        protected ImageDownloader(int maxConcurrentDownloads)
        {
            slots = new SemaphoreSlim(maxConcurrentDownloads);
        }

        protected abstract object LoadImage(Stream stream);

        /// <summary>
        /// True once the image is downloaded and loaded, so GetImageAsync(uri).Result does not block.
        /// </summary>
        public bool HasLocallyCachedCopy(Uri uri)
        {
            lock (images)
                return images.TryGetValue(uri, out var task) && task.Status == TaskStatus.RanToCompletion && task.Result != null;
        }

        public Task<object> GetImageAsync(Uri uri)
        {
            lock (images)
            {
                if (!images.TryGetValue(uri, out var task) || task.IsFaulted)
                    images[uri] = task = DownloadAsync(uri);
                return task;
            }
        }

        private async Task<object> DownloadAsync(Uri uri)
        {
            await slots.WaitAsync();
            try
            {
                using (var client = new WebClient())
                using (var stream = new MemoryStream(await client.DownloadDataTaskAsync(uri)))
                    return LoadImage(stream);
            }
            finally
            {
                slots.Release();
            }
        }
    }
}

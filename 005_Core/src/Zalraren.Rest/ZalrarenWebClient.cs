/*
 * Wraps one WebClient per instance for two jobs: downloading a file through the shared temp folder
 * into a destination path, and reading JSON from a URL into a typed object. A download resets the
 * temp folder, then saves the file there under the last URL segment. On completion it copies the
 * file to the destination, deletes the temp copy, and removes the folder once no download from
 * this class is running. A static counter shared by all instances guards that removal. Results are
 * reported through the three events, which callers subscribe to before starting.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Zalraren.Rest
{
    public class ZalrarenWebClient
    {
        #region [Delegate]

        /// <summary>
        /// Raised after any download without a WebClient error, even when copying to the
        /// destination then failed.
        /// </summary>
        public event FileDownloadCompleteEventHandler OnFileDownloadComplete;
        public delegate void FileDownloadCompleteEventHandler(object sender);

        public event FileDownloadExceptionEventHandler OnFileDownloadException;
        public delegate void FileDownloadExceptionEventHandler(object sender, Exception exception);

        public event FileDownloadProgressChangedEventHandler OnFileDownloadProgressChanged;
        public delegate void FileDownloadProgressChangedEventHandler(object sender, int percentage, long downloadedBytes, long totalBytes);
        #endregion

        /// <summary>
        /// Created once with UTF-8 encoding and used by both StartFileDownload and ReadJson.
        /// </summary>
        WebClient webClient;

        private string fileName;
        private string downloadFilePath;
        private string destFilePath;

        /// <summary>
        /// Counts only downloads started through this class, separately from FileDownloadClient's
        /// own counter.
        /// </summary>
        private static int activeDownloads;

        public ZalrarenWebClient()
        {
            InitWebClient();
        }

        private void InitWebClient()
        {
            // The null check makes repeated calls reuse the existing WebClient.
            if (webClient == null)
            {
                webClient = new WebClient()
                {
                    Encoding = Encoding.UTF8
                };
            }
        }

        private void InitFileDownloadDirectory()
        {
            // Deletion is skipped while a download from this class is running; CreateDirectory
            // then leaves the existing folder in place.
            DeleteFileDownloadDirectory();
            Directory.CreateDirectory(Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH);
        }

        private void DeleteFileDownloadDirectory()
        {
            if (Directory.Exists(Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH) && Interlocked.CompareExchange(ref activeDownloads, 0, 0) == 0)
            {
                Directory.Delete(Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH, true);
            }
        }

        public void StartFileDownload(string downloadPath, string destPath)
        {
            // The folder is reset before the arguments are checked, so it happens even when this
            // method then throws.
            InitFileDownloadDirectory();

            if (string.IsNullOrWhiteSpace(downloadPath))
            {
                throw new ArgumentNullException("downloadPath");
            }

            if (string.IsNullOrWhiteSpace(destPath))
            {
                throw new ArgumentNullException("destPath");
            }
            downloadFilePath = downloadPath;

            string[] downloadPathSplitter = downloadPath.Split('/');
            fileName = downloadPathSplitter[downloadPathSplitter.Length - 1];

            destFilePath = destPath;

            using (webClient)
            {
                // Removing before adding keeps each handler attached once when the same WebClient
                // is reused; removing a handler that was never attached does nothing.
                webClient.DownloadFileCompleted -= new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
                webClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
                // Counted before the download begins so a concurrent directory reset sees it as
                // active.
                Interlocked.Increment(ref activeDownloads);
                webClient.DownloadFileAsync(new Uri(downloadFilePath), Path.Combine(Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH, fileName));
            }
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Decremented first so DeleteFileDownloadDirectory below sees zero when this was the
            // last download.
            Interlocked.Decrement(ref activeDownloads);

            if (e.Error != null)
            {
                if (OnFileDownloadException != null)
                {
                    OnFileDownloadException(this, e.Error);
                }
                // A failed download skips the copy and the completion event.
                return;
            }

            try
            {
                FileInfo fi = new FileInfo(destFilePath);

                string directoryPath = fi.Directory.FullName;
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // Overwrite is true, so an existing destination file is replaced.
                File.Copy(Path.Combine(Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH, fileName), destFilePath, true);
                File.Delete(Path.Combine(Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH, fileName));
                // Skipped when an exception was thrown above, leaving the temp folder in place.
                DeleteFileDownloadDirectory();
            }
            catch (Exception exception)
            {
                if (OnFileDownloadException != null)
                {
                    OnFileDownloadException(this, exception);
                }
            }

            // Also runs after the catch, so a failed copy yields the exception event followed by
            // completion.
            if (OnFileDownloadComplete != null)
            {
                OnFileDownloadComplete(this);
            }
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (OnFileDownloadProgressChanged != null)
            {
                OnFileDownloadProgressChanged(this, e.ProgressPercentage, e.BytesReceived, e.TotalBytesToReceive);
            }
        }

        public T ReadJson<T>(string requestUrl)
        {
            // DownloadString decodes the body as UTF-8 and blocks until done; Json.NET maps it
            // onto T, and a JSON null gives default(T).
            return JsonConvert.DeserializeObject<T>(webClient.DownloadString(requestUrl));
        }
    }
}

/*
 * Downloads one remote file in the background with WebClient and then moves it to a destination
 * path. The file first lands in a temp folder under the current directory and is named after the
 * last segment of the URL. When the download finishes it is copied to the destination, and the
 * temp copy is deleted. The folder is then removed if no other download from this class is still
 * running. A static counter shared by every instance tracks running downloads, so one instance
 * does not wipe the folder while another is still writing to it. Callers construct the client,
 * subscribe to the events, then call Start.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;

namespace Zalraren.Rest
{
    public class FileDownloadClient
    {
        #region [Delegate]

        /// <summary>
        /// Raised after any download that did not report an error, even when copying to the
        /// destination then failed.
        /// </summary>
        public event ComleteEventHandler OnComplete;
        public delegate void ComleteEventHandler(object sender);

        /// <summary>
        /// Receives either the WebClient download error or an exception thrown while moving the
        /// file into place.
        /// </summary>
        public event ExceptionEventHandler OnException;
        public delegate void ExceptionEventHandler(object sender, Exception exception);

        public event ProgressChangedEventHandler OnProgressChanged;
        public delegate void ProgressChangedEventHandler(object sender, int percentage, long downloadedBytes, long totalBytes);

        #endregion

        private string filename;
        private string downloadFilePath;
        private string destFilePath;

        /// <summary>
        /// Resolves to the same folder as Constants.TEMP_FILE_DOWNLOAD_DIRECTORY_PATH, fixed from
        /// the current directory when the type is first used.
        /// </summary>
        private static readonly string TEMP_DOWNLOAD_DIRECTORY_PATH = Path.Combine(Environment.CurrentDirectory, "temp_download");

        /// <summary>
        /// Number of downloads started by any instance of this class that have not completed yet.
        /// </summary>
        private static int activeDownloads;

        public FileDownloadClient()
        {
            Init();
        }

        public FileDownloadClient(string downloadPath, string destPath)
        {
            // Init runs before the arguments are checked, so the temp folder is reset even when
            // the constructor then throws.
            Init();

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
            filename = downloadPathSplitter[downloadPathSplitter.Length - 1];

            destFilePath = destPath;
        }

        private void Init()
        {
            // CompareExchange with 0 and 0 only reads the counter atomically; the folder is wiped
            // only when no download from this class is in flight.
            if (Directory.Exists(TEMP_DOWNLOAD_DIRECTORY_PATH) && Interlocked.CompareExchange(ref activeDownloads, 0, 0) == 0)
            {
                Directory.Delete(TEMP_DOWNLOAD_DIRECTORY_PATH, true);
            }

            // CreateDirectory does nothing if the folder already exists, so this also covers the
            // case where deletion was skipped.
            Directory.CreateDirectory(TEMP_DOWNLOAD_DIRECTORY_PATH);
        }

        private void Release()
        {
            if (Directory.Exists(TEMP_DOWNLOAD_DIRECTORY_PATH) && Interlocked.CompareExchange(ref activeDownloads, 0, 0) == 0)
            {
                Directory.Delete(TEMP_DOWNLOAD_DIRECTORY_PATH, true);
            }
        }

        public void Start()
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
                // Counted before the download begins, so an Init or Release that runs meanwhile
                // sees it as active.
                Interlocked.Increment(ref activeDownloads);
                client.DownloadFileAsync(new Uri(downloadFilePath), Path.Combine(TEMP_DOWNLOAD_DIRECTORY_PATH, filename));
            }
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Decremented first so that Release below sees zero when this was the last running
            // download.
            Interlocked.Decrement(ref activeDownloads);

            if (e.Error != null)
            {
                if (OnException != null)
                {
                    OnException(this, e.Error);
                }
                // A failed download skips the copy and OnComplete entirely.
                return;
            }

            try
            {
                FileInfo fi = new FileInfo(destFilePath);

                // The destination's parent folder is created if missing, so nested destination
                // paths need not exist beforehand.
                string directoryPath = fi.Directory.FullName;
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // Overwrite is true, so an existing file at the destination is replaced.
                File.Copy(Path.Combine(TEMP_DOWNLOAD_DIRECTORY_PATH, filename), destFilePath, true);
                File.Delete(Path.Combine(TEMP_DOWNLOAD_DIRECTORY_PATH, filename));
                // Reached only when copy and delete succeed; after an exception the temp folder
                // stays in place.
                Release();
            }
            catch (Exception exception)
            {
                if (OnException != null)
                {
                    OnException(this, exception);
                }
            }

            // Runs after the catch as well, so subscribers get OnException followed by OnComplete
            // when moving the file failed.
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (OnProgressChanged != null)
            {
                // Forwards WebClient's percentage and byte counts unchanged.
                OnProgressChanged(this, e.ProgressPercentage, e.BytesReceived, e.TotalBytesToReceive);
            }
        }
    }
}

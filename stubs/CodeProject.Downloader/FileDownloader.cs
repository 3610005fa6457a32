// Replaces CodeProject.Downloader, the file downloader library 022's VisionUpdate uses (a published sample, not served
// by any package). Download(url, folder) fetches the file through WebRequest (http:// and ftp://) into the folder under
// the URL's last segment, overwriting, and returns when it is written; it raises ProgressChanged while reading and
// DownloadComplete at the end. Failures (e.g. "(404) Not Found") are thrown as the WebException.
using System;
using System.IO;
using System.Net;

namespace CodeProject.Downloader
{
    public delegate void DownloadProgressHandler(object sender, DownloadEventArgs e);

    public class DownloadEventArgs : EventArgs
    {
        private readonly int percentDone;

        public DownloadEventArgs(int percentDone)
        {
            this.percentDone = percentDone;
        }

        /// <summary>How much of the file is read, 0 to 100.</summary>
        public int PercentDone
        {
            get { return percentDone; }
        }
    }

    public class FileDownloader
    {
        public event EventHandler DownloadComplete;
        public event DownloadProgressHandler ProgressChanged;

        /// <summary>Downloads url into destFolder; returns once the file is complete.</summary>
        public void Download(string url, string destFolder)
        {
            Uri uri = new Uri(url);
            string target = Path.Combine(destFolder, Path.GetFileName(uri.LocalPath));
            WebRequest request = WebRequest.Create(uri);
            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = new FileStream(target, FileMode.Create, FileAccess.Write))
            {
                long total = response.ContentLength;
                long done = 0;
                int last = -1;
                byte[] buffer = new byte[8192];
                int count;
                while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, count);
                    done += count;
                    int percent = total > 0 ? (int)(done * 100 / total) : 0;
                    if (percent != last && ProgressChanged != null)
                        ProgressChanged(this, new DownloadEventArgs(percent));
                    last = percent;
                }
            }
            if (DownloadComplete != null)
                DownloadComplete(this, EventArgs.Empty);
        }
    }
}

/*
 * Checks in the background whether a newer release exists. FetchUpdates creates one shared Fetcher
 * on first use and starts a download unless one is already running. The downloaded text is parsed
 * into an Update. SuccessfulUpdate shows UpdateFoundWindow only when that version is higher than
 * the running assembly's. Download errors and parse failures are swallowed, so nothing is shown in
 * those cases.
 */
using System.Linq;
using System;
using System.Net;
using System.Reflection;

namespace MinecraftLauncher
{
    internal static class UpdateFetcher
    {
        private delegate void SuccessfulUpdateFetchDelegate(Update u);

        private class Fetcher
        {
            private string updateLocation;
            /// <summary>
            /// This is the number of header lines and also the minimum line count; change notes
            /// start at this index.
            /// </summary>
            private int fmtMinLines;
            private string fmtPrefix;
            private SuccessfulUpdateFetchDelegate success;

            /// <summary>
            /// Set true by Fetch and cleared in DownloadCompleted, so FetchUpdates will not start a
            /// second download while one is running.
            /// </summary>
            internal bool Working { get; set; }

            internal Fetcher(string updateLocation, int fmtMinLines, string fmtPrefix, SuccessfulUpdateFetchDelegate success)
            {
                this.updateLocation = updateLocation;
                this.fmtMinLines = fmtMinLines;
                this.fmtPrefix = fmtPrefix;
                this.success = success;
                
                this.Working = false;
            }

            internal void Fetch()
            {
                this.Working = true;
                WebClient wc = new WebClient();
                //  Set a custom user-agent so we don't look like a generic agent
                //    (and possibly get blocked)
                wc.Headers.Add("user-agent", this.fmtPrefix + "/" + Assembly.GetExecutingAssembly().GetName().Version);

                // The handler is attached before the download starts, so completion cannot be
                // missed.
                wc.DownloadStringCompleted += this.DownloadCompleted;
                wc.DownloadStringAsync(new Uri(this.updateLocation));
            }

            void DownloadCompleted(object sender, DownloadStringCompletedEventArgs e)
            {
                if (e.Error == null)
                {
                    // Errors from parsing and from the success callback are caught and ignored, so
                    // the update check fails silently.
                    try
                    {
                        Update res = this.ParseUpdate(e.Result);
                        this.success(res);
                    }
                    catch { }
                }
                ((WebClient)sender).Dispose();
                // Cleared on both the success and error paths, so a later check can run again.
                this.Working = false;
            }

            Update ParseUpdate(string document)
            {
                string[] spl = document.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                if (spl.Length < this.fmtMinLines || spl[0] != this.fmtPrefix)
                    throw new Exception("Invalid Format");

                Uri downloadUri = new Uri(spl[2]);
                // Only http and https addresses are accepted, because DownloadUri is later passed
                // to Process.Start.
                if (downloadUri.Scheme != Uri.UriSchemeHttp && downloadUri.Scheme != Uri.UriSchemeHttps)
                    throw new Exception("Invalid Format");

                return new Update
                {
                    Ver = Version.Parse(spl[1]),
                    DownloadUri = downloadUri,
                    Changes = string.Join(Environment.NewLine, spl.Skip(this.fmtMinLines))
                };
            }
        }

        struct Update
        {
            public Version Ver;
            public Uri DownloadUri;
            public string Changes;
        }

        private static Fetcher _fetcher;

        static Fetcher GetFetcherInstance()
        {
            // The 3 matches the three header lines read in ParseUpdate, and the prefix is also
            // sent in the user-agent.
            if (_fetcher == null) _fetcher = new Fetcher("https://updates.example/mcl/update.txt",3,"MinecraftLoader",SuccessfulUpdate);
            return _fetcher;
        }

        public static void FetchUpdates()
        {
            var fet = GetFetcherInstance();

            if (!fet.Working)
            {
                fet.Fetch();
            }
        }

        static void SuccessfulUpdate(Update u)
        {
            Version curAsmVer = Assembly.GetExecutingAssembly().GetName().Version;

            // An equal or older remote version returns without showing anything.
            if (curAsmVer >= u.Ver)
            {
                return;
            }

            new UpdateFoundWindow()
            {
                OldVer = curAsmVer.ToString(),
                NewVer = u.Ver.ToString(),
                Changes = u.Changes,
                DownloadUri = u.DownloadUri.ToString()
            }.Show();
        }
    }
}

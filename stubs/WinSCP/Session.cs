// STAND-IN: a working replacement for the WinSCP .NET assembly (WinSCPnet.dll), FTP only, over the framework's
// FtpWebRequest. It has just what the sync tool calls: open a session, list a remote folder (name, type, size,
// time) and download one file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;

namespace WinSCP
{
    public enum Protocol { Ftp }

    public enum TransferMode { Binary }

    public class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public string UserName { get; set; }
    }

    public class TransferOptions
    {
        public TransferMode TransferMode { get; set; }
    }

    public class RemoteFileInfo
    {
        public string Name { get; set; }
        /// <summary>'-' for a file, 'd' for a folder.</summary>
        public char FileType { get; set; }
        public long Length { get; set; }
        public DateTime LastWriteTime { get; set; }
    }

    public class RemoteDirectoryInfo
    {
        public List<RemoteFileInfo> Files { get; } = new List<RemoteFileInfo>();
    }

    public class TransferOperationResult
    {
        internal Exception Failure;

        /// <summary>Throws the transfer's failure, if it had one.</summary>
        public void Check()
        {
            // WinSCP's Check throws SessionRemoteException; this stub instead throws
            // InvalidOperationException, wrapping the exception caught in GetFiles.
            if (Failure != null) throw new InvalidOperationException("Transfer failed: " + Failure.Message, Failure);
        }
    }

    public class Session : IDisposable
    {
        private SessionOptions options;

        public void Open(SessionOptions sessionOptions)
        {
            options = sessionOptions;
            // Open here only checks that the server answers one working-directory request, so a
            // failure comes out as WebException rather than WinSCP's SessionRemoteException.
            using (Request("/", WebRequestMethods.Ftp.PrintWorkingDirectory).GetResponse()) { }
        }

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            if (!path.EndsWith("/")) path = path + "/";
            RemoteDirectoryInfo info = new RemoteDirectoryInfo();
            List<string> lines = new List<string>();
            using (WebResponse response = Request(path, WebRequestMethods.Ftp.ListDirectoryDetails).GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null) lines.Add(line);
            }
            foreach (string line in lines)
            {
                // unix listing: type+rights, links, owner, group, size, month, day, time or year, name
                string[] parts = line.Split(new[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 9 || parts[8] == "." || parts[8] == "..") continue;
                RemoteFileInfo file = new RemoteFileInfo { Name = parts[8], FileType = parts[0][0] == 'd' ? 'd' : '-' };
                if (file.FileType == '-')
                {
                    file.Length = long.Parse(parts[4], CultureInfo.InvariantCulture);
                    using (FtpWebResponse stamp = (FtpWebResponse)Request(path + file.Name, WebRequestMethods.Ftp.GetDateTimestamp).GetResponse())
                    {
                        file.LastWriteTime = stamp.LastModified;
                    }
                }
                else
                {
                    file.LastWriteTime = ListingTime(parts[5], parts[6], parts[7]);
                }
                info.Files.Add(file);
            }
            return info;
        }

        /// <summary>Downloads one remote file; a local path ending in a separator is a folder that keeps the remote name.</summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove, TransferOptions options)
        {
            TransferOperationResult result = new TransferOperationResult();
            if (localPath.EndsWith(@"\") || localPath.EndsWith("/"))
            {
                localPath = localPath + remotePath.Substring(remotePath.LastIndexOf('/') + 1);
            }
            try
            {
                FtpWebRequest request = Request(remotePath, WebRequestMethods.Ftp.DownloadFile);
                request.UseBinary = options == null || options.TransferMode == TransferMode.Binary;
                using (WebResponse response = request.GetResponse())
                using (Stream remote = response.GetResponseStream())
                using (FileStream local = File.Create(localPath))
                {
                    remote.CopyTo(local);
                }
                if (remove)
                {
                    using (Request(remotePath, WebRequestMethods.Ftp.DeleteFile).GetResponse()) { }
                }
            }
            catch (Exception exc)
            {
                result.Failure = exc;
            }
            return result;
        }

        public void Dispose()
        {
            // Dispose here only clears the options, so any later call throws "Session is not
            // open"; no connection stays open, since each call builds its own FtpWebRequest.
            options = null;
        }

        private FtpWebRequest Request(string path, string method)
        {
            if (options == null) throw new InvalidOperationException("Session is not open");
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + options.HostName + path);
            request.Method = method;
            // This stub always sends an empty password; WinSCP's SessionOptions has a password,
            // and this one does not.
            request.Credentials = new NetworkCredential(options.UserName ?? "anonymous", "");
            return request;
        }

        private static DateTime ListingTime(string month, string day, string timeOrYear)
        {
            string text = month + " " + day + " " + (timeOrYear.Contains(":") ? DateTime.Now.Year + " " + timeOrYear : timeOrYear + " 00:00");
            DateTime time = DateTime.ParseExact(text, "MMM d yyyy HH:mm", CultureInfo.InvariantCulture);
            return time > DateTime.Now.AddDays(1) ? time.AddYears(-1) : time;
        }
    }
}

using System;
using System.IO;
using System.Net;

namespace SymeTec.API
{
    /// <summary>
    /// FTP 上传
    /// </summary>
    public static class FtpHelper
    {
        /// <summary>
        /// Uploads every file under localDir, sub-folders included, into the folder ftpUrl
        /// ("ftp://host:port/a/b/", ending in "/"), making the folders the server lacks.
        /// </summary>
        public static void Upload(string user, string password, string localDir, string ftpUrl)
        {
            NetworkCredential credential = new NetworkCredential(user, password);
            MakeDirectory(ftpUrl, credential);
            foreach (string file in Directory.GetFiles(localDir))
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(ftpUrl + Path.GetFileName(file));
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = credential;
                request.UseBinary = true;
                using (Stream stream = request.GetRequestStream())
                using (FileStream fs = File.OpenRead(file))
                {
                    fs.CopyTo(stream);
                }
                request.GetResponse().Close();
            }
            foreach (string dir in Directory.GetDirectories(localDir))
            {
                Upload(user, password, dir, ftpUrl + Path.GetFileName(dir) + "/");
            }
        }

        /// <summary>
        /// Makes each folder of the path in turn; a folder that is already there answers with an
        /// error, which is passed over.
        /// </summary>
        private static void MakeDirectory(string ftpUrl, NetworkCredential credential)
        {
            Uri uri = new Uri(ftpUrl);
            string url = uri.GetLeftPart(UriPartial.Authority);
            foreach (string part in uri.AbsolutePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                url += "/" + part;
                try
                {
                    FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
                    request.Method = WebRequestMethods.Ftp.MakeDirectory;
                    request.Credentials = credential;
                    request.GetResponse().Close();
                }
                catch (WebException)
                {
                }
            }
        }
    }
}

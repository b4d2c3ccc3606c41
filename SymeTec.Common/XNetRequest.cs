using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;

namespace SymeTec.Common
{
    /// <summary>
    /// Reachability checks and form posts, as in the updater's Base class.
    /// </summary>
    public static class XNetRequest
    {
        /// <summary>
        /// Whether the site answers: an HTTP GET (http:// is added when the address has no scheme)
        /// that returns 200, or else a ping of its host.
        /// </summary>
        public static bool CheckUrlVisit(string url)
        {
            try
            {
                if (!(url.Contains("http://") || url.Contains("https://")))
                {
                    url = "http://" + url;
                }
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Credentials = CredentialCache.DefaultCredentials;
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                }
                return IsConnectInternet2(new Uri(url).Host);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the server at this address answers a ping.
        /// </summary>
        public static bool CheckIPVisit(string ip)
        {
            return IsConnectInternet2(ip);
        }

        /// <summary>
        /// Whether any network connection is up.
        /// </summary>
        public static bool IsConnectInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// Whether the host answers a ping.
        /// </summary>
        public static bool IsConnectInternet2(string host)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(host).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// MAC address of the first working network card that is not the loopback, as
        /// "00:1A:2B:3C:4D:5E"; empty when there is none.
        /// </summary>
        public static string GetMACAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }
                byte[] bytes = nic.GetPhysicalAddress().GetAddressBytes();
                if (bytes.Length > 0)
                {
                    return BitConverter.ToString(bytes).Replace("-", ":");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Posts postData as a form and returns the reply text; empty on any failure.
        /// </summary>
        public static string PostUrl(string url, string postData)
        {
            string backData = string.Empty;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "POST";
                using (StreamWriter dataStream = new StreamWriter(req.GetRequestStream()))
                {
                    dataStream.Write(postData);
                }
                using (StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream()))
                {
                    backData = sr.ReadToEnd();
                }
                return backData;
            }
            catch
            {
                return backData;
            }
        }
    }
}

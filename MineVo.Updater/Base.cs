/*
 * Supplies static helpers for an updater: reachability checks, HTTP GET and POST, JSON conversion
 * through JavaScriptSerializer, recursive file listing, process termination, and file download and
 * deletion. The update flow starts in GetUpdateList, which fetches a JSON file list and one
 * increment record, then lets CompareFile give each entry a status string by comparing parsed
 * versions, then write times, then raw version text. UpdateFile acts on that status afterwards.
 * Increment packages are downloaded to the temp folder and extracted with FastZip into the program
 * directory, while other entries are downloaded through DownloadFile onto the local path
 * CompareFile recorded. GetFiles and GetMultiFile share the static fileList, which GetFiles clears
 * before each walk and returns as an array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Xml.Schema;
using ICSharpCode.SharpZipLib.Zip;

namespace MineVo.Updater
{
    /// <summary>
    /// Holds no instance state; every member is static, and fileList is the only shared mutable
    /// field.
    /// </summary>
    class Base
    {
        ///<summary>  
        /// 检测网站地址是否可用  
        ///</summary>  
        ///<param name="url"></param>  
        /// <returns></returns>  
        public static bool CheckUrlVisit(string url)
        {
            // Only WebException is turned into false; a malformed URL or a failed ping raises its
            // own exception to the caller.
            try
            {
                if (!(url.Contains("http://") || url.Contains("https://")))//如果没有http头，则添加  
                    url = "http://" + url;
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                //设置凭据，还提供了身份验证信息。（有时候会产生（407）错误，说是代理身份验证错误的话，添加这行）    
                request.Credentials = CredentialCache.DefaultCredentials;
                //向 Internet 资源发出请求并返回对应的响应。    
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                // 如果响应值等于 OK     
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    return true;
                //ping网站地址，顾名思义啊，这个一般测试没网站使用，直接ping网站IP，这里当然不包括HTTP协议    
                Uri uri = new Uri(url);
                // Reached only when a response arrived without throwing but its status was not OK;
                // the host part of the URL is then pinged.
                Ping pingSender = new Ping();
                //ping指定的主机，并接收回复消息    
                PingReply reply = pingSender.Send(uri.Host);
                if (reply.Status == IPStatus.Success)
                    return true;
                return false;
            }
            catch (WebException ex)
            {
                //网站访问出现异常    
                return false;
            }
        }

        /// <summary>
        /// //Get方式查询数据
        /// </summary>
        /// <param name="Url">请求地址</param>
        /// <param name="postDataStr">字符串</param>
        /// <returns></returns>
        public static string HttpGet(string Url, string postDataStr)
        {
            // A question mark and the query are appended only when postDataStr is not the empty
            // string, so an empty query requests Url unchanged.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + (postDataStr == "" ? "" : "?") + postDataStr);
            request.Method = "GET";
            request.ContentType = "text/html;charset=UTF-8";

            // A non-success status makes GetResponse throw WebException, which is not caught here;
            // the body is always decoded as UTF-8 whatever the response headers say.
            Stream myResponseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.UTF8);
            string retString = myStreamReader.ReadToEnd();
            myStreamReader.Close();
            myResponseStream.Close();
            return retString;
        }

        /// <summary>
        /// //Post方式请求
        /// </summary>
        /// <param name="Url">请求地址</param>
        /// <param name="postDataStr">字符串</param>
        /// <returns></returns>
        public static string HttpPost(string Url, string postDataStr)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // ASCII writes one byte per character, so the character count equals the byte count
            // that must be sent.
            request.ContentLength = postDataStr.Length;
            StreamWriter writer = new StreamWriter(request.GetRequestStream(), Encoding.ASCII);
            writer.Write(postDataStr);
            // Flush pushes the buffered text into the request stream before GetResponse is called,
            // so the declared length is actually written.
            writer.Flush();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            string encoding = response.ContentEncoding;
            // With no Content-Encoding header the text is decoded as UTF-8; otherwise the header
            // value is passed to Encoding.GetEncoding.
            if (encoding == null || encoding.Length < 1)
            {
                encoding = "UTF-8"; //默认编码  
            }
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(encoding));
            string retString = reader.ReadToEnd();
            reader.Close();
            response.Close();
            return retString;
        }

        /// <summary>
        /// //post方式请求接口
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns></returns>
        public static string PostUrl(string url, string postData)
        {
            string backData = string.Empty;
            // Every failure, from request creation through reading the reply, is swallowed, so
            // callers get an empty string both for an empty body and for any error.
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "POST";
                // Disposing the writer closes the request stream and completes the body before
                // GetResponse; no ContentLength is set, and the writer's default UTF-8 encoding is
                // used.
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

        /// <summary>
        /// 将对象转换为Json
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>返回Json格式</returns>
        public static string ObjectToJSON(object obj)
        {
            JavaScriptSerializer jss = new JavaScriptSerializer();
            // Raising MaxJsonLength to Int32.MaxValue lifts the serializer's default size limit so
            // large objects do not fail on length.
            jss.MaxJsonLength = Int32.MaxValue;
            try
            {
                string Json = jss.Serialize(obj);
                // JavaScriptSerializer writes DateTime as \/Date(ms)\/, milliseconds since the
                // Unix epoch in UTC; each token is replaced with local time text while the
                // surrounding quotes stay, so the value remains a JSON string. For example, ms 0
                // at UTC+8 becomes 08:00:00 on the epoch day.
                Json = Regex.Replace(Json, @"\\/Date\((\d+)\)\\/", match =>
                {
                    DateTime dt = new DateTime(1970, 1, 1);
                    dt = dt.AddMilliseconds(long.Parse(match.Groups[1].Value));
                    dt = dt.ToLocalTime();
                    return dt.ToString("yyyy-MM-dd HH:mm:ss");
                });
                byte[] data = Encoding.UTF8.GetBytes(Json);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only a prefixed message; the original exception
                // is not attached as InnerException.
                throw new Exception("JSONHelper.ObjectToJSON(): " + ex.Message);
            }
        }

        /// <summary>
        /// 将Json转换为对象
        /// </summary>
        /// <param name="jsonText"></param>
        /// <returns></returns>
        public static T JSONToObject<T>(string jsonText)
        {
            // Uses the same length limit as ObjectToJSON, and deserialization errors are rethrown
            // with the same message-only wrapping.
            JavaScriptSerializer jss = new JavaScriptSerializer();
            jss.MaxJsonLength = Int32.MaxValue;
            try
            {
                return jss.Deserialize<T>(jsonText);

            }
            catch (Exception ex)
            {
                throw new Exception("JSONHelper.JSONToObject(): " + ex.Message);
            }
        }

        /// <summary>
        /// 获取路径下文件版本号
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetVersion(string path)
        {
            string strVersion = string.Empty;
            // FileVersion comes from the file's version resource; a file without one gives text
            // that CompareFile cannot parse as a Version, and a missing file throws
            // FileNotFoundException.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(path);
            strVersion = fvi.FileVersion;
            return strVersion;
        }

        #region 文件
        /// <summary>
        /// Accumulator shared by GetFiles and GetMultiFile; it is public and persists between
        /// calls, so it also holds the last listing.
        /// </summary>
        public static System.Collections.Generic.List<string> fileList = new System.Collections.Generic.List<string>();
        /// <summary>
        /// extName is a search pattern handed to DirectoryInfo.GetFiles, such as *.dll, and an
        /// empty string lists every file. Subdirectories are walked before the top-level files are
        /// added, so top-level entries come last. Any exception, including a missing root
        /// directory, yields null rather than an empty array.
        /// </summary>
        public static string[] GetFiles(string fullPath, string extName, bool isFullName = false)
        {
            try
            {
                fileList.Clear();
                DirectoryInfo directoryInfo = new DirectoryInfo(fullPath);
                DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();
                FileInfo[] files = directoryInfo.GetFiles();
                if (extName != string.Empty)
                {
                    files = directoryInfo.GetFiles(extName);
                }
                int directotyCount = directoryInfos.Count();
                int fileCount = files.Count();
                for (int i = 0; i < directotyCount; i++)
                {
                    // Each subdirectory is handed to GetMultiFile, which appends into the same
                    // fileList.
                    GetMultiFile((fullPath + "\\" + directoryInfos[i].Name), extName, isFullName);
                }
                for (int i = 0; i < fileCount; i++)
                {
                    if (isFullName)
                    {
                        fileList.Add(files[i].FullName);
                    }
                    else
                    {
                        // With isFullName false only bare names are stored, so same-named files in
                        // different folders appear as repeated entries.
                        fileList.Add(files[i].Name);
                    }
                }
                return fileList.ToArray();

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false for a missing or empty folder and true otherwise, and output goes only
        /// through fileList. It has no try/catch, so an access error propagates to the catch in
        /// GetFiles, which then returns null for the whole walk.
        /// </summary>
        static bool GetMultiFile(string path, string extName, bool isFullName = false)
        {
            if (!Directory.Exists(path))
            {
                return false;
            }
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();
            FileInfo[] files = directoryInfo.GetFiles();
            if (extName != string.Empty)
            {
                files = directoryInfo.GetFiles(extName);
            }
            int directotyCount = directoryInfos.Count();
            int fileCount = files.Count();
            if ((directotyCount + fileCount) == 0)
            {
                return false;
            }
            for (int i = 0; i < directotyCount; i++)
            {
                GetMultiFile((path + "\\" + directoryInfos[i].Name), extName, isFullName);
            }
            for (int i = 0; i < fileCount; i++)
            {
                if (isFullName)
                {
                    fileList.Add(files[i].FullName);
                }
                else
                {
                    fileList.Add(files[i].Name);
                }
            }
            return true;
        }

        /// <summary>
        /// PC
        /// 获取文件名
        /// </summary>
        /// <param name="_filepath">文件路径C盘格式或其他</param>
        /// <returns></returns>
        public static string GetFileName(string _filepath)
        {
            string _filename = string.Empty;
            // Backslashes become slashes so both separator styles work; with no separator,
            // LastIndexOf gives -1 and the whole string is returned, so a/b\c.zip gives c.zip.
            string temp = _filepath.Replace(@"\", @"/");
            return temp.Substring(temp.LastIndexOf("/") + 1);
        }

        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        /// <param name="_filepath">文件路径，或文件名称</param>
        /// <returns></returns>
        public static string GetFileExt(string _filepath)
        {
            if (string.IsNullOrEmpty(_filepath))
            {
                return string.Empty;
            }
            // Path.GetExtension keeps the leading dot, which Trim removes, so report.tar.gz gives
            // gz and a name without an extension gives an empty string.
            return Path.GetExtension(_filepath).Trim('.');
        }

        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="_filepath"></param>
        /// <returns></returns>
        public static bool FileExists(string _filepath)
        {
            // The argument is joined to the process's current working directory, not to the
            // executable's folder.
            if (!File.Exists(Directory.GetCurrentDirectory() + "\\" + _filepath))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断路径文件是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool Exists(string path)
        {
            // Checks for a directory, not a file, under the current working directory.
            if (!Directory.Exists(Directory.GetCurrentDirectory() + "\\" + path))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 创建本地目录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static DirectoryInfo CreateDirectory(string path)
        {
            string m_parentPath = Directory.GetCurrentDirectory();//获取当前目录
            // Returns the new DirectoryInfo only when the folder had to be created; an existing
            // folder yields null, so null here does not mean failure.
            if (!Directory.Exists(m_parentPath + "\\" + path))
            {
                return Directory.CreateDirectory(m_parentPath + "\\" + path);
            }
            return null;

        }
        #endregion

        public static void KillProcess(string ProName)
        {
            // ProName is matched as a process name without the .exe extension, as
            // GetProcessesByName expects.
            System.Diagnostics.Process[] myproc = System.Diagnostics.Process.GetProcessesByName(ProName);
            if (myproc.Length != 0)
            {
                // Asks once for all matching processes; Cancel leaves them running, and the method
                // returns normally either way, so callers cannot tell which choice was made.
                if (System.Windows.Forms.MessageBox.Show(ProName + "正在使用中，请终止该进程后，再尝试安装，是否强制终止?", "提示", System.Windows.Forms.MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.OK)
                {
                    for (int i = 0; i < myproc.Length; i++)
                    {
                        try
                        {
                            // Kill failures, such as a process that already exited, are ignored,
                            // and Kill does not wait for exit, so files may still be locked when
                            // this returns.
                            myproc[i].Kill();
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    return;
                }

            }
        }


        public static void DeleteFileIfExists(string filePath)
        {
            // Null or empty paths throw; a file that does not exist is accepted without action.
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            if (File.Exists(filePath))
            {
                try
                {
                    //如果文件存在就删除它  
                    File.Delete(filePath);
                }
                catch (System.IO.IOException)
                {
                    // An IOException, such as a file still held open, gets one retry after half a
                    // second, and a second failure propagates.
                    System.Threading.Thread.Sleep(500);
                    //等待0.5秒后再删除它  
                    File.Delete(filePath);
                }
                catch (System.UnauthorizedAccessException)
                {
                    //解决无法删除只读文件的问题  
                    //获取文件属性  
                    System.IO.FileAttributes attributes = File.GetAttributes(filePath);
                    // Only a read-only attribute is cleared before retrying; an access error for
                    // any other reason is swallowed and the file stays.
                    if ((attributes & System.IO.FileAttributes.ReadOnly).Equals(System.IO.FileAttributes.ReadOnly))
                    {
                        //去除只读属性  
                        File.SetAttributes(filePath, attributes & ~System.IO.FileAttributes.ReadOnly);
                        //删除  
                        File.Delete(filePath);
                    }
                }
            }
        }

        /// <summary>
        /// 读取升级列表和增量升级信息，与本地文件比较
        /// </summary>
        /// <param name="infoUrl">升级列表地址</param>
        /// <param name="incrementinfoUrl">增量升级信息地址</param>
        /// <param name="path">本地程序目录</param>
        /// <returns></returns>
        public static List<MyFileInfo> GetUpdateList(string infoUrl, string incrementinfoUrl, string path)
        {
            // The list endpoint must return a JSON array of MyFileInfo. Each filename is relative
            // to path, version2 and updatetime2 come from the server, and CompareFile fills in the
            // local side.
            List<MyFileInfo> list = JSONToObject<List<MyFileInfo>>(HttpGet(infoUrl, ""));
            foreach (MyFileInfo info in list)
            {
                CompareFile(info, Path.Combine(path, info.filename));
            }
            // The increment endpoint returns one app_upgrade object; a JSON null leaves upgrade
            // null and skips the increment entry.
            app_upgrade upgrade = JSONToObject<app_upgrade>(HttpGet(incrementinfoUrl, ""));
            if (upgrade != null)
            {
                //增量包：content为判断版本的可执行app路径
                MyFileInfo info = new MyFileInfo() { filename = upgrade.url, version2 = upgrade.version };
                // The package version is compared against the local file named by content, while
                // the entry's filename holds the package url, which UpdateFile later appends to
                // incrementinfoDataUrl.
                CompareFile(info, Path.Combine(path, upgrade.content));
                // Any result other than up to date, including a missing local file, becomes the
                // increment status, so UpdateFile will extract the package; the entry is added to
                // the list even when already current.
                if (info.status != "已是最新")
                    info.status = "增量更新";
                list.Add(info);
            }
            return list;
        }

        /// <summary>
        /// 比较本地文件与远程文件的版本(无版本号时比较修改时间)
        /// </summary>
        static void CompareFile(MyFileInfo info, string file)
        {
            info.fullname = file;
            // A missing local file is marked as new and leaves version1 and updatetime1 unset.
            if (!File.Exists(file))
            {
                info.status = "新增文件";
                return;
            }
            info.version1 = GetVersion(file);
            info.updatetime1 = File.GetLastWriteTime(file).ToString("yyyy-MM-dd HH:mm:ss");
            Version v1, v2;
            DateTime t1, t2;
            bool newer;
            if (Version.TryParse(info.version1, out v1) && Version.TryParse(info.version2, out v2))
                newer = v2 > v1;
            else if (DateTime.TryParse(info.updatetime1, out t1) && DateTime.TryParse(info.updatetime2, out t2))
                newer = t2 > t1;
            else
                newer = info.version1 != info.version2;
            info.status = newer ? "有新版本" : "已是最新";
        }

        /// <summary>
        /// 下载一个文件(增量包下载后解压到程序目录)并写到本地
        /// </summary>
        public static void UpdateFile(MyFileInfo info, string dataUrl, string incrementinfoDataUrl, string path)
        {
            // Branches on the status string set by GetUpdateList, so it must run after that call
            // on the same entry.
            if (info.status == "增量更新")
            {
                // The zip is staged under the temp folder using only the last segment of
                // info.filename, and a null filter extracts every entry into path.
                string zipFile = Path.Combine(Path.GetTempPath(), GetFileName(info.filename));
                DownloadFile(incrementinfoDataUrl + info.filename, zipFile);
                new FastZip().ExtractZip(zipFile, path, null);
                // The temporary zip is removed only after extraction returns; an exception leaves
                // it in the temp folder.
                File.Delete(zipFile);
            }
            else
            {
                // Ordinary files are fetched from dataUrl plus the relative name, with backslashes
                // turned into URL slashes, and written to the local path CompareFile stored.
                DownloadFile(dataUrl + info.filename.Replace("\\", "/"), info.fullname);
            }
            // Status is set only after the download, and any extraction, returned without
            // throwing.
            info.status = "已更新";
        }

        public static void DownloadFile(string url, string filePath)
        {
            // Creates the destination folder first so files in new subfolders can be written; the
            // old file is deleted before downloading, so a failed download leaves no file at that
            // path.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            DeleteFileIfExists(filePath);
            using (WebClient client = new WebClient())
            {
                // WebClient.DownloadFile blocks until the whole body is written and throws
                // WebException on HTTP errors.
                client.DownloadFile(url, filePath);
            }
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SymeTec.Common;

namespace SymeTec.API.DeepSeek
{
    /// <summary>
    /// Asks a chat-completion service (DeepSeek API) a question. Its address, key and model are the
    /// appSettings DeepSeekApiUrl, DeepSeekApiKey and DeepSeekModel.
    /// </summary>
    public static class DeepSeekHelper
    {
        public static string ApiUrl = ConfigurationManager.AppSettings["DeepSeekApiUrl"] ?? "";
        public static string ApiKey = ConfigurationManager.AppSettings["DeepSeekApiKey"] ?? "";
        public static string Model = ConfigurationManager.AppSettings["DeepSeekModel"] ?? "deepseek-chat";

        /// <summary>
        /// Posts the message as one user turn and returns the answer text of the first choice.
        /// </summary>
        public static async Task<string> CallDeepSeekAPI(string message)
        {
            if (ApiUrl == "" || ApiKey == "")
            {
                throw new InvalidOperationException("未设置AI服务的地址或密钥（DeepSeekApiUrl、DeepSeekApiKey）！");
            }
            string request = JsonHelper.ObjectToJSON(new { model = Model, messages = new[] { new { role = "user", content = message } } });
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers[HttpRequestHeader.Authorization] = "Bearer " + ApiKey;
                string reply = await client.UploadStringTaskAsync(ApiUrl, request);
                Dictionary<string, object> answer = JsonHelper.JSONToObject<Dictionary<string, object>>(reply);
                Dictionary<string, object> choice = (Dictionary<string, object>)((ArrayList)answer["choices"])[0];
                return ((Dictionary<string, object>)choice["message"])["content"].ToString();
            }
        }
    }
}

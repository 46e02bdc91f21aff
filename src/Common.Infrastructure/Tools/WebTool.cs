using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Common.Infrastructure.Tools
{
    /// <summary>
    /// Network checks and the multipart form post used to send feedback.
    /// </summary>
    public static class WebTool
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool IsOnline()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static bool IsEmailValid(string email)
        {
            return EmailPattern.IsMatch(email);
        }

        /// <summary>
        /// Posts a string value as a plain field and a (path, extension) tuple as a file part typed
        /// image/extension; true on a success status, false when the server refuses or the request
        /// fails.
        /// </summary>
        public static async Task<bool> HttpFormDataRequestAsync(string uri, Dictionary<string, object> data)
        {
            try
            {
                using (var client = new HttpClient())
                using (var form = new MultipartFormDataContent())
                {
                    foreach (var item in data)
                    {
                        if (item.Value is Tuple<string, string> file)
                        {
                            var fileContent = new StreamContent(File.OpenRead(file.Item1));
                            fileContent.Headers.ContentType = new MediaTypeHeaderValue("image/" + file.Item2);
                            form.Add(fileContent, item.Key, Path.GetFileName(file.Item1));
                        }
                        else
                        {
                            form.Add(new StringContent((string) item.Value), item.Key);
                        }
                    }

                    using (var response = await client.PostAsync(uri, form))
                    {
                        return response.IsSuccessStatusCode;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

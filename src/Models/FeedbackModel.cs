/*
 * Checks the feedback form, builds form data with an optional image and posts it to the feedback
 * service when the machine is online. The image path stored by SetImage is read later by
 * GenerateFormData, so an attachment goes out with every send until it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using Common.Infrastructure;
using Common.Infrastructure.Tools;

namespace Common.Feedback.Models
{
    internal class FeedbackModel
    {
        /// <summary>
        /// Read once, when the type is first used; the built-in address applies only when the
        /// FeedbackServiceUri setting is absent.
        /// </summary>
        private static readonly string _requestUri = ConfigurationManager.AppSettings["FeedbackServiceUri"] ?? "https://api.feedback-service.example/views/feedback";
        private string _name;
        private string _email;
        private string _content;
        private string _imagePath;

        internal async Task<bool> SendFeedback(string name, string email, string content)
        {
            // IsDataValid reads these fields, not the parameters, so they must be stored first.
            _name = name;
            _email = email;
            _content = content;

            if (!IsDataValid())
            {
                return false;
            }

            var data = GenerateFormData(name, email, content);

            // Invalid input returns false before this check, and offline returns false here, so
            // neither case makes a request.
            if (!WebTool.IsOnline())
            {
                return false;
            }

            return await WebTool.HttpFormDataRequestAsync(_requestUri, data);
        }

        internal void SetImage(string imagePath)
        {
            _imagePath = string.IsNullOrEmpty(imagePath) ? string.Empty : imagePath;
        }

        internal bool IsImageSizeValid(string imagePath)
        {
            // 52428800 bytes is 50 × 1024 × 1024, the 50 MB named in the view model's message.
            long maxFileSize = 52428800;
            long fileSize = 0;
            try
            {
                var fileInfo = new FileInfo(imagePath);
                if (fileInfo != null)
                {
                    fileSize = fileInfo.Length;
                }
            }
            catch
            {
                //ignored
            }

            // A missing file makes Length throw, so the size stays 0 and fails like an empty file;
            // 52428800 bytes passes, 52428801 fails.
            return fileSize > 0 && fileSize <= maxFileSize;
        }

        private Dictionary<string, object> GenerateFormData(string name, string email, string text)
        {
            var data = new Dictionary<string, object>
            {
                {"name", name},
                {"email", email},
                {"text", text}
            };
            if (!string.IsNullOrEmpty(_imagePath))
            {
                // For "shot.png" this yields "png"; when IsRaw accepts the extension it is sent as
                // "*".
                var extension = Path.GetExtension(Path.GetFileName(_imagePath)).Replace(".", "");
                if (ImageFileTypes.IsRaw(extension))
                {
                    extension = "*";
                }
                data.Add("FeedBack[file]", new Tuple<string, string>(_imagePath, extension));
            }

            return data;
        }

        private bool IsDataValid()
        {
            return !string.IsNullOrEmpty(_name) && !string.IsNullOrEmpty(_email) && !string.IsNullOrEmpty(_content) &&
                   WebTool.IsEmailValid(_email);
        }
    }
}

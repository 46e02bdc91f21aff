using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Common.Feedback.Models;
using Common.Feedback.ViewModels;
using Xunit;

namespace Common.Feedback.Tests
{
    /// <summary>
    /// Sends go to a capture listener of the tests' own, at the address that App.config gives.
    /// </summary>
    public class FeedbackTests : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// The Guid name keeps the folders of separate runs apart.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public FeedbackTests()
        {
            // The prefix catches any path under /views/, so the exact endpoint the model posts to
            // is not matched here.
            _listener.Prefixes.Add("http://127.0.0.1:5081/views/");
            _listener.Start();
        }

        public void Dispose()
        {
            _listener.Close();
            // The recursive delete also removes the files that WriteFile wrote.
            Directory.Delete(_folder, true);
        }

        [Theory]
        [InlineData("de-DE", "Wir sind gespannt auf Ihre Gedanken", "Ihren Erfahrungen mit Seldaza 3, Ihr")]
        [InlineData("en-US", "We’re eager to hear your thoughts", "your experience with Seldaza 3, we")]
        public void IntroText_IsInTheUserLanguage_WithTheProductNameKeptWithoutAnEntryAssembly(string culture, string start, string product)
        {
            // Set before the view model is built. The expected fragments keep "Seldaza 3", which
            // is what ReplaceAppName leaves when there is no entry assembly.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            var text = new FeedbackViewModel().FeedbackContentText;

            Assert.StartsWith(start, text);
            Assert.Contains(product, text);
        }

        [Fact]
        public async Task Send_PostsTheFields_ShowsSuccessAndClearsTheForm()
        {
            var viewModel = new FeedbackViewModel { Name = "Ann", Email = "ann@example.com", Content = "Nice" };
            // Armed before Send, because Send blocks until IsLoading falls, and that needs the
            // listener to answer.
            var request = ReceiveAsync(200);

            Send(viewModel);

            var body = await request;
            // Each part ends with a blank line, the value and CRLF before the next boundary, so
            // EndsWith checks the value and nothing after it.
            Assert.EndsWith("\r\n\r\nAnn\r\n", Part(body, "name"));
            Assert.EndsWith("\r\n\r\nann@example.com\r\n", Part(body, "email"));
            Assert.EndsWith("\r\n\r\nNice\r\n", Part(body, "text"));
            Assert.True(viewModel.IsResultVisible);
            Assert.False(viewModel.IsFailedVisible);
            // A successful send leaves empty strings, not null, in the fields.
            Assert.Equal(string.Empty, viewModel.Name);
            Assert.Equal(string.Empty, viewModel.Email);
            Assert.Equal(string.Empty, viewModel.Content);
        }

        [Fact]
        public async Task Send_RefusedByTheService_ShowsFailureAndKeepsTheInput()
        {
            var viewModel = new FeedbackViewModel { Name = "Ann", Email = "ann@example.com", Content = "Nice" };
            var request = ReceiveAsync(400);

            Send(viewModel);

            // Awaiting shows that the post was made and refused, not skipped.
            await request;
            Assert.True(viewModel.IsFailedVisible);
            Assert.False(viewModel.IsResultVisible);
            Assert.Equal("Ann", viewModel.Name);
        }

        [Theory]
        [InlineData("", "ann@example.com")]
        [InlineData("Ann", "ann.example.com")]
        public async Task Send_WithBadInput_PostsNothing_ShowsFailureAndKeepsTheInput(string name, string email)
        {
            var viewModel = new FeedbackViewModel { Name = name, Email = email, Content = "Nice" };
            var request = ReceiveAsync(200);

            Send(viewModel);

            // With no request within 200 ms, WhenAny returns the delay task. The first row has an
            // empty name, the second an email with no @.
            Assert.NotSame(request, await Task.WhenAny(request, Task.Delay(200)));
            Assert.True(viewModel.IsFailedVisible);
            Assert.Equal(email, viewModel.Email);
            Assert.Equal("Nice", viewModel.Content);
        }

        [Theory]
        [InlineData("photo.nef", "image/*")]
        [InlineData("photo.png", "image/png")]
        public async Task Send_WithAnImage_PostsItAsTheFilePart_TypedByItsExtension(string fileName, string contentType)
        {
            var model = new FeedbackModel();
            model.SetImage(WriteFile(fileName, "IMAGE\u00ff\u0001BYTES"));
            var request = ReceiveAsync(200);

            Assert.True(await model.SendFeedback("Ann", "ann@example.com", "Nice"));

            var part = Part(await request, "FeedBack[file]");
            Assert.Contains("Content-Type: " + contentType + "\r\n", part);
            Assert.Contains("filename=" + fileName, part);
            Assert.EndsWith("\r\n\r\nIMAGE\u00ff\u0001BYTES\r\n", part);
        }

        [Fact]
        public void ImageSize_RefusesEmptyMissingAndOverLimitFiles_AndTakesASmallOne()
        {
            var model = new FeedbackModel();
            var tooLarge = WriteFile("large.png", string.Empty);
            using (var stream = File.OpenWrite(tooLarge))
            {
                // 50 × 1024 × 1024 + 1 = 52,428,801 bytes, set without writing content. Its
                // refusal puts the limit at no more than 50 MiB.
                stream.SetLength(50L * 1024 * 1024 + 1);
            }

            Assert.False(model.IsImageSizeValid(WriteFile("empty.png", string.Empty)));
            Assert.False(model.IsImageSizeValid(Path.Combine(_folder, "missing.png")));
            Assert.False(model.IsImageSizeValid(tooLarge));
            Assert.True(model.IsImageSizeValid(WriteFile("small.png", "IMAGE")));
        }

        [Fact]
        public async Task DeleteImage_ClearsTheNameAndFlag_AndATakenBackImageIsNotSent()
        {
            // The initializer stands the view model in the loaded-image state without going
            // through the file dialog.
            var viewModel = new FeedbackViewModel { ImageName = "photo.png", IsImageLoaded = true };

            viewModel.DeleteImageCommand.Execute();

            Assert.Equal(string.Empty, viewModel.ImageName);
            Assert.False(viewModel.IsImageLoaded);

            var model = new FeedbackModel();
            model.SetImage(WriteFile("photo.png", "IMAGE"));
            // Passing null takes the image back, so the post carries no file part and Part returns
            // null.
            model.SetImage(null);
            var request = ReceiveAsync(200);
            await model.SendFeedback("Ann", "ann@example.com", "Nice");
            Assert.Null(Part(await request, "FeedBack[file]"));
        }

        private string WriteFile(string fileName, string content)
        {
            var path = Path.Combine(_folder, fileName);
            File.WriteAllText(path, content, Encoding.GetEncoding("iso-8859-1"));
            return path;
        }

        /// <summary>
        /// Answers the next request with the status given and returns its body, one char a byte.
        /// </summary>
        private Task<string> ReceiveAsync(int status)
        {
            return Task.Run(async () =>
            {
                var context = await _listener.GetContextAsync();
                // ISO-8859-1 maps each byte 0–255 to one char, so binary file bytes survive as
                // text.
                var body = new StreamReader(context.Request.InputStream, Encoding.GetEncoding("iso-8859-1")).ReadToEnd();
                context.Response.StatusCode = status;
                // Closing sends the status set above and ends the exchange, which lets the
                // sender's await finish.
                context.Response.Close();
                return body;
            });
        }

        /// <summary>
        /// The multipart part of the form field given, headers and content, or null.
        /// </summary>
        private static string Part(string body, string name)
        {
            // The body opens with the boundary line, up to the first CR.
            var boundary = body.Substring(0, body.IndexOf('\r'));
            // Matches the name with or without quotes, followed by ; or CR, so a field's name does
            // not also match a longer name that begins with it. SingleOrDefault gives null when no
            // part matches and throws when several do.
            var disposition = new Regex("name=\"?" + Regex.Escape(name) + "\"?[;\r]");
            return body.Split(new[] { boundary }, StringSplitOptions.None).SingleOrDefault(disposition.IsMatch);
        }

        private static void Send(FeedbackViewModel viewModel)
        {
            viewModel.SendFeedbackCommand.Execute();
            // The same polling as the example program, at 20 ms.
            while (viewModel.IsLoading)
            {
                Thread.Sleep(20);
            }
        }
    }
}

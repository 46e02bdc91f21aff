/*
 * Backs the feedback window: bindable properties hold the form fields and the loading, success and
 * failure flags, and commands attach, remove or send an image and the form. Attaching opens a file
 * dialog, checks the size through the model, hands the full path to the model and shows only the
 * file name. Sending clears both result flags, raises IsLoading and runs the model's send on a
 * thread-pool task. It then sets exactly one result flag; success also empties the form and the
 * attachment.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Feedback.Models;
using Common.ImageLogic.Helpers;
using Common.MVVM;
using Prism.Commands;
using static Common.Localization.TranslatorExtension;

namespace Common.Feedback.ViewModels
{
    public class FeedbackViewModel : ObservableItem
    {
        private readonly FeedbackModel _feedbackModel;
        private bool _isLoading;
        private bool _isFailedVisible;
        private bool _isResultVisible;
        private bool _isImageLoaded;
        private string _imageName;
        private string _content;
        private string _name;
        private string _email;
        private string _feedbackContentText;

        public FeedbackViewModel()
        {
            _feedbackModel = new FeedbackModel();
            // The product text is passed through Translate first, and ReplaceAppName then runs on
            // the translated result.
            FeedbackContentText = Translate(
                    "We’re eager to hear your thoughts and suggestions on our product, so that we can implement them in our future updates. Feel free to be honest and up-front about your experience with Seldaza 3, we value your feedback!")
                .ReplaceAppName();
        }

        /// <summary>
        /// Each property here raises a change notification only when the new value differs, so
        /// writing the same value again does not refresh bindings.
        /// </summary>
        public string FeedbackContentText
        {
            get => _feedbackContentText;
            set
            {
                if (value != _feedbackContentText)
                {
                    _feedbackContentText = value;
                    RaisePropertyChanged(() => FeedbackContentText);
                }
            }
        }

        public string ImageName
        {
            get => _imageName;
            set
            {
                if (value != _imageName)
                {
                    _imageName = value;
                    RaisePropertyChanged(() => ImageName);
                }
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value != _name)
                {
                    _name = value;
                    RaisePropertyChanged(() => Name);
                }
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                if (value != _email)
                {
                    _email = value;
                    RaisePropertyChanged(() => Email);
                }
            }
        }

        public string Content
        {
            get => _content;
            set
            {
                if (value != _content)
                {
                    _content = value;
                    RaisePropertyChanged(() => Content);
                }
            }
        }

        public bool IsImageLoaded
        {
            get => _isImageLoaded;
            set
            {
                if (value != _isImageLoaded)
                {
                    _isImageLoaded = value;
                    RaisePropertyChanged(() => IsImageLoaded);
                }
            }
        }

        public bool IsResultVisible
        {
            get => _isResultVisible;
            set
            {
                if (value != _isResultVisible)
                {
                    _isResultVisible = value;
                    RaisePropertyChanged(() => IsResultVisible);
                }
            }
        }

        public bool IsFailedVisible
        {
            get => _isFailedVisible;
            set
            {
                if (value != _isFailedVisible)
                {
                    _isFailedVisible = value;
                    RaisePropertyChanged(() => IsFailedVisible);
                }
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (value != _isLoading)
                {
                    _isLoading = value;
                    RaisePropertyChanged(() => IsLoading);
                }
            }
        }

        /// <summary>
        /// Each read of these properties builds a new command bound to the handler below.
        /// </summary>
        public DelegateCommand SendFeedbackCommand => new DelegateCommand(OnSendFeedback);

        public DelegateCommand AttachImageCommand => new DelegateCommand(OnAttachImage);

        public DelegateCommand DeleteImageCommand => new DelegateCommand(OnDeleteImage);

        private void OnDeleteImage()
        {
            // Clears both the view state and the model's stored path; SetImage turns null into an
            // empty string, so no file part is sent.
            IsImageLoaded = false;
            ImageName = string.Empty;
            _feedbackModel.SetImage(null);
        }

        private void OnAttachImage()
        {
            var imagePath = GetImagePathFromFile();
            if (string.IsNullOrEmpty(imagePath))
            {
                return;
            }

            // On a failed check a message has already been shown, and any earlier attachment stays
            // in place.
            if (!IsImageSizeValid(imagePath))
            {
                return;
            }

            // The view shows only the file name, while the model keeps the full path for the form
            // data.
            ImageName = Path.GetFileName(imagePath);
            _feedbackModel.SetImage(imagePath);
            IsImageLoaded = true;
        }

        private void OnSendFeedback()
        {
            // Both result flags are cleared first so the outcome of a previous attempt is hidden
            // while this one runs.
            IsLoading = true;
            IsResultVisible = false;
            IsFailedVisible = false;
            Task.Run(async () =>
            {
                // The backing fields are passed as they stand; empty or invalid values make the
                // model return false, which shows the failure flag.
                var result = await _feedbackModel.SendFeedback(_name, _email, _content);
                if (result)
                {
                    IsResultVisible = true;
                    ResetData();
                }
                else
                {
                    // On failure the entered fields and the attachment are kept.
                    IsFailedVisible = true;
                }
                // Reached after either branch, so the loader is hidden once SendFeedback returns.
                IsLoading = false;
            });
        }

        private void ResetData()
        {
            // Cleared through the properties, not the fields, so the bound inputs empty too.
            Name = string.Empty;
            Email = string.Empty;
            Content = string.Empty;
            OnDeleteImage();
        }

        private string GetImagePathFromFile()
        {
            var openFileDialog = FileDialogHelper.CreateOpenFileDialog();
            // Cancelling the dialog gives an empty string, which OnAttachImage treats as nothing
            // chosen; otherwise only the first selected file is used.
            return openFileDialog.ShowDialog() != DialogResult.OK
                ? string.Empty
                : openFileDialog.FileNames.FirstOrDefault();
        }

        private bool IsImageSizeValid(string imagePath)
        {
            if (_feedbackModel.IsImageSizeValid(imagePath))
            {
                return true;
            }

            // The message box is modal, so false is returned only after the user dismisses it.
            MessageBox.Show(Translate(
                "Unfortunately, the file you’re attaching is too big. The maximum file size is 50 MB."));

            return false;
        }
    }
}

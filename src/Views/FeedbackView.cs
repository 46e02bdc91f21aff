using System.Windows;
using Common.Feedback.ViewModels;

namespace Common.Feedback.Views
{
    public partial class FeedbackView : IFeedbackView
    {
        /// <summary>
        /// Sets its own DataContext, so every instance gets a fresh view model and an empty form.
        /// </summary>
        public FeedbackView()
        {
            InitializeComponent();
            LoadDataContext();
        }

        private void LoadDataContext()
        {
            DataContext = new FeedbackViewModel();
        }

        /// <summary>
        /// Explicit implementation so callers holding IFeedbackView get a modal dialog without
        /// seeing the Window API.
        /// </summary>
        void IFeedbackView.ShowDialog()
        {
            base.ShowDialog();
        }
    }
}

/*
 * Hosts the feedback form in a window that creates its own view model, shows a loader image and
 * can be dragged by its top strip.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common.Feedback.ViewModels;

namespace Common.Feedback.Views
{
    public partial class FeedbackView : IFeedbackView
    {
        public FeedbackView()
        {
            InitializeComponent();
            LoadDataContext();
        }

        private void LoadDataContext()
        {
            DataContext = new FeedbackViewModel();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            loaderImage.Source = new BitmapImage(new Uri("pack://application:,,,/Common.Feedback;component/Views/loader.png"));
        }

        /// <summary>
        /// The top strip of the template moves the window.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Only the left button is handled, because DragMove needs the left mouse button to
                // be held down.
                DragMove();
            }
        }

        void IFeedbackView.ShowDialog()
        {
            // Opens the window modally and drops the dialog result, since the interface method
            // returns nothing.
            base.ShowDialog();
        }
    }
}

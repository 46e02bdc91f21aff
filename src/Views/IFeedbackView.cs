/*
 * Lets callers open the feedback window modally without knowing its class.
 */
namespace Common.Feedback.Views
{
    public interface IFeedbackView
    {
        void ShowDialog();
    }
}

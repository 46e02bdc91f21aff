using System.Windows.Controls;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// The text box that FeedbackView.xaml uses for its input fields.
    /// </summary>
    public class BorderTextBox : TextBox
    {
    }
}

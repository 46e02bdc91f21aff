using System.Windows;

namespace Seldaza.UI.Controls
{
    /// <summary>
    /// The window base that FeedbackView.xaml names; the view brings its own template.
    /// </summary>
    public class CustomWindow : Window
    {
    }
}

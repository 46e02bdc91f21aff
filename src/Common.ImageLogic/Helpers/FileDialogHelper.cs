using System.Linq;
using System.Windows.Forms;
using Common.Infrastructure;

namespace Common.ImageLogic.Helpers
{
    public static class FileDialogHelper
    {
        /// <summary>
        /// A dialog for common and camera raw image files; several files may be chosen.
        /// </summary>
        public static OpenFileDialog CreateOpenFileDialog()
        {
            return new OpenFileDialog
            {
                Filter = "Image files|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff;" +
                         string.Join(";", ImageFileTypes.RawExtensions.Select(extension => "*." + extension.ToLowerInvariant())) +
                         "|All files|*.*",
                Multiselect = true
            };
        }
    }
}

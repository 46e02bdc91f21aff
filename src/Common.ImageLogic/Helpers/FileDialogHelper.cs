using System.Windows.Forms;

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
                Filter = "Image files|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff;*.3fr;*.arw;*.cr2;*.cr3;*.crw;*.dcr;*.dng;" +
                         "*.erf;*.k25;*.kdc;*.mef;*.mos;*.mrw;*.nef;*.nrw;*.orf;*.pef;*.raf;*.raw;*.rw2;*.rwl;*.sr2;*.srf;*.srw;*.x3f" +
                         "|All files|*.*",
                Multiselect = true
            };
        }
    }
}

/*
 * Borderless splash window that shows the first frame of a PNG embedded in the assembly. If the
 * resource is not found, the image stays empty and the window still opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;

namespace DataDisplayApp
{
    public partial class Splash : Window
    {
        public Splash()
        {
            InitializeComponent();

            // The lookup uses the exact manifest resource name, so renaming or moving the resource
            // makes this return null.
            Stream stream = this.GetType().Assembly.GetManifestResourceStream("_img_Splash.png");
            if (stream != null)
            {
                PngBitmapDecoder decoder = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                ImageSource imageSource = decoder.Frames[0];
                splashImage.Source = imageSource;
            }
        }
    }
}

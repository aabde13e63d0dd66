using System.Drawing;

namespace Fenvevo.Core.Services.Splash.Properties
{
    /// <summary>
    /// Pictures of the splash screen. The pictures are blank placeholders (a white 500 x 300
    /// area with a thin grey frame), drawn on each request.
    /// </summary>
    internal class Resources
    {
        private const int WIDTH = 500;
        private const int HEIGHT = 300;

        internal static Bitmap splash
        {
            get { return Placeholder(); }
        }

        internal static Bitmap splashoem
        {
            get { return Placeholder(); }
        }

        internal static Bitmap splashoemrtl
        {
            get { return Placeholder(); }
        }

        internal static Bitmap splashrtl
        {
            get { return Placeholder(); }
        }

        private static Bitmap Placeholder()
        {
            Bitmap bitmap = new Bitmap(WIDTH, HEIGHT);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Gray, 0, 0, WIDTH - 1, HEIGHT - 1);
            }
            return bitmap;
        }
    }
}

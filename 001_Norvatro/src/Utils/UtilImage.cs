namespace Norvatro.Utils
{
    using System.Drawing;
    using System.Drawing.Imaging;


    /// <summary>
    /// Un ensemble d'outils lié à l'utilisation des images pour le programme
    /// </summary>
    public static class UtilImage
    {

        public static void InvertColors(Bitmap bmp)
        {
            //Parcourt chaque pixel ligne par ligne
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color oldPixelColor = bmp.GetPixel(x, y);
                    Color newPixelColor = Color.FromArgb(oldPixelColor.A, 255 - oldPixelColor.R, 255 - oldPixelColor.G, 255 - oldPixelColor.B);

                    bmp.SetPixel(x, y, newPixelColor);
                }
            }

        }

        public static void RendreNoirEtBlancParDithering(Bitmap bitmap)
        {
            int w = bitmap.Width;
            int h = bitmap.Height;
        }
    }
}

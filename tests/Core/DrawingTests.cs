/*
 * Checks that DecoupeImage, called through the IDrawing interface, cuts a PNG into 100x100 JPEG
 * tiles in column order, top to bottom. Any part of a tile past the image's edge is expected to be
 * white. The test reads three sample pixels from each tile and compares them with a tolerance,
 * since JPEG changes colours slightly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Norvatro.Common.Interop;
using Xunit;

namespace Norvatro.Tests.Core
{
    // COM Drawing.DecoupeImage(w, h, file) through IDrawing cuts an image into JPEG tiles.
    public class DrawingTests : IDisposable
    {
        readonly string image = Path.Combine(Path.GetTempPath(), "norvatro-" + Guid.NewGuid().ToString("N") + ".png");
        /// <summary>
        /// Starts empty so that Dispose still works if DecoupeImage throws before returning tiles.
        /// </summary>
        string[] tiles = new string[0];

        public void Dispose()
        {
            File.Delete(image);
            foreach (string tile in tiles) File.Delete(tile);
        }

        static bool Near(Color actual, Color expected)
        {
            // A tolerance of 60 per channel absorbs JPEG's lossy compression, which moves colours
            // near edges.
            return Math.Abs(actual.R - expected.R) < 60 && Math.Abs(actual.G - expected.G) < 60 && Math.Abs(actual.B - expected.B) < 60;
        }

        [Fact]
        public void DecoupeImage_CutsColumnByColumnIntoJpegTilesPaddedWithWhite()
        {
            // 250x120: columns red | green | blue (100, 100, 50 wide), the last 20 rows black.
            using (var bmp = new Bitmap(250, 120))
            using (var g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 100, 100);
                g.FillRectangle(Brushes.Lime, 100, 0, 100, 100);
                g.FillRectangle(Brushes.Blue, 200, 0, 50, 100);
                g.FillRectangle(Brushes.Black, 0, 100, 250, 20);
                bmp.Save(image, ImageFormat.Png);
            }

            IDrawing drawing = new Norvatro.Common.Utils.Drawing();
            tiles = drawing.DecoupeImage(100, 100, image);

            // 250 wide gives 3 columns (100, 100, 50) and 120 high gives 2 rows (100, 20), so 3 x
            // 2 = 6 tiles.
            Assert.Equal(6, tiles.Length);
            var pixels = new Color[6][];
            for (int i = 0; i < 6; i++)
            {
                // The tile is loaded from a copy of its bytes, because Image.FromFile keeps the
                // file locked and Dispose could not delete it.
                using (var tile = (Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(tiles[i]))))
                {
                    Assert.Equal(ImageFormat.Jpeg, tile.RawFormat);
                    Assert.Equal(new Size(100, 100), tile.Size);
                    pixels[i] = new[] { tile.GetPixel(25, 10), tile.GetPixel(25, 60), tile.GetPixel(75, 10) };
                }
            }
            Assert.True(Near(pixels[0][0], Color.Red));
            // Tile 1 is the bottom of column 0: its pixel at y=10 is image row 110, which is
            // black; its pixel at y=60 is row 160, past the 120 rows, so it is padding.
            Assert.True(Near(pixels[1][0], Color.Black));
            Assert.True(Near(pixels[1][1], Color.White));
            Assert.True(Near(pixels[2][0], Color.Lime));
            Assert.True(Near(pixels[3][0], Color.Black));
            Assert.True(Near(pixels[4][0], Color.Blue));
            // In tile 4, x=75 is image column 275, past the 250-pixel width, so it is white
            // padding.
            Assert.True(Near(pixels[4][2], Color.White));
            Assert.True(Near(pixels[5][2], Color.White));
        }
    }
}

using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VALRELIO.Helpers
{
    public static class CreateImage
    {
        /// <summary>
        /// Draws the text over the base PNG, placed by the two alignments, and saves the result as
        /// a PNG of the same size. The output folder is created if needed.
        /// </summary>
        public static void WriteTextToImage(string basePng, string outPng, FormattedText text,
            HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            var baseImage = new BitmapImage();
            baseImage.BeginInit();
            // OnLoad reads the whole file during EndInit, so the base file is not held open
            // afterwards.
            baseImage.CacheOption = BitmapCacheOption.OnLoad;
            // basePng must be an absolute path or URI. A relative path throws here.
            baseImage.UriSource = new Uri(basePng, UriKind.Absolute);
            baseImage.EndInit();

            int width = baseImage.PixelWidth;
            int height = baseImage.PixelHeight;

            // Left and Top keep 0, and Stretch is placed like Center. Example: a 400 px image with
            // 100-wide text gives a centred x of 150. Text wider than the image gives a negative
            // offset and is clipped.
            double x = 0, y = 0;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                case HorizontalAlignment.Stretch:
                    x = (width - text.Width) / 2;
                    break;
                case HorizontalAlignment.Right:
                    x = width - text.Width;
                    break;
            }

            switch (verticalAlignment)
            {
                case VerticalAlignment.Center:
                case VerticalAlignment.Stretch:
                    y = (height - text.Height) / 2;
                    break;
                case VerticalAlignment.Bottom:
                    y = height - text.Height;
                    break;
            }

            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawImage(baseImage, new Rect(0, 0, width, height));
                dc.DrawText(text, new Point(x, y));
            }

            // At 96 DPI one unit is one pixel, so the output matches the base image's pixel size.
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            Directory.CreateDirectory(Path.GetDirectoryName(outPng));
            using (var stream = File.Create(outPng))
            {
                encoder.Save(stream);
            }
        }
    }
}

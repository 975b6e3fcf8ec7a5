// Stand-in for SkiaSharp.Views.WPF (not served here): the conversion of a WPF bitmap to a SkiaSharp bitmap.
// The pixels are copied as premultiplied BGRA (converted first when the bitmap has another format).
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SkiaSharp.Views.WPF
{
    public static class WPFExtensions
    {
        public static SKBitmap ToSKBitmap(this BitmapSource bitmap)
        {
            var info = new SKImageInfo(bitmap.PixelWidth, bitmap.PixelHeight, SKColorType.Bgra8888, SKAlphaType.Premul);
            var skBitmap = new SKBitmap(info);
            BitmapSource source = bitmap.Format == PixelFormats.Pbgra32 ? bitmap : new FormatConvertedBitmap(bitmap, PixelFormats.Pbgra32, null, 0);
            source.CopyPixels(System.Windows.Int32Rect.Empty, skBitmap.GetPixels(), skBitmap.ByteCount, skBitmap.RowBytes);
            return skBitmap;
        }
    }
}

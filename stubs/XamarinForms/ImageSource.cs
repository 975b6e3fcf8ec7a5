// Stand-in for Xamarin.Forms (not served here): ImageSource, FileImageSource and StreamImageSource, with the members
// the program calls.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file)
        {
            return new FileImageSource { File = file };
        }

        // The stream is opened when the image is read.
        public static ImageSource FromStream(Func<Stream> stream)
        {
            return new StreamImageSource { Stream = token => Task.Run(stream, token) };
        }

        public static ImageSource FromUri(Uri uri)
        {
            return new UriImageSource { Uri = uri };
        }

        public static implicit operator ImageSource(string source)
        {
            return FromFile(source);
        }
    }

    // An image read from a file.
    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    // An image downloaded from an address.
    public sealed class UriImageSource : ImageSource
    {
        public Uri Uri { get; set; }
    }

    // An image read from a stream.
    public class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
    }
}

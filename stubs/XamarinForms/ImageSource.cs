// Stand-in for Xamarin.Forms (not served here): ImageSource and FileImageSource, with the members the program calls.
namespace Xamarin.Forms
{
    public abstract class ImageSource : Element
    {
        public static ImageSource FromFile(string file)
        {
            return new FileImageSource { File = file };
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
}

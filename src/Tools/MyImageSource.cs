using System;
using System.IO;

namespace Tools
{
    // An image by one of three sources: a stream (owned, disposed with it), a UI image id, or a file.
    public class MyImageSource : IDisposable
    {
        public Stream Stream;
        public string ImageID;
        public string FileName;

        public static MyImageSource FromUIImageID(string id)
        {
            return new MyImageSource { ImageID = id };
        }

        public static MyImageSource FromFile(string fileName)
        {
            return new MyImageSource { FileName = fileName };
        }

        public void Dispose()
        {
            if (Stream != null)
            {
                Stream.Dispose();
                Stream = null;
            }
        }
    }
}

/*
 * Turns a channel node's logo, as returned by UIImagesManager.GetChannelLogo, into either a
 * Xamarin.Forms ImageSource or a readable Stream. The logo object may carry a ready stream, an
 * image ID that resolves to a file, or a plain file name. Both public paths check these in the
 * same order: stream first, then ID, then file name. Errors while opening are swallowed and give
 * null.
 */
using System;
using System.IO;
using SkiaSharp;
using Xamarin.Forms;

using ChList;
using Tools;
using JalneRia;

namespace PriroRel.Code
{
    class ChListImages
    {
        /// <summary>
        /// The disposable that Convert2 reports through its out parameter is not kept by this
        /// caller.
        /// </summary>
        public static ImageSource UpdateLogoImage(Node node)
        {            
            var s =JalneRia.UIImagesManager.GetChannelLogo(node);
            if (s == null) return null;
            System.IDisposable p;
            return Convert2(s, out p);
        }

        public static System.IO.Stream GetLogoImageStream(Node node)
        {
            var s = JalneRia.UIImagesManager.GetChannelLogo(node);
            if (s == null) return null;
            // A ready stream is returned as is and the logo object is not disposed on this path.
            if (s.Stream != null) return s.Stream;
            string fName = s.FileName;
            // An image ID takes priority over FileName and is resolved to a full path.
            if (s.ImageID != null) fName = JalneRia.UIImagesManager.UIImagesID2ImageSourceFromFileWithPath(s.ImageID);
            // The logo object is disposed once the file name has been taken from it, before the
            // file is opened.
            s.Dispose();
            if (fName != null)
            {
                try
                {
                    // FileShare.ReadWrite allows opening while another handle writes the file; any
                    // open error falls through to the null return.
                    return new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Picks the ImageSource by what the logo carries; p is set to the logo only in the stream
        /// case and stays null otherwise.
        /// </summary>
        public static Xamarin.Forms.ImageSource Convert2(MyImageSource s, out IDisposable p)
        {
            p = null;
            if (s == null) return null;
            Xamarin.Forms.ImageSource Result = null;
            try
            {
                if (s.Stream != null)
                {
                    // The factory returns the same stream object each time it is called.
                    Result = Xamarin.Forms.ImageSource.FromStream(() => { return s.Stream; });
                    p = s;
                }
                else
                {
                    if (s.ImageID != null)
                    {
                        string fileName = JalneRia.UIImagesManager.UIImagesID2ImageSourceFromFile(s.ImageID);
                        Result = ImageSource.FromFile(fileName);
                    }
                    else
                    {
                        if (s.FileName != null)
                        {
                            if (s.FileName.StartsWith("content://", StringComparison.Ordinal))
                            {
                                Result = ImageSource.FromStream(() => { return CPC.PlatformDepended.FileSystem.OpenStreamForReadFromContentFile(s.FileName); });
                            }
                            else Result = ImageSource.FromFile(s.FileName);
                        }
                        else
                        {
                            Result = null;
                        }
                    }
                }
            }
            catch { }
            return Result;
        }
    }
}

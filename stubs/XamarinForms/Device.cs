// Stand-in for Xamarin.Forms (not served here): Device, as Xamarin.Forms answers on WPF: the idiom is Desktop,
// the platform "WPF"; work for the main thread runs at once (this stand-in has no UI thread of its own).
using System;
using System.Diagnostics;

namespace Xamarin.Forms
{
    public enum TargetIdiom
    {
        Unsupported,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch
    }

    public enum NamedSize
    {
        Default,
        Micro,
        Small,
        Medium,
        Large,
        Body,
        Header,
        Title,
        Subtitle,
        Caption
    }

    public static class Device
    {
        public const string Android = "Android";

        public static TargetIdiom Idiom
        {
            get { return TargetIdiom.Desktop; }
        }

        public static string RuntimePlatform
        {
            get { return "WPF"; }
        }

        public static void BeginInvokeOnMainThread(Action action)
        {
            // Runs on the caller's thread before returning, unlike Xamarin.Forms, which queues the
            // action for the UI thread.
            action();
        }

        // The font sizes of the WPF platform's theme.
        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Header: return 46;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 20;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public static void OpenUri(Uri uri)
        {
            Process.Start(uri.AbsoluteUri);
        }
    }
}

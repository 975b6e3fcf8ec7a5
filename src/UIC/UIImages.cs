using System;

namespace UIC
{
    // The UI's images: files <image id>.png in the image folder (the skin's or the original one).
    public class UIImages
    {
        // An image id starting with this is not looked up in the image folder: the rest is the image itself.
        private const char DisabledImagePrefix = '!';

        public static string UIImageFolder;

        // The skin's background image file (the skin line ImageFileName).
        public static string BackgroundImageFileName = "";

        // Called when the images are reset: the platform drops the images it keeps.
        public static Action OnResetCache;

        // A channel's attribute marks (the channel list's small images).
        public enum EAttrImage
        {
            None,
            Favorite,
            Archive,
            Lock,
            Crypted
        }

        // The image id of an attribute mark (list_favorite…); null for none.
        public static string GetAttrUIImage(EAttrImage attr)
        {
            switch (attr)
            {
                case EAttrImage.Favorite: return "list_favorite";
                case EAttrImage.Archive: return "list_archive";
                case EAttrImage.Lock: return "list_lock";
                case EAttrImage.Crypted: return "list_crypted";
                default: return null;
            }
        }

        public static bool IsDisabledImage(string id)
        {
            return id.Length > 1 && id[0] == DisabledImagePrefix;
        }

        // A skin line: true when the name is an image value.
        public static bool ApplyValue(string name, string value)
        {
            if (name != "ImageFileName")
                return false;
            BackgroundImageFileName = value;
            return true;
        }

        public static void UicReset()
        {
            BackgroundImageFileName = "";
            OnResetCache?.Invoke();
        }
    }
}

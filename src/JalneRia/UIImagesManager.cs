/*
 * Turns UI image ids into file-based ImageSources under UIImages.UIImageFolder, preferring a skin
 * file when skin mode is on. Results are cached by id until Reset clears the cache. GetChannelLogo
 * picks the icon for a channel-list node from its custom logo id, its node type, the logos manager
 * or the channel type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CPC.Customization;
using CPC.Managers;
using Tools;
using Tools.ChLogos;
using UIC;
using Xamarin.Forms;

namespace JalneRia
{
  public class UIImagesManager : UIImages
  {
    private static Dictionary<string, ImageSource> _UIImagesCache = new Dictionary<string, ImageSource>();

    /// <summary>
    /// Null or empty ids give null. A disabled id (as UIImages.IsDisabledImage decides) loses its
    /// first character, and the rest is converted implicitly to an ImageSource without using the
    /// cache. Any other id is resolved once and then cached, so later skin or folder changes need
    /// Reset before they show.
    /// </summary>
    public static ImageSource MyImageFromResource(string resourceID)
    {
      if (string.IsNullOrEmpty(resourceID))
        return null;
      if (UIImages.IsDisabledImage(resourceID))
        return resourceID.Remove(0, 1);
      ImageSource cached = null;
      if (UIImagesManager._UIImagesCache.TryGetValue(resourceID, out cached))
        return cached;
      string fname = UIImagesManager.UIImagesID2ImageSourceFromFile(resourceID);
      ImageSource imageSource = fname == null ? null : ImageSource.FromFile(fname);
      UIImagesManager._UIImagesCache[resourceID] = imageSource;
      return imageSource;
    }

    /// <summary>
    /// Returns the skin's PNG path only when skin mode is on and that file exists. Otherwise it
    /// returns null, and the caller falls back to the default path.
    /// </summary>
    public static string GetUIImageNameFromSkinOrNull(string imageName)
    {
      if (SkinManager.g_bSkinMode)
      {
        string path = Path.Combine(UIImages.UIImageFolder, imageName + ".png");
        if (File.Exists(path))
          return path;
      }
      return null;
    }

    public static string UIImagesID2ImageSourceFromFile(string s)
    {
      string imageNameFromSkinOrNull = UIImagesManager.GetUIImageNameFromSkinOrNull(s);
      if (imageNameFromSkinOrNull != null)
        return imageNameFromSkinOrNull;
      // "icon" maps to an empty name, so the path ends in ".png" alone.
      if (s == "icon")
        s = "";
      return Path.Combine(UIImages.UIImageFolder, s + ".png");
    }

    public static string UIImagesID2ImageSourceFromFileWithPath(string s)
    {
      return UIImagesManager.UIImagesID2ImageSourceFromFile(s);
    }

    /// <summary>
    /// Clears this class's cache and the base UIImages state together, so ids are resolved again.
    /// </summary>
    public static void Reset()
    {
      UIImagesManager._UIImagesCache.Clear();
      UIImages.UicReset();
    }

    public static MyImageSource GetChannelLogo(ChList.Node node)
    {
      MyImageSource myImageSource = new MyImageSource();
      string customLogoId = node.GetCustomLogoID();
      // Null means no custom logo, and the type-based choice below runs. An empty string returns
      // null and skips that fallback.
      if (customLogoId != null)
      {
        if (customLogoId == "")
          return null;
        return MyImageSource.FromUIImageID(customLogoId);
      }
      switch (node.Type)
      {
        case ChList.Node.EType.tEpg:
          return MyImageSource.FromUIImageID("list_folder");
        case ChList.Node.EType.tChannel:
          if (GlobalUI.bHideChannelTypeLogos)
            return null;
          BaseTypes.Channel channel = (BaseTypes.Channel) node.Channel;
          // Outside NEUTRAL screenshot mode the logos manager is tried first. A null result falls
          // through to the generic radio or TV icon.
          if (GlobalCPC.ScreenShortMode != CPC.Customization.GlobalCPC.EScreenShotMode.NEUTRAL)
          {
            myImageSource = ChannelLogosManager._m.GetImage(channel);
            if (myImageSource != null)
              return myImageSource;
          }
          switch (channel.ChannelType)
          {
            case BaseTypes.EChannelType.TYPE_RADIO:
              return MyImageSource.FromUIImageID("list_radio");
            case BaseTypes.EChannelType.TYPE_TV:
              return MyImageSource.FromUIImageID("list_tv");
            default:
              return null;
          }
        default:
          return null;
      }
    }
  }
}

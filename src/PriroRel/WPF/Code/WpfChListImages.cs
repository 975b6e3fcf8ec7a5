/*
 * Turns image references into WPF ImageSource objects for channel-list rows: channel logos, four
 * attribute icons, and icons named by a UI image id. WpfMyImage keeps a string-keyed cache of
 * BitmapImages, and the four icon getters add their own lazily filled static fields on top of it.
 * Convert picks one source out of a MyImageSource and disposes it afterwards.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tools;
using ChList;
using JalneRia;
using System.Collections.Generic;

namespace PriroRel.WPF.Code
{
	class WpfChListImages
	{
		static ImageSource g_AttrImage_Favorite = null;
		static ImageSource g_AttrImage_Archive = null;
		static ImageSource g_AttrImage_ParentControl = null;
		static ImageSource g_AttrImage_Crypted = null;

		/// <summary>
		/// Clearing these fields only makes the getters look again. WpfMyImage still hands back the
		/// same cached instance until ResetCache empties the dictionary.
		/// </summary>
		public static void OnDestroy()
		{
			if (g_AttrImage_Favorite != null) g_AttrImage_Favorite = null;
			if (g_AttrImage_Archive != null) g_AttrImage_Archive = null;
			if (g_AttrImage_ParentControl != null) g_AttrImage_ParentControl = null;
			if (g_AttrImage_Crypted != null) g_AttrImage_Crypted = null;

			g_AttrImage_Favorite = null;
			g_AttrImage_Archive = null;
			g_AttrImage_ParentControl = null;
			g_AttrImage_Crypted = null;
		}

		public static ImageSource UpdateLogoImage(Node node)
		{
			MyImageSource pict = JalneRia.UIImagesManager.GetChannelLogo(node);
			if (pict == null)
				return null;

			return Convert(pict);
		}

		public static ImageSource GetAttrImage_Favotite()
		{
			if (g_AttrImage_Favorite == null)
				g_AttrImage_Favorite = WpfMyImage(UIImagesManager.UIImagesID2ImageSourceFromFile("list_favorite"));
			return g_AttrImage_Favorite;
		}

		public static ImageSource GetAttrImage_Archive()
		{
			if (g_AttrImage_Archive == null)
				g_AttrImage_Archive = WpfMyImage(UIImagesManager.UIImagesID2ImageSourceFromFile("list_archive"));
			return g_AttrImage_Archive;
		}

		public static ImageSource GetAttrImage_ParentControl()
		{
			if (g_AttrImage_ParentControl == null)
				g_AttrImage_ParentControl = WpfMyImage(UIImagesManager.UIImagesID2ImageSourceFromFile("lock_parent_control"));
			return g_AttrImage_ParentControl;
		}

		public static ImageSource GetAttrImage_Crypted()
		{
			if (g_AttrImage_Crypted == null)
				g_AttrImage_Crypted = WpfMyImage(UIImagesManager.UIImagesID2ImageSourceFromFile("lock_crypted"));
			return g_AttrImage_Crypted;
		}

		public static ImageSource GetAttrImage(string uiimage)
		{
			if  (!string.IsNullOrEmpty(uiimage))
				return WpfMyImage(UIImagesManager.UIImagesID2ImageSourceFromFile(uiimage));
			return null;
		}

		static Dictionary<string, ImageSource> _WpfUIImagesCache = new Dictionary<string, ImageSource>();
		/// <summary>
		/// A load that throws leaves cachedImage null, and that null is cached too. The same string
		/// then keeps returning null, with no retry, until ResetCache runs.
		/// </summary>
		public static ImageSource WpfMyImage(string s)
		{
			ImageSource cachedImage = null;
			try
			{
				if (_WpfUIImagesCache.TryGetValue(s, out cachedImage))
				{
					return cachedImage;
				}

				cachedImage = new BitmapImage(new Uri(s));
			}
			catch { }
			_WpfUIImagesCache[s] = cachedImage;
			return cachedImage;
		}

		public static void ResetCache()
		{
			_WpfUIImagesCache.Clear();
		}

		public static BitmapImage Convert(MyImageSource s)
		{
			if (s == null)
				return null;

			BitmapImage img = null;

			try
			{
				// Stream takes precedence over ImageID, which takes precedence over FileName.
				// OnLoad decodes the whole stream during EndInit, so the image stays usable after
				// s.Dispose below.
				if (s.Stream != null)
				{
					img = new BitmapImage();
					img.BeginInit();
					img.CacheOption = BitmapCacheOption.OnLoad;
					img.StreamSource = s.Stream;
					img.EndInit();
				}
				else if (s.ImageID != null)
				{
					img = new BitmapImage(new Uri(UIImagesManager.UIImagesID2ImageSourceFromFileWithPath(s.ImageID)));
				}
				else if (s.FileName != null)
				{
					img = new BitmapImage(new Uri(s.FileName));
				}
				else
					img = null;
			}
			catch { }
			// Runs on every path, including after a load threw, so callers must not use s
			// afterwards.
			s.Dispose();
			return img;
		}
	}
}

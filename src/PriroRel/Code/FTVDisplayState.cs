/*
 * Holds shared static padding and corner values for the display and, in Init2, maps the
 * Xamarin.Forms device idiom onto the app's display format. Init2 stores the format in
 * DisplayState and lets the platform display API adjust it by reference. It then passes the final
 * value to the input type manager.
 */
using System;

using PriroRel.PlatformDependedCode;

using BaseTypes;

using CPC.Engines;

using UIC;
using UIC.AppWindows;
using UIC.PlatformDepended;

using Xamarin.Forms;


namespace PriroRel.Code
{
	class FTVDisplayState
	{    
		public static Thickness SafeAreaPadding = new Thickness(0);

		public static Thickness MenuSafeAreaPadding = new Thickness(0);
		public static Thickness OsdSafeAreaPadding
		{
			get
			{
				return _OsdSafeAreaPadding;
			}
			set
			{
				_OsdSafeAreaPadding = value;
			}
		}
		/// <summary>
		/// Backing field for OsdSafeAreaPadding; it is public, so it can also be set directly
		/// without the property.
		/// </summary>
		public static Thickness _OsdSafeAreaPadding = new Thickness(0);    

		public static double RoundConterRarius = 0;

		public static EDisplayFormat GetDeviceDisplayFormat()
		{
			switch (Device.Idiom)
			{
				case TargetIdiom.Phone: return EDisplayFormat.Phone;
				case TargetIdiom.Tablet: return EDisplayFormat.Tablet;
				case TargetIdiom.TV: return EDisplayFormat.TV;
				case TargetIdiom.Desktop:
					return EDisplayFormat.Desktop;
				// Any other idiom falls back to Phone.
				default: return EDisplayFormat.Phone;
			}
		}

		public static void Init2()
		{
			try
			{
				DisplayState.DisplayFormat2 = GetDeviceDisplayFormat();
				if (Log.g_EngineLog != null && Log.g_EngineLog.IsLogEnabled) Log.WriteLine(string.Format("screen Idiom: {0} detected {1}", Device.Idiom, DisplayState.DisplayFormat2));
				// The platform API may change the detected format, so the input manager is told
				// only after this call.
				UIC.PlatformDepended.API.DisplayPlatformApi.UpdateDisplayFormat(ref DisplayState.DisplayFormat2);
				UIC.Managers.InputTypeManager.OnDisplayFormat(DisplayState.DisplayFormat2);
				// Desktop is forced from the raw idiom, not from the format the platform API
				// settled on.
				DisplayState.ForceIsDesktop = Device.Idiom == TargetIdiom.Desktop;
			}
			catch (Exception ex)
			{
				// Exceptions are only logged, leaving whatever format had already been stored.
				if (Log.g_EngineLog != null) Log.WriteLine("Init2 crash: " + ex.ToString());
			}
		}      
	}   
}

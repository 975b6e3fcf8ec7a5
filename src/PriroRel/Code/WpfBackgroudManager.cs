/*
 * Builds a radial gradient brush from the skin's gradient colours, with a transparency byte chosen
 * by the background type.
 */
using System.Windows;
using System.Windows.Media;
using PriroRel.WPF.Code;

namespace PriroRel.Code
{
	// The app's backgrounds as WPF brushes: the radial gradient of the skin's colours.
	public class WpfBackgroudManager : JalneRia.WFBackgroudManager
	{
		public static Brush GetBackground(EType type)
		{
			byte a = type == EType.OSD ? GetOsdTransparency() : type == EType.LeftPanel ? GetLeftPanelTransparency() : (byte)255;
			Xamarin.Forms.Color[] c = CreateGradientBackgroundColor(a);
			var brush = new RadialGradientBrush { Center = new Point(g_CenterX, g_CenterY), GradientOrigin = new Point(g_CenterX, g_CenterY), RadiusX = g_RadiusX, RadiusY = g_RadiusY };
			for (int i = 0; i < c.Length; i++)
				brush.GradientStops.Add(new GradientStop(c[i].FormsColor2WPF(), c.Length > 1 ? (double)i / (c.Length - 1) : 0));
			return brush;
		}
	}
}

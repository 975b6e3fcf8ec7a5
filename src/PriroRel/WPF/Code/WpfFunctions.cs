/*
 * Turns Forms colors (channels 0…1) into WPF colors: each channel times 255, truncated, so 0.5
 * gives 127.
 */
namespace PriroRel.WPF.Code
{
	// Helpers between Forms and WPF.
	static class WpfFunctions
	{
		public static System.Windows.Media.Color FormsColor2WPF(this Xamarin.Forms.Color c)
		{
			return System.Windows.Media.Color.FromArgb((byte)(c.A * 255), (byte)(c.R * 255), (byte)(c.G * 255), (byte)(c.B * 255));
		}
	}
}

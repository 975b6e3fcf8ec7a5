namespace PriroRel.XUI
{
	// The Forms view an animation runs on.
	class ViewContainer : UIC.AppWindows.ViewContainer
	{
		public ViewContainer(Xamarin.Forms.View view) : base(view)
		{
		}
	}
}

namespace PriroRel.MyViews.Helpers
{
	// What a renderer does when the focus manager gives its view the focus or takes it away.
	public interface INativeFocusAPI
	{
		void INativeFocusAPI_OnFocusChanged(bool hasFocus);
	}
}

/*
 * Declares a transparent teletext view that owns a TeletextApi and forwards its drawing work to an
 * optional native renderer. MyInvalidate and GetBaseRender go through the Renderer field, which a
 * platform renderer is expected to set. Page selection by touch reaches SelectPageByTouch through
 * OnSelectPageByTouch.
 */
using Xamarin.Forms;

using BaseEngine;

namespace PriroRel.MyViews
{
	class TeletextView : View
	{
		public interface INativeTeletextRenderer
		{
			void MyInvalidate();

			UIC.Teletext.TeletextRenderBase GetBaseRender();

		}

		public TeletextApi API;
		public INativeTeletextRenderer Renderer;

		public bool _bFirstRendered = false;

		public UIC.Teletext.TeletextVideoPanel.OnTouchNumberHandler SelectPageByTouch;

		public TeletextView(TeletextApi api, UIC.Teletext.TeletextVideoPanel.OnTouchNumberHandler proc)
        {
			this.BackgroundColor = JalneRia.MyColors.Transparent;
			API = api;
			// The handler is added with +=, so a null proc leaves SelectPageByTouch null, and
			// OnSelectPageByTouch then does nothing.
			this.SelectPageByTouch += proc;
		}

		public void OnSelectPageByTouch(int num)
		{
			if (SelectPageByTouch != null)
				SelectPageByTouch(num);

		}

		public bool IsFirstRendered()
		{
			return _bFirstRendered;
		}

		public void MyInvalidate()
		{
			if (Renderer != null)
			{
				Renderer.MyInvalidate();
			}
		}

		public UIC.Teletext.TeletextRenderBase GetBaseRender()
		{
			// Without an attached renderer there is no base render, so callers must handle null.
			if(Renderer == null)
				return null;

			return Renderer.GetBaseRender();
		}
	}
}

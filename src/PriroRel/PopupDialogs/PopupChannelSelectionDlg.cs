/*
 * Adds one button per channel of ChList.ChannelList._m and marks the channel whose ID equals
 * current with a bullet. A press closes the popup first, then hands that channel's ID to onSelect.
 */
using BaseTypes;
using UIC.AppWindows;
using UIC.PlatformDepended;

namespace PriroRel.PopupDialogs
{
	// Picks a channel of the channel list; the given one marked.
	class PopupChannelSelectionDlg : PopupBaseDialog
	{
		public PopupChannelSelectionDlg(AppWindow wnd) : base(wnd)
		{
		}

		public override bool IsPopupMenu { get { return true; } }

		public void Show(ChannelID current, SelectChannelEventHandler onSelect)
		{
			foreach (Channel ch in ChList.ChannelList._m.Channels)
			{
				Channel channel = ch;
				AddButton(_Frame, (channel.m_ID.Equals(current) ? "• " : "") + channel.m_Caption, () =>
				{
					Close();
					onSelect?.Invoke(channel.m_ID);
				});
			}
			ShowPopup();
		}
	}
}

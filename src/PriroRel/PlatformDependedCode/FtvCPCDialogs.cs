/*
 * Shows a tooltip popup on the main window and, if Show reports success, closes it about three
 * seconds later. A background task sleeps for that time, then posts Close to the UI thread.
 */
using System.Threading;
using System.Threading.Tasks;

using static CPC.PlatformDepended;

using UIC.AppWindows;


namespace PriroRel.PlatformDependedCode
{
	internal class FtvCPCDialogs : UIC.PD.UicImplementOfCpcDialogs
	{
		public override void ShowTooltipDialog(string text)
		{
			PopupDialogs.PopupToolTipTextMessage popup = new PopupDialogs.PopupToolTipTextMessage(AppWindowsManager.MainWindow);
			if (popup.Show(text))
			{
				Task.Run(() =>
				{
					Thread.Sleep(3000);
					Sync.UIRunAsync(() => popup.Close());
				});
			}
		}
	}
}

/*
 * Runs actions on the Xamarin.Forms main thread, either posted without waiting or blocking until
 * they finish. The constructor records the creating thread's ID as the main thread, so it needs to
 * be built on the UI thread for the inline check to hold.
 */
using System;
using System.Threading;
using System.Windows.Threading;

using Xamarin.Forms;

namespace PriroRel.PlatformDependedCode
{
	class WpfSync : CPC.PlatformDepended.ISync
	{
		int _MainThreadID;
		public WpfSync()
		{
			_MainThreadID = Environment.CurrentManagedThreadId;
		}

		public void UIRunAsync(Action action)
		{			
			Device.BeginInvokeOnMainThread(action);			
		}

		public void UIRunSyncAndWait(Action action)
		{
			// On the main thread the action runs inline, because posting and then waiting here
			// would block the very thread that must run it.
			if (Environment.CurrentManagedThreadId == _MainThreadID)
			
			{
				action.Invoke();
				return;
			}
			using (ManualResetEvent ev = new ManualResetEvent(false))
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					action.Invoke();
					ev.Set();
				});

				// Blocks the caller until the posted action has run and set the event.
				ev.WaitOne();
			}
		}
	}
}

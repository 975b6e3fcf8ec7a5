/*
 * Implements the platform dialogs with the app's own popups: message boxes, a custom list, file
 * and folder pickers and channel selection. Most dialogs open on
 * AppWindowsManager.DefaultDialogWindow. File creation and folder selection first request external
 * storage permission and then use PopupFolderSelectionDlg. OsCreateFileDialog returns false, so
 * file creation always takes the popup route.
 */
using System.Collections.Generic;

using BaseTypes;

using CPC.Customization;
using static CPC.PlatformDepended;

using NoPCL;

using PriroRel.PlatformDependedCode;
using PriroRel.PopupDialogs;

using UIC.AppWindows;
using UIC.PlatformDepended;
using UIC.PopupDialogs;


namespace PriroRel.PlatformDependedCode
{
	internal class FtvEssentialsPlatformDialogs : IPlatformDialogs
	{
		const bool bUseOsDialogIfPossible = true;

		public override void PopupBaseUIElemetsDlg(EUIElementsDialogID id, DialogParams p)
		{
			// The check is on the default dialog window, but the popup is created for
			// p.OwnerAppWindow; without a default window the request is only logged, with "null"
			// in place of an empty caption or text.
			if (AppWindowsManager.DefaultDialogWindow != null)
			{
				var popup = new PopupBaseUIElementsDlg(p.OwnerAppWindow);
				popup?.Show(id, p);
			}
			else
			{
				CPC.UILog.Log("Error! Skip PopupBaseUIElemetsDlg without AppWindow " + (string.IsNullOrEmpty(p.Caption) ? "null" : p.Caption) + " " + (string.IsNullOrEmpty(p.Text) ? "null" : p.Text));
			}
		}

		public override void MessageBox_WithCustom(string caption, string text, SimpleEventHandler evOk, string custom, SimpleEventHandler evCustom)
		{
			DialogParams p = new DialogParams(AppWindowsManager.DefaultDialogWindow);
			p.Caption = caption;
			p.Text = text;
			p.CustomText = custom;
			// The given handlers are wrapped in new delegates that call them when the dialog fires
			// its OK or custom event.
			p.OKEvent = new SimpleEventHandler(() => { evOk(); });
			p.CustomEvent = new SimpleEventHandler(() => { evCustom(); });
			new PopupBaseUIElementsDlg(p.OwnerAppWindow).Show(EUIElementsDialogID.Custom, p);

		}


		public override void ShowCustomListDlg(List<string> list, int current, string caption, SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect = false)
		{
			Sync.UIRunAsync(() =>
			{
				// Posted to the UI thread, so callers may be on any thread; an empty caption is
				// replaced by "listDlg" in the fourth argument.
				new PopupCustomListMenu(AppWindowsManager.DefaultDialogWindow).Show(list, current, caption, string.IsNullOrEmpty(caption) ? "listDlg" : caption, onSelect, notReturnFocusAfterSelect);
			});
		}


		public override bool OsCreateFileDialog(string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
		{
			// Always false, which sends CreateFileDlg to the built-in folder popup.
			return false;

		}

		public override void OpenFileDialog(string folder, string extMask, string extMaskList, SelectFileEventHandler SelectFileEvent, bool notReturnFocusAfterSelect = false)
		{
			PopupFolderSelectionDlg.SelectFileOverSelfDialog(AppWindowsManager.DefaultDialogWindow, folder, extMask, SelectFileEvent, extMaskList, notReturnFocusAfterSelect);
		}

		public override void ShowChannelSelectionDlg(ChannelID chID, SelectChannelEventHandler SelectChannelEvent)
		{
			new PopupChannelSelectionDlg(AppWindowsManager.DefaultDialogWindow).Show(chID, SelectChannelEvent);
		}

		/// <summary>
		/// The body has no await, so the permission request and the dialog call run in order on the
		/// calling thread.
		/// </summary>
		public override async void SelectFolderDialogAsync(string inFolder, SelectFolderEventHandler SelectFileEvent)
		{
            FileSystem.RequestExternalStoragePermissionsIfNeed();
            ProgTVFolderDialog(inFolder, SelectFileEvent);
		}




        protected void ProgTVFolderDialog(string inFolder, SelectFolderEventHandler SelectFileEvent)
        {
            PopupFolderSelectionDlg dialog = new PopupFolderSelectionDlg(AppWindowsManager.DefaultDialogWindow);
            dialog.Show(inFolder, (string fname, System.IO.Stream streamOrNull, string fileCaption) =>
            {
                // Only the selected path reaches the handler; the popup's stream and caption are
                // dropped.
                if (SelectFileEvent != null) SelectFileEvent.Invoke(fname);
            }, true, "*.*");            
        }



		public override void CreateFileDlg(string folder, string defFileName, SelectFileEventHandler SelectFileEvent)
		{
            FileSystem.RequestExternalStoragePermissionsIfNeed();
			if (OsCreateFileDialog(folder, defFileName, SelectFileEvent))
			{

			}
			else
			{
				PopupFolderSelectionDlg dialog = new PopupFolderSelectionDlg(AppWindowsManager.DefaultDialogWindow);
				dialog.Show(folder, (string fname, System.IO.Stream streamOrNull, string fileCaption) =>
				{
					// The picked folder is joined with the default file name and passed through
					// GenUniqFileName, for example "/rec" and "a.ts" give "/rec/a.ts" before that
					// step; the handler also receives the popup's stream and caption.
					string fileName = System.IO.Path.Combine(fname, defFileName);
					fileName = Tools.MyFileFunctions.GenUniqFileName(fileName);
					if (SelectFileEvent != null) SelectFileEvent(fileName, streamOrNull, fileCaption);
				}, true, "*.*");
			}
		}
	}
}

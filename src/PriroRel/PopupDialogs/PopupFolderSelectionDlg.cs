using System;
using System.IO;
using BaseTypes;
using JalneRia;
using PriroRel.MyViews;
using UIC.AppWindows;
using UIC.PlatformDepended;
using Xamarin.Forms;

namespace PriroRel.PopupDialogs
{
	// Picks a folder (its subfolders and "..", then Select) or, for a file, a file matching the mask in it.
	class PopupFolderSelectionDlg : PopupBaseDialog
	{
		readonly StackLayout _List = new StackLayout();
		SelectFileEventHandler _OnSelect;
		bool _bSelectFolder;
		string _Mask;
		string _Folder;

		public PopupFolderSelectionDlg(AppWindow wnd) : base(wnd)
		{
			_Frame.Children.Add(new ScrollView() { Content = _List });
		}

		public void Show(string folder, SelectFileEventHandler onSelect, bool selectFolder, string mask)
		{
			_OnSelect = onSelect;
			_bSelectFolder = selectFolder;
			// A null or empty mask lists every file.
			_Mask = string.IsNullOrEmpty(mask) ? "*.*" : mask;
			// The Select button exists only when picking a folder; for a file, clicking its row
			// picks it.
			if (selectFolder)
			{
				var row = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
				// _Folder is read at the click, so the folder shown then is chosen, not the one
				// first opened.
				AddButton(row, CPC.Loc.g.GetString("Button_Select"), () => Select(_Folder));
				_Frame.Children.Add(row);
			}
			ShowFolder(folder);
			ShowPopup();
		}

		// A file picked over the app's own dialog (extMask: one mask of extMaskList).
		public static void SelectFileOverSelfDialog(AppWindow wnd, string folder, string extMask, SelectFileEventHandler onSelect, string extMaskList, bool notReturnFocusAfterSelect)
		{
			new PopupFolderSelectionDlg(wnd).Show(folder, onSelect, false, extMask);
		}

		void ShowFolder(string folder)
		{
			_Folder = folder;
			_List.Children.Clear();
			// A root has no parent, so it gets no "..". The ".." is added before the try, so it
			// stays when the folder can't be read.
			var parent = Directory.GetParent(folder);
			if (parent != null)
				AddButton(_List, "..", () => ShowFolder(parent.FullName));
			try
			{
				foreach (var d in Directory.GetDirectories(folder))
				{
					// Each button keeps its own path.
					string dir = d;
					AddButton(_List, Path.GetFileName(d), () => ShowFolder(dir));
				}
				if (!_bSelectFolder)
				{
					foreach (var f in Directory.GetFiles(folder, _Mask))
					{
						string file = f;
						AddButton(_List, Path.GetFileName(f), () => Select(file));
					}
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				// A folder that can't be read (no rights, gone): its error in the list, ".." still leads back.
				_List.Children.Add(new DescriptionLabel() { Text = e.Message, TextColor = MyColors.ErrorColor });
			}
		}

		void Select(string path)
		{
			// The dialog closes first; then the handler gets the path, a null and the file name.
			Close();
			_OnSelect?.Invoke(path, null, Path.GetFileName(path));
		}
	}
}

/*
 * Declares the dialogs a platform must supply and the callback types they answer through. Methods
 * that let the user choose something return nothing. The chosen index, file, folder or channel is
 * handed to the delegate passed in, so the caller continues inside that callback.
 */
using System.Collections.Generic;
using System.IO;
using BaseTypes;
using PriroRel;
using UIC.PopupDialogs;

namespace UIC.PlatformDepended
{
    public delegate void SelectItemEventHandler(int index);
    /// <summary>
    /// A chosen file may come as a bare name, or with an open stream and a caption. Both extras
    /// default to null, so a handler must work from the name alone.
    /// </summary>
    public delegate void SelectFileEventHandler(string fname, Stream streamOrNull = null, string fileCaption = null);
    public delegate void SelectFolderEventHandler(string folder);
    public delegate void SelectChannelEventHandler(ChannelID chID);

    // The dialogs of the platform (on Windows the program's own popups: FtvEssentialsPlatformDialogs).
    public abstract class IPlatformDialogs
    {
        public abstract void PopupBaseUIElemetsDlg(EUIElementsDialogID id, DialogParams p);
        public abstract void MessageBox_WithCustom(string caption, string text, SimpleEventHandler evOk, string custom, SimpleEventHandler evCustom);
        public abstract void ShowCustomListDlg(List<string> list, int current, string caption, SelectItemEventHandler onSelect, bool notReturnFocusAfterSelect = false);
        // The OS's own save dialog; false when there is none (the program's dialog is used).
        public abstract bool OsCreateFileDialog(string folder, string defFileName, SelectFileEventHandler SelectFileEvent);
        public abstract void OpenFileDialog(string folder, string extMask, string extMaskList, SelectFileEventHandler SelectFileEvent, bool notReturnFocusAfterSelect = false);
        public abstract void ShowChannelSelectionDlg(ChannelID chID, SelectChannelEventHandler SelectChannelEvent);
        /// <summary>
        /// The Async suffix marks the one folder chooser; its choice, like the others, arrives only
        /// through the delegate.
        /// </summary>
        public abstract void SelectFolderDialogAsync(string inFolder, SelectFolderEventHandler SelectFileEvent);
        public abstract void CreateFileDlg(string folder, string defFileName, SelectFileEventHandler SelectFileEvent);
    }
}

/*
 * Wraps a native text entry in a hidden panel that serves as a search box and, in read-only form,
 * as a message line. The owner set through ISearchTextPanelView_SetOwner receives text changes,
 * Enter, Menu, other keys and focus gains. Handlers call it directly, so it has to be set before
 * input arrives. In stretched mode the panel is a star child of the parent group, shown and hidden
 * by index. Otherwise it has a fixed width that the top panel's width pass adjusts:
 * UpdateWidthPull reserves space, then ApplyWidth clamps the final width.
 */
using System;
using static UIC.PlatformDepended.API;
using UIC;
using UIC.UIElementModels;
using PriroRel.FtvAppWindows;
using static PriroRel.MyViews.NativeEntry;
using UIC.Actions;
using CPC;
using static UIC.PlatformDepended.API.VirtKeyboard;
using UIC.Managers;
using UIC.Helpers;
using PriroRel.MyViews.Helpers;

namespace PriroRel.UIElements.TopPanel
{
	internal class SearchTextPanelView : ISearchTextPanelView
	{
		#region Fields
		private Xamarin.Forms.StackLayout _SearchTextPanel = new Xamarin.Forms.StackLayout();

		private MyViews.NativeEntry _SearchTextBox;
		private SearchTextPanelModel _Model;
		private ISearchTextPanelOwner _Owner;
		/// <summary>
		/// Stays -1 when the panel was added with AddChild; only a star child gets an index and is
		/// toggled through the parent group.
		/// </summary>
		private int _GroupIndex = -1;
		private IGroup _ParentGroup;

		/// <summary>
		/// A read-only entry means the box holds a message rather than search input.
		/// </summary>
		private bool IsMessageModeInTextBox => ( _SearchTextBox as Xamarin.Forms.InputView ).IsReadOnly;

		private double MAX_WIDTH => Dimentions.TextBoxExtraLongWidth;
		#endregion

		public SearchTextPanelView( IGroup parent, SearchTextPanelModel model )
		{
			_Model = model;
			_ParentGroup = parent;
			_SearchTextBox = new MyViews.NativeEntry(_Model.OwnerAppWindow);
			_SearchTextPanel.IsVisible = false;
			_SearchTextPanel.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
			_SearchTextPanel.HorizontalOptions = _Model.bStretchHorizontally ? Xamarin.Forms.LayoutOptions.FillAndExpand : Xamarin.Forms.LayoutOptions.Fill;
			_SearchTextBox.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
			_SearchTextBox.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
			_SearchTextBox.MinimumWidthRequest = Dimentions.TextBoxShortWidth;
			_SearchTextBox.TextChanged += OnTextChanged;
			_SearchTextBox.MyFocusChange += SText_FocusChange;
			_SearchTextBox.MyKeyPress += SText_KeyPress;
			_SearchTextBox.MyEditAction += _SaerchText_EditorAction;
			_SearchTextBox.Keyboard = null;
			if( ! _Model.bStretchHorizontally )
				_SearchTextBox.WidthRequest = Dimentions.TextBoxWidth;
			_SearchTextPanel.Children.Add( _SearchTextBox );
			if( InputTypeManager.IsNotNeedVirtualKeyboardForCurrentMode() )
				_SearchTextBox.bNotShowVirtualKeyboard = true;
			// The stretched branch returns early so the panel is added to the parent only once, as
			// a hidden star child.
			if( _Model.bStretchHorizontally ) {
				_GroupIndex = parent.AddStarChild( _SearchTextPanel, true );
				parent.SetVisible(_GroupIndex, false);
				return;
			}
			parent.AddChild( _SearchTextPanel );
		}
		#region IMessagesWindow
		public void ISearchTextPanelView_SetOwner( ISearchTextPanelOwner o ) => _Owner = o;
		/// <summary>
		/// Disabling releases focus before hiding the box; enabling makes it visible first and then
		/// asks for focus asynchronously.
		/// </summary>
		public void ISearchTextPanelView_EnableSearchMode( bool en ) {
			if( ! en )
				( _Model.OwnerAppWindow as AppWindowForms ).FocusManager.OnRemovedFocusedView( _SearchTextBox, true );
			if( _GroupIndex >= 0)
				_ParentGroup.SetVisible( _GroupIndex, en );
			_SearchTextPanel.IsVisible = en;
			if( en )
				( _Model.OwnerAppWindow as AppWindowForms ).FocusManager.DoAsyncRequestFocus( _SearchTextBox );
		}
		public void ISearchTextPanelView_SelectLastChar()
		{
			// Selects just the final character, e.g. text "abcde" selects positions 4 to 5; empty
			// text is left alone.
			int len = _SearchTextBox.Text.Length;
			if( len > 0 )
				_SearchTextBox.SetSelection(len - 1, len);
		}
		public void ISearchTextPanelView_ResetSelectionAndCursorToEnd()
		{
			// Any failure here is logged and swallowed so the caller carries on.
			try
			{
				_SearchTextBox.SetSelection(_SearchTextBox.Text.Length);
			}
			catch( Exception ex )
			{
				CPC.UILog.Log( "ResetSelectionAndCursorToEnd Error " + ex.ToString() );
			}
		}
		public void ISearchTextPanelView_SetText( string s, bool msgMode ) 
		{
			// Read-only state is set before the text, so message text does not reach the owner
			// through OnTextChanged. Leaving message mode clears it first, so the new text is
			// forwarded.
			if( msgMode != _SearchTextBox.IsReadOnly)
			{
				_SearchTextBox.IsReadOnly = msgMode;
				_SearchTextBox.TextColor = msgMode ? JalneRia.MyColors.DisabledMainColor : JalneRia.MyColors.EditorTextColor;
			}
			_SearchTextBox.Text = s;
		}
		public String ISearchTextPanelView_GetText() => _SearchTextBox.Text;
		public void ISearchTextPanelView_ShowKeyboard() => ShowKeyboard( _SearchTextBox.GetKeybordObject() );
		public void ISearchTextPanelView_HideKeyboard() => HideKeyboard( _SearchTextBox.GetKeybordObject() );
		public void ISearchTextPanelView_DoRequestFocus() => ( _Model.OwnerAppWindow as AppWindowForms ).FocusManager.DoRequestFocus( _SearchTextBox );
		public void ISearchTextPanelView_SetNotShowVirtualKeyboard( bool v ) => _SearchTextBox.bNotShowVirtualKeyboard = v;
		#endregion
		public void ISearchTextPanelView_ShowPopupKeyboardTypeDialog(EventHandler OnOK) => ShowPopupKeyboardTypeDialog( _Model, true, OnOK );
		/// <summary>
		/// The box is shown only if more width remains than its minimum. It then takes up to
		/// MAX_WIDTH, never more than what remains, so parentWidth stops at zero.
		/// </summary>
		public Boolean ITopPanelItem_UpdateWidthPull( ref Double parentWidth )
		{
			Double MaxWidth = Dimentions.TextBoxWidth;
			_SearchTextBox.IsVisible = parentWidth > _SearchTextBox.MinimumWidthRequest;
			if( !_SearchTextBox.IsVisible )
				return false;
			parentWidth -= Math.Min( MAX_WIDTH, parentWidth );
			return true;
		}
		public bool ApplyWidth( double parentWidth )
		{
			if( !_SearchTextBox.IsVisible ) {
				_SearchTextPanel.WidthRequest = 0;
				return false;
			}
			// A stretched box gets its width from the star layout.
			if( _Model.bStretchHorizontally ) // Close2Number
				return true;
			// #.5.04.02 - for expand2num
			parentWidth += Dimentions.TextBoxWidth;
			// Leftover width plus the base text-box width, clamped between the short and long
			// widths; with no leftover, the base width is used if it lies within that range.
			Double finalWidth = Math.Max( Math.Min( parentWidth, Dimentions.TextBoxLongWidth ), Dimentions.TextBoxShortWidth );
			_SearchTextBox.WidthRequest = finalWidth;
			// Forces a layout pass so the new width request takes effect at once.
			FrameworkConverter.ForceLayout(_SearchTextPanel);
			return true;
		}
		// UI-Events
		private void OnTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e ) 
		{
			// #2.40.65
			if( !IsMessageModeInTextBox )
				_Owner.ISearchTextPanelOwner_OnTextChanged(_SearchTextBox.Text);
		}
		private void SText_KeyPress(object sender, MyExtKeyPressEventArgs args2 )
		{
			// Every key press counts as user activity, even outside search mode.
			_Model.OwnerAppWindow.IUIMainApi_AnyEventForNotSleep();
			if( !_Model.bSearchMode )
				return;
			// Reset so the owner decides whether the key is consumed.
			args2.Handled = false;
			UICKeyEventArgs args = args2.UicArgs;
			bool isDown = args.bIsDown;
			MyKeycode key = args.UpdatedKey;
			switch( key ) 
			{
				// At cursor 0, Left moves focus to the neighbouring view instead of the cursor.
				// Both key-down and key-up return early, so the owner never sees that key.
				case MyKeycode.DPAD_LEFT:
					if( _SearchTextBox.CursorPosition == 0 ) {
						if( isDown ) {
							UiSounds.PlayClick();
							(_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoFindLeft(false);
						}
						return;
					}
					break;	
				// Same as Left, but at the end of the text.
				case MyKeycode.DPAD_RIGHT:
					if( _SearchTextBox.CursorPosition == _SearchTextBox.Text.Length ) {
						if( isDown ) {
							UiSounds.PlayClick();
							(_Model.OwnerAppWindow as AppWindowForms).FocusManager.DoFindRight(false);
						}
						return;
					}
					break;
				// Enter and Menu act on key-down only; both phases are kept from the generic owner
				// handler.
				case MyKeycode.ENTER:
					if( isDown ) 
					{
						UiSounds.PlayClick();
						_Owner.ISearchTextPanelOwner_OnEnterKey( _SearchTextBox.Text );
					}
					return;
				case MyKeycode.MENU:
					if( isDown ) {
						UiSounds.PlayClick();
						_Owner.ISearchTextPanelOwner_OnMenu();
					}
					return;
			}
			// Arrows away from the text edges and all other keys go to the owner, which can set
			// Handled by reference.
			_Owner.ISearchTextPanelOwner_OnKeyPress( args2.UicArgs, ref args2.Handled );
		}
		private void SText_FocusChange(bool hasFocus)
		{
			// Gaining focus notifies the owner and opens the on-screen keyboard; losing focus does
			// nothing.
			if( hasFocus ) {
				_Owner.ISearchTextPanelOwner_OnTextBoxPanelFocus();
				ISearchTextPanelView_ShowKeyboard();
			}
		}
		private Boolean _SaerchText_EditorAction(EImeAction act, Boolean isDown)
		{
			// Done, Next and Search act like Enter and then close the keyboard. Returning true
			// marks the action as used on both down and up.
			if( act == EImeAction.Done ||  act == EImeAction.Next || act == EImeAction.Search ) 
			{ 
				if( isDown )  {
					_Owner.ISearchTextPanelOwner_OnEnterKey( _SearchTextBox.Text );
					ISearchTextPanelView_HideKeyboard();
				}
				return true;
			}
			return false;
		}
	}
}

/*
 * Builds one row of a channel list as a Grid whose rows, columns and children depend on the
 * display mode read from ChannelListOverListView._CreatingMode when the row is constructed. The
 * constructor places the logo, caption, description, an optional attribute-icon stack and a guide
 * progress bar. It then stretches a touch background over every cell and binds the children to
 * properties of the row's binding context. Clicks and context-menu requests from the touch
 * background are passed to the owner list of the bound ChannelItemModel. Every row shares one
 * lazily computed progress bar height.
 */
using ChList;
using PriroRel.MyViews.CLOLV;
using PriroRel.MyViews.Helpers;
using JalneRia;
using System;
using UIC;
using UIC.Epg;
using UIC.UIElementModels;
using Xamarin.Forms;

namespace PriroRel.MyViews.CLOLV
    {
	/// <summary>
	/// relevant for channels list over EPG guide by channel mode
	/// </summary>
    class MyChannelLayout : Grid, PriroRel.Code.FtvPopupMenus.IChannelListContextMenuOwner
        {
        /// <summary>
        /// special container for attribute logos (like CA(con-access),teletext,subtitles,bad signal quality,no signal)
        /// </summary>
        StackLayout _AttrImagesFrameLayout;

        /// <summary>
		/// first is channel logo/caption, second is program caption and third is program description
		/// NOTE: not only fixed size, must use Content in order to alloc rest of place:
		/// https://developer.xamarin.com/recipes/cs/ui/layout/grid/grid-definitions/
		/// I'm keeping it single Grid for single physical lines.. cannot be separated
		/// </summary>
		public MyChannelLayout()
            {
			VerticalOptions = LayoutOptions.Fill;
			ColumnSpacing = 0.0; RowSpacing = 0.0;
			// The mode is read only once, here, so it must be set before rows are created; rows
			// that already exist keep their old layout.
			var Mode = ChannelListOverListView._CreatingMode;
			// The logo-only modes get three auto-height rows and three columns, and their children
			// are placed here. The switch below only sizes the logo and limits the caption lines
			// for these modes.
			if (Mode == ChannelItemBaseModel.EMode.SmallLogoOnly ||
				Mode == ChannelItemBaseModel.EMode.LargeLogoOnly)
				{
				RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
				RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
				RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

				ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
				ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
				// The fixed third column has the same width as the attribute icons, so the icon
				// stack fits it exactly.
				ColumnDefinitions.Add(new ColumnDefinition() { Width = UIC.Dimentions.ChannelAttrLogoSizeDip });


				FrameworkConverter.GridAdd(this, _LogoView, 0, 0 );
				Grid.SetRowSpan(_LogoView, 2);

				FrameworkConverter.GridAdd(this, _Caption, 1, 0);
				Grid.SetColumnSpan(_Caption, 2);
				FrameworkConverter.GridAdd(this, _Description, 1, 1);
				Grid.SetColumnSpan(_Description, 2);

                _AttrImagesFrameLayout = new StackLayout();
				FrameworkConverter.GridAdd(this, _AttrImagesFrameLayout , 2, 0);
				Grid.SetRowSpan(_AttrImagesFrameLayout , 2);
				}
            switch(Mode)
			{
				// Grid mode uses two auto rows and no column definitions, with the logo centred
				// and the caption text centred.
				case ChannelItemBaseModel.EMode.GridLogoAndCaption:
					RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

					_LogoView.WidthRequest = UIC.Dimentions.GridLogoWidth;
					_LogoView.HeightRequest = UIC.Dimentions.GridLogoHeight;
					_LogoView.HorizontalOptions = LayoutOptions.Center;
					FrameworkConverter.GridAdd(this, _LogoView , 0, 0);

                    // With fixed row heights the caption is cut to one line, so every row keeps
                    // the same height.
                    _Caption.MaxLines = ChannelListOverListView.FIXED_ROW_HIEGHT ? 1 : UIC.Dimentions.ChList_MaxCaptionLines;
                    _Caption.HorizontalTextAlignment = TextAlignment.Center;
					_Caption.FontSize = UIC.Dimentions.ChList_CaptionFont;
					FrameworkConverter.GridAdd(this, _Caption, 0, 1);

					break;

				case ChannelItemBaseModel.EMode.SmallLogoOnly:
					_LogoView.WidthRequest = UIC.Dimentions.ChList_LogoWidthDip;
					_LogoView.HeightRequest = UIC.Dimentions.ChList_LogoHeightDip;
                    _Caption.MaxLines = ChannelListOverListView.FIXED_ROW_HIEGHT ? 1 : UIC.Dimentions.ChList_MaxCaptionLines;
					break;

				case ChannelItemBaseModel.EMode.LargeLogoOnly:
					_LogoView.WidthRequest = UIC.Dimentions.ChList_LargeLogoWidthDip;
					_LogoView.HeightRequest = UIC.Dimentions.ChList_LargeLogoHeightDip;
                    // Unlike the other modes, fixed rows here still allow ChList_MaxCaptionLines
                    // rather than one line, and free rows allow the larger limit.
                    _Caption.MaxLines = ChannelListOverListView.FIXED_ROW_HIEGHT ? UIC.Dimentions.ChList_MaxCaptionLines : UIC.Dimentions.ChList_LargeMaxCaptionLines;
                    break;

                case ChannelItemBaseModel.EMode.SmallLogoWithCaptionAndDescription:
				case ChannelItemBaseModel.EMode.SmallLogoWithCaption:
					// Both small-logo modes share placement. Only the description variant adds
					// three rows and a description spanning two columns; the plain variant has a
					// single row.
					if (Mode == ChannelItemBaseModel.EMode.SmallLogoWithCaptionAndDescription)
					{
						RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
						RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
						RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

						ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
						ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

						FrameworkConverter.GridAdd(this, _Description, 0, 1);
						Grid.SetColumnSpan(_Description, 2);
					}
					else
					{
						RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
						ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
						ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
					}

					FrameworkConverter.GridAdd(this, _LogoView, 0, 0);
					FrameworkConverter.GridAdd(this, _Caption, 1, 0);

					// The logo is made square with a side equal to the caption font size, so it
					// matches the height of the caption text.
					_LogoView.HeightRequest = _LogoView.WidthRequest = UIC.Dimentions.ChList_CaptionFont;
                    _Caption.MaxLines = ChannelListOverListView.FIXED_ROW_HIEGHT ? 1 : UIC.Dimentions.ChList_MaxCaptionLines;

					// The icon stack shares the caption's cell and is aligned to its end, so the
					// icons sit at the right edge of the caption. It spans one row in the plain
					// mode and three in the description mode.
					_AttrImagesFrameLayout = new StackLayout() { HorizontalOptions = LayoutOptions.End };
					FrameworkConverter.GridAdd(this, _AttrImagesFrameLayout , 1, 0);
					Grid.SetRowSpan(_AttrImagesFrameLayout , Mode == ChannelItemBaseModel.EMode.SmallLogoWithCaption ? 1 : 3);

					break;
			}

			// The touch background is added after most children, so it is drawn above them and
			// receives touches over the whole item. It spans every defined row and column. In grid
			// mode there are no column definitions, so no column span is set.
			FrameworkConverter.GridAdd(this, _TouchBackground, 0, 0);
			if (RowDefinitions.Count > 1)
				Grid.SetRowSpan(_TouchBackground, RowDefinitions.Count);
			if (ColumnDefinitions.Count > 1)
				Grid.SetColumnSpan(_TouchBackground, ColumnDefinitions.Count);

			// Fit the logo into the control, preserving its aspect ratio:
			_LogoView.Aspect = Aspect.AspectFit;
 
			// common graphical arrangements for most modes (not relevant for GridLogoAndCaption):
			if (Mode != ChannelItemBaseModel.EMode.GridLogoAndCaption)
			{
				_LogoView.VerticalOptions = LayoutOptions.Center;
				bool bIsSmallLogoMode = Mode == ChannelItemBaseModel.EMode.SmallLogoWithCaptionAndDescription
					|| Mode == ChannelItemBaseModel.EMode.SmallLogoWithCaption;
				// The right margin separates the logo from the caption: small-logo modes use a
				// configured gap, and the logo-only modes use 5.
				_LogoView.Margin = new Thickness(0.0, 0.0, bIsSmallLogoMode ? UIC.Dimentions.SmallLogoAndCaptionDivSpace : 5.0 , 0.0);

				// The description and the progress bar are set up only for modes that have a
				// description row: the two logo-only modes and SmallLogoWithCaptionAndDescription.
				if (Mode != ChannelItemBaseModel.EMode.SmallLogoWithCaption)
				{
					_Description.SetBinding(Label.TextProperty, "DescriptionText");

					// One line with fixed rows, otherwise the large limit for LargeLogoOnly and
					// the normal limit for the other modes.
					_Description.MaxLines = ChannelListOverListView.FIXED_ROW_HIEGHT ? 1 :  Mode == ChannelItemBaseModel.EMode.LargeLogoOnly  ? UIC.Dimentions.ChList_LargeMaxDescriptionLines : UIC.Dimentions.ChList_MaxDescriptionLines;
					_Description.TextColor = JalneRia.MyColors.SecondColor;
					_Description.FontSize = UIC.Dimentions.ChList_DescriptionFont;
					_Description.Margin = new Thickness(0.0, UIC.Dimentions.CaptionAndDescriptionMinusDiv, 0.0, 0.0);
					_Description.HorizontalOptions = LayoutOptions.FillAndExpand;

					// The bar is created only here, so _GuideProgressBarView stays null in grid
					// mode and in SmallLogoWithCaption.
					_GuideProgressBarView = new FormsMyProgressBar();
					_GuideProgressBarView.HeightRequest = GuideProgressBarHeight;
					_GuideProgressBarView.Margin = new Thickness(0.0, 0.0, 0.0, UIC.Dimentions.ChannelsItemsBorderDip);

					// The bar starts hidden until the IsProgressVisible binding gives it a value.
					_GuideProgressBarView.IsVisible = false;
					_GuideProgressBarView.SetBinding(IsVisibleProperty, "IsProgressVisible");
					_GuideProgressBarView.SetBinding(MyProgressBar.Value100Property, "ProgressValue");

					FrameworkConverter.GridAdd(this, _GuideProgressBarView, 1, 2);
					Grid.SetColumnSpan(_GuideProgressBarView, 2);
				}
			}

			Padding = new Thickness(
				UIC.Dimentions.LeftRightBorder, UIC.Dimentions.ChannelsItemsBorderDip,
				UIC.Dimentions.LeftRightBorder, UIC.Dimentions.ChannelsItemsBorderDip);
			_Caption.SetBinding(Label.TextProperty, "Caption");
			_LogoView.SetBinding(Image.SourceProperty, "Logo");
			// This visibility binding is set in every mode, including modes that never add the
			// description to the grid.
			_Description.SetBinding(IsVisibleProperty, "IsDescriptionVisible");

			SetBinding(BackgroundColorProperty, "BackgroundColor");

			// The stack is null in grid mode, so this block is skipped there.
			if (_AttrImagesFrameLayout != null)
				{
				_AttrImagesFrameLayout.Spacing = 0.0 ;
				_AttrImagesFrameLayout.Orientation = StackOrientation.Vertical;
				_AttrImagesFrameLayout.WidthRequest = UIC.Dimentions.ChannelAttrLogoSizeDip;
				// Two vertically stacked icons are bound to AttrLogo1 and AttrLogo2, each as wide
				// as the stack.
				for (int i = 0; i < 2; i++)
					{
					var img = new Image() ;
					img.WidthRequest = UIC.Dimentions.ChannelAttrLogoSizeDip;
					img.HeightRequest = UIC.Dimentions.ChannelAttrLogoSizeDip;
					var s = "AttrLogo" + (i+1).ToString();
					img.SetBinding(Image.SourceProperty, s);
					_AttrImagesFrameLayout.Children.Add(img);
					}
				}
			// InitClickEvent is virtual and called from the base constructor, so an override runs
			// before the subclass constructor body.
			InitClickEvent();
			}
		protected override void OnParentSet()
			{
			base.OnParentSet();
			if (!CPC.Customization.GlobalUI.bPossibleContextMenu)
				return;
			}

		/// <summary>
		/// subscribes to the click and context menu requests of the touch background.
		/// </summary>
		protected virtual void InitClickEvent()
			{
			_TouchBackground._FormsMyControlHelper.CallContextMenu += OnCallContextMenu;	
			_TouchBackground._FormsMyControlHelper.Click += OnClick;	
			}// InitClickEvent


		/// <summary>
		/// call context menu
		/// </summary>
		/// <param name="eClickSource"></param>
		private void OnCallContextMenu(UIC.Epg.EpgListModel.EClickSource eClickSource)
			{
			// If the binding context is missing or is not a ChannelItemModel, the request is
			// ignored.
			var e = this.BindingContext as ChannelItemModel;
			if (e != null)
			{
				// The list receives the item together with the click source, so it can tell how
				// the menu was requested.
				e._OwnerListView.OnItemLongPress(e, eClickSource);
			}
		}

		/// <summary>
		/// passes a click on the item to its owner list
		/// </summary>
		private void OnClick()
            {
			var e = this.BindingContext as ChannelItemModel;
			if (e != null)
			{
				// The click goes to the list that owns the model, not to this view.
				e._OwnerListView.OnItemClickFromItem(e);
			}
		}

        /// <summary>
        /// The value -1 marks the height as not yet computed. Being static, it is computed once and
        /// shared by every row.
        /// </summary>
        static double g_GuideProgressBarHeight = -1.0;
		public static double GuideProgressBarHeight
		{
			get
			{
				if(g_GuideProgressBarHeight < 0.0)
				{
					// A quarter of GuideProgressHeightPix is converted from pixels to DIP and then
					// floored at 3. For example, if the quarter converts to 1.5 DIP, the height
					// becomes 3.
					g_GuideProgressBarHeight = UIC.DisplayState.PixelsToDip((UIC.Dimentions.GuideProgressHeightPix) / 4f);
					g_GuideProgressBarHeight = Math.Max(3, g_GuideProgressBarHeight);
				}
				return g_GuideProgressBarHeight;
			}
		}

		public ChList.Node IChannelListContextMenuOwner_GetCurrentNode()
		{
			// Gives the context menu the channel node of the bound item.
			return (this.BindingContext as ChannelItemModel).Node;
		}

		/// <summary>
		///  touch receiver over the whole item and caption of channel
		/// </summary>
		public NativeTouchReceiverView _TouchBackground = new NativeTouchReceiverView();
        /// <summary>
        /// Public so that ChannelCellView can reach the caption of the row it wraps.
        /// </summary>
        public CaptionLabel _Caption = new CaptionLabel();

		/// <summary>
		///  visibility is bound to the model's IsDescriptionVisible
		/// </summary>
		DescriptionLabel _Description = new DescriptionLabel();
		/// <summary>
		/// Null in modes without a description row, so check for null before using it.
		/// </summary>
		FormsMyProgressBar _GuideProgressBarView;
		Xamarin.Forms.Image _LogoView = new Xamarin.Forms.Image();
	}
}

/*
 * Defines the channel-list item model that list cells bind to, plus a thin progress-bar subclass.
 * Each property getter computes its value when it is read rather than storing it. Background color
 * comes from the owning list view, the channel logo from the node, and up to three attribute icons
 * from the attribute helper mapped to UI image resources.
 */
using PriroRel.Code;
using JalneRia;
using UIC;
using UIC.AppWindows;
using UIC.LeftMenuPages;
using System;
using UIC.UIElementModels.LongList;
using ChList;
using Xamarin.Forms;
using BaseTypes;
using UIC.UIElementModels;
using CPC.Loc;

#pragma warning disable CS0108 // Member hides inherited member; missing new keyword

namespace PriroRel.MyViews.CLOLV
{
    class ChannelItemModel : ChannelItemBaseModel
    {
        public Color BackgroundColor
        {
            get
            {
                return (Color)_OwnerListView.GetColorForItemModel(this);
            }
        }

        protected override void BackgroundColor2Build()
        {
        }


        /// <summary>
        /// Reports the base class's guide-progress flag, so the progress bar is shown only when the
        /// base model found guide progress for this channel.
        /// </summary>
        public bool IsProgressVisible { get { return _bGuideProgressPresent; } }
        /// <summary>
        /// The description row is hidden both for null text and for an empty string.
        /// </summary>
        public bool IsDescriptionVisible { get { return !string.IsNullOrEmpty(this.DescriptionText); } }


        public Xamarin.Forms.ImageSource Logo
        {
            get
            {
                return ChListImages.UpdateLogoImage(_Node);
            }
        }

        public Xamarin.Forms.ImageSource AttrLogo1
        {
            get
            {
                return GetAttrImg2(0);
            }
        }

        public Xamarin.Forms.ImageSource AttrLogo2
        {
            get
            {
                return GetAttrImg2(1);
            }
        }

        public Xamarin.Forms.ImageSource AttrLogo3
        {
            get
            {
                return GetAttrImg2(2);
            }
        }

        /// <summary>
        /// Index 0, 1 or 2 comes from AttrLogo1..3; the helper picks the attribute for that slot on
        /// this node, and its value is then mapped to an image resource.
        /// </summary>
        private Xamarin.Forms.ImageSource GetAttrImg2(int index)
        {
            var n = _AttrImagesHelper.GetAttrImg(index, _Node);
            return UIImagesManager.MyImageFromResource(UIImages.GetAttrUIImage(n));
        }

        public ChannelItemModel(ListItemModelBase.IListItemModelBaseOwner owner, ChListLayoutCreatorParams lc, Node n)
            : base(lc, n, owner)
        {
        }
    }

    //просака в xamarin.forms.так просто ProgressBar.Progress получить нельзя,в паблик API ProgressBar нет доступа
    class FormsMyProgressBar : MyProgressBar
    {
        public FormsMyProgressBar() : base()
        {

        }
    }

}

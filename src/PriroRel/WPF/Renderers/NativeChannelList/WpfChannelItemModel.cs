/*
 * Channel list item view-model for WPF bindings. It exposes brushes, sizes, margins, images and
 * visibilities computed from the channel node and the layout values held by ChannelItemBaseModel.
 * Each getter recomputes its value, so images and thicknesses are rebuilt on every read, while the
 * color brushes are static and shared by all items. EmptyListModel supplies the caption and brush
 * for an empty list.
 */
using DllCommon;
using PriroRel.Code;
using PriroRel.WPF.Code;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UIC;
using UIC.UIElementModels;
using UIC.UIElementModels.LongList;

namespace PriroRel.WPF.Renderers.NativeChannelList
{

    class WpfChannelItemModel : ChannelItemBaseModel
    {
        /// <summary>
        /// Built once per type from the app's color table; every item returns the same brush
        /// instances.
        /// </summary>
        private static System.Windows.Media.Brush _MainColor = new SolidColorBrush(Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.MainColor));
        private static System.Windows.Media.Brush _DescritpionColor = new SolidColorBrush(Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.SecondColor));

        public double CaptionMaxHeight
        {
            get
            {
                // Height cap for the caption: shared line count times font size times the window
                // font's line spacing. For 2 lines, size 16 and spacing 1.2 it is 38.4.
                return ChannelItemBaseModel.g_CurrentMaxLines * FontSize * App.g_UiWindow.FontFamily.LineSpacing;
            }
        }

        /// <summary>
        /// Shared by every item and returned by LogoMargin, so changing it affects all items on
        /// their next read.
        /// </summary>
        public static System.Windows.Thickness g_LogoMargin;

        public System.Windows.Media.Brush MainColor
        {
            get
            {
                return _MainColor;
            }
        }

        public Visibility DescritpionVisibility
        {
            get
            {
                // Both null and empty descriptions collapse the description row.
                if (string.IsNullOrEmpty(this.DescriptionText))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public System.Windows.Media.Brush DescritpionColor
        {
            get
            {
                return _DescritpionColor;
            }
        }


        public double DescriptionMaxHeight
        {
            get
            {
                return ChannelItemBaseModel.g_CurrentMaxLines * DescriptionFontSize * App.g_UiWindow.FontFamily.LineSpacing;
            }
        }

        public System.Windows.Media.Color BackgroundColor
        {
            get
            {
                // The owner list view chooses the color; the unboxing cast throws if it returns
                // anything but a Color.
                return (System.Windows.Media.Color)this._OwnerListView.GetColorForItemModel(this);
            }
        }

        /// <summary>
        /// Left empty, so the base build step does nothing for WPF items; the color comes from
        /// BackgroundColor instead.
        /// </summary>
        protected override void BackgroundColor2Build()
        {
        }

        public Thickness ChannelItemPadding
        {
            get
            {
                // Horizontal padding uses the side border and vertical padding the item border,
                // both in DIP.
                return new Thickness(Dimentions.LeftRightBorder, Dimentions.ChannelsItemsBorderDip, Dimentions.LeftRightBorder, Dimentions.ChannelsItemsBorderDip);
            }
        }

        public System.Windows.Media.ImageSource LogoImage
        {
            get
            {
                // Looks up the logo for this node on every read.
                return WpfChListImages.UpdateLogoImage(this._Node);
            }
        }

        public System.Windows.Thickness LogoMargin
        {
            get
            {
                return g_LogoMargin;
            }
        }

        public Visibility LogoVisibility
        {
            get
            {
                // Collapsed when the node reports no logo, so the logo takes no space.
                if (this._Node.IsLogoPresent() == false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public System.Windows.Thickness AttrPadding
        {
            get
            {
                return new Thickness(Dimentions.LeftRightBorder, Dimentions.ChannelsItemsBorderDip, Dimentions.LeftRightBorder, Dimentions.ChannelsItemsBorderDip);
            }
        }

        public System.Windows.Thickness AttrMargin
        {
            get
            {
                // The negative left margin pulls the attribute area left by one attribute logo
                // width.
                return new Thickness(-Dimentions.ChannelAttrLogoSizeDip, 0, 0, 0);
            }
        }

        public System.Windows.Media.ImageSource AttrLogo1
        {
            get
            {
                return GetAttrImg2(0);
            }
        }

        public System.Windows.Media.ImageSource AttrLogo2
        {
            get
            {
                return GetAttrImg2(1);
            }
        }

        private ImageSource GetAttrImg2(int index)
        {
            // The index selects which attribute of the node. The helper's result is mapped to a UI
            // image and then to a WPF ImageSource.
            return WpfChListImages.GetAttrImage(UIImages.GetAttrUIImage(_AttrImagesHelper.GetAttrImg(index, this._Node)));
        }

        /// <summary>
        /// Progress bar brushes, shared by all items and exposed through ProgressBackColor and
        /// ProgressValueColor.
        /// </summary>
        internal static System.Windows.Media.Brush g_ProgressBackColor = new System.Windows.Media.SolidColorBrush(Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.ProgressBarBackground));
        internal static System.Windows.Media.Brush g_ProgressValueColor = new System.Windows.Media.SolidColorBrush(Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.ProgressBarForeground));

        public System.Windows.Media.Brush ProgressBackColor
        {
            get
            {
                return g_ProgressBackColor;
            }
        }

        public System.Windows.Media.Brush ProgressValueColor
        {
            get
            {
                return g_ProgressValueColor;
            }
        }

        public Visibility ProgressVisible
        {
            get
            {
                // Follows the base model's guide-progress flag and is collapsed when there is no
                // guide progress.
                if (this._bGuideProgressPresent == false)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// The base constructor takes the arguments in a different order: layout params, node, then
        /// owner.
        /// </summary>
        public WpfChannelItemModel(ListItemModelBase.IListItemModelBaseOwner owner, ChListLayoutCreatorParams lc, ChList.Node n) : base(lc, n, owner)
        {

        }
    }

    public class EmptyListModel : EmptyListBaseModel
    {
        /// <summary>
        /// Despite the property name, this brush uses the app's second color.
        /// </summary>
        private static System.Windows.Media.Brush _MainColor = new SolidColorBrush(Code.WpfFunctions.FormsColor2WPF(JalneRia.MyColors.SecondColor));

        /// <summary>
        /// The caption defaults to "No channels" when none is given.
        /// </summary>
        public EmptyListModel(string cap = "No channels") : base(cap)
        {
        }

        public System.Windows.Media.Brush MainColor
        {
            get
            {
                return _MainColor;
            }
        }
    }
}

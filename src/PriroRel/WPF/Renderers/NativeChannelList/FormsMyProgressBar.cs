/*
 * An Image subclass that adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace PriroRel.WPF.Renderers.NativeChannelList
{
    class FormsMyProgressBar : Image
    {
        public FormsMyProgressBar()
        {

        }
    }
}

// The Forms views drawn by the WPF renderers of this folder (Forms.Init reads these pairs).
using PriroRel.MyViews;
using PriroRel.WPF.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(ScrollView), typeof(CommonViewRenderer))]
[assembly: ExportRenderer(typeof(TeletextView), typeof(NativeTeletextRendererRenderer))]
[assembly: ExportRenderer(typeof(SimpleSignalIndicator), typeof(NativeSimpleSignalIndicatorRenderer))]
[assembly: ExportRenderer(typeof(TrafficGraphView), typeof(NativeTrafficGraphViewRenderer))]
[assembly: ExportRenderer(typeof(NativeTouchReceiverView), typeof(NativeTouchReceiverViewRenderer))]
[assembly: ExportRenderer(typeof(NativeRelativeLayout), typeof(NativeRelativeLayoutRenderer))]
[assembly: ExportRenderer(typeof(NativeGradientBackground), typeof(NativeGradientBackgroundRenderer))]
[assembly: ExportRenderer(typeof(NativeChannelListView), typeof(NativeChannelListViewRenderer))]
[assembly: ExportRenderer(typeof(NativeEpgEventsListView), typeof(NativeEpgEventsListViewRenderer))]

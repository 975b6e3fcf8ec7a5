// Stand-in for LibVLCSharp.Forms (not served here): the Forms view that shows a LibVLC media player. It keeps its
// MediaPlayer (the real LibVLCSharp type); the platform's renderer would show the player's video in it.
using LibVLCSharp.Shared;
using Xamarin.Forms;

namespace LibVLCSharp.Forms.Shared
{
    public class VideoView : View
    {
        public static readonly BindableProperty MediaPlayerProperty = BindableProperty.Create("MediaPlayer", typeof(MediaPlayer), typeof(VideoView));

        public MediaPlayer MediaPlayer
        {
            get { return (MediaPlayer)GetValue(MediaPlayerProperty); }
            set { SetValue(MediaPlayerProperty, value); }
        }
    }
}

// Stand-in for Xamarin.Forms (not served here): text input views (InputView, Entry). A new text raises
// PropertyChanged and TextChanged.
using System;

namespace Xamarin.Forms
{
    public class Keyboard
    {
    }

    public class TextChangedEventArgs : EventArgs
    {
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(InputView));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsReadOnly { get; set; }
        public Keyboard Keyboard { get; set; }
        public Color TextColor { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextProperty.PropertyName)
                TextChanged?.Invoke(this, new TextChangedEventArgs());
        }
    }

    public class Entry : InputView
    {
        public int CursorPosition { get; set; }
        public int SelectionLength { get; set; }

        // Enter (or the keyboard's Done): raised by the platform.
        public event EventHandler Completed;
    }
}

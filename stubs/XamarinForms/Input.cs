// Stand-in for Xamarin.Forms (not served here): text input views (InputView, Entry). A new text raises
// PropertyChanged and TextChanged with the old and the new text.
using System;

namespace Xamarin.Forms
{
    public class Keyboard
    {
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; private set; }
        public string NewTextValue { get; private set; }
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(InputView));

        string _LastText;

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
            if (propertyName != TextProperty.PropertyName)
                return;
            string old = _LastText;
            _LastText = Text;
            TextChanged?.Invoke(this, new TextChangedEventArgs(old, _LastText));
        }
    }

    public class Entry : InputView
    {
        public int CursorPosition { get; set; }
        public int SelectionLength { get; set; }

        // Enter (or the keyboard's Done): raised by the platform.
        public event EventHandler Completed;

        public void SendCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}

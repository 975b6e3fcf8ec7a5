// Stand-in for Xamarin.Forms (not served here): gesture recognizers and Command. The platform hands a tap to
// TapGestureRecognizer.SendTapped, which runs the command (if it can execute) and raises Tapped.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public interface IGestureRecognizer
    {
    }

    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; private set; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public int NumberOfTapsRequired { get; set; } = 1;

        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter))
                cmd.Execute(CommandParameter);
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public sealed class Command : ICommand
    {
        readonly Action<object> _Execute;

        public Command(Action<object> execute)
        {
            _Execute = execute;
        }

        public Command(Action execute) : this(o => execute())
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _Execute(parameter);
        }
    }
}

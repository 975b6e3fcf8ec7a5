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

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public ICommand Command { get; set; }

        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(null))
                cmd.Execute(null);
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public sealed class Command : ICommand
    {
        readonly Action _Execute;

        public Command(Action execute)
        {
            _Execute = execute;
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
            _Execute();
        }
    }
}

using UIC.Actions;

namespace UIC.Helpers
{
    // A key going down (bIsDown) or up; RepeatCount0ForFirst is 0 for the first press, more while it is held.
    // UpdatedKey is the key the handlers act on: the key itself unless a dispatcher maps it to another.
    public class UICKeyEventArgs
    {
        public MyKeycode Key;
        public MyKeycode UpdatedKey;
        public int RepeatCount0ForFirst;
        public bool bIsDown;

        public UICKeyEventArgs(MyKeycode key, int repeatCount0ForFirst, bool isDown)
        {
            Key = key;
            UpdatedKey = key;
            RepeatCount0ForFirst = repeatCount0ForFirst;
            bIsDown = isDown;
        }
    }
}

namespace UIC.PlatformDepended
{
    // The UI's sounds. A platform without direction sounds (Win32) plays none for Up/Down/Left/Right.
    public abstract class IUiSounds
    {
        public abstract void PlayClick();
        public abstract void PlayError();

        public virtual void PlayUp()
        {
        }

        public virtual void PlayDown()
        {
        }

        public virtual void PlayLeft()
        {
        }

        public virtual void PlayRight()
        {
        }

        // A move that cannot be made: the error sound.
        public virtual void ImpossibleMove()
        {
            PlayError();
        }
    }
}

namespace CPC.Engines
{
    // An error told as text.
    public class TextErrorMsg
    {
        public string Text { get; }

        public TextErrorMsg(string text)
        {
            Text = text;
        }
    }
}

namespace UIC.Teletext
{
    // What a teletext renderer shares with the panel: the page shown (number, subpage, text from the engine),
    // the cell geometry the renderer last drew with (in dip), and the copy of the drawn 25×40 cells (characters,
    // colours, mosaic characters), from which a click finds the page number under the point.
    public class TeletextRenderBase
    {
        public const int Rows = 25;
        public const int Columns = 40;

        // A cell's colour, 0xAARRGGBB: Black plus the RGB value.
        public struct TxtColor
        {
            public readonly uint Value;

            public TxtColor(uint value)
            {
                Value = value;
            }

            public static TxtColor Black { get { return new TxtColor(0xFF000000); } }

            public static TxtColor operator +(TxtColor c, uint v)
            {
                return new TxtColor(c.Value + v);
            }
        }

        // The engine's teletext the renderer shows.
        public readonly BaseEngine.TeletextApi API;

        public int m_CurrentPageNumber = BaseEngine.TeletextApi.FirstPage;
        public int m_CurrentSubPageNumber = 0;
        // The page's text as the engine gave it, null if none.
        public string m_LastPage = null;

        public char[,] m_TextCopyOfPage = new char[Rows, Columns];
        public TxtColor[,] m_TextCopyOfPageColors = new TxtColor[Rows, Columns];
        public TxtColor[,] m_TextCopyOfPageBkColors = new TxtColor[Rows, Columns];
        // The mosaic character of a cell, -1 if none.
        public int[,] m_TextCopyOfPagePsevdo = new int[Rows, Columns];

        public float ControlWidthDp;
        public float ControlHeightDp;
        public float CharWidthDp;
        public float CharHeightDp;
        public float LeftBorderDp;
        public float TopBorderDp;

        public TeletextRenderBase(BaseEngine.TeletextApi api)
        {
            API = api;
        }

        // The page and subpage shown, and their text (null: none).
        public void SetPage(int page, int subPage, string text)
        {
            m_CurrentPageNumber = page;
            m_CurrentSubPageNumber = subPage;
            m_LastPage = text;
        }

        // The page number (100–899) written at the point, else 0.
        public int GetNumberByClick(float x, float y)
        {
            if (CharWidthDp <= 0 || CharHeightDp <= 0)
                return 0;

            int col = (int)((x - LeftBorderDp) / CharWidthDp);
            int row = (int)((y - TopBorderDp) / CharHeightDp);
            if (x < LeftBorderDp || y < TopBorderDp || row >= Rows || col >= Columns)
                return 0;
            if (!char.IsDigit(m_TextCopyOfPage[row, col]))
                return 0;

            int first = col;
            while (first > 0 && char.IsDigit(m_TextCopyOfPage[row, first - 1]))
                first--;
            int last = col;
            while (last < Columns - 1 && char.IsDigit(m_TextCopyOfPage[row, last + 1]))
                last++;
            if (last - first != 2)
                return 0;

            int number = 0;
            for (int i = first; i <= last; i++)
                number = number * 10 + (m_TextCopyOfPage[row, i] - '0');

            return number >= 100 && number <= 899 ? number : 0;
        }
    }
}

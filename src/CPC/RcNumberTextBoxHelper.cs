using System.Collections.Generic;
using UIC.Actions;

namespace CPC
{
    // Typing with the remote's digit keys: each key's digit and the letters it gives (as on a phone's keypad).
    public static class RcNumberTextBoxHelper
    {
        public static readonly Dictionary<MyKeycode, string> g_DigitKeyLetters = new Dictionary<MyKeycode, string>
        {
            { MyKeycode.VK_NUM_1, "1.,?!" },
            { MyKeycode.VK_NUM_2, "2abc" },
            { MyKeycode.VK_NUM_3, "3def" },
            { MyKeycode.VK_NUM_4, "4ghi" },
            { MyKeycode.VK_NUM_5, "5jkl" },
            { MyKeycode.VK_NUM_6, "6mno" },
            { MyKeycode.VK_NUM_7, "7pqrs" },
            { MyKeycode.VK_NUM_8, "8tuv" },
            { MyKeycode.VK_NUM_9, "9wxyz" },
            { MyKeycode.VK_NUM_0, "0 " },
        };
    }
}

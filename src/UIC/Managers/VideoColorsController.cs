using System;
using BaseEngine;

namespace UIC.Managers
{
    // The video's colour parameters (brightness…), 0..100 with 50 the neutral value; as 0..1 floats for sliders and players.
    public static class VideoColorsController
    {
        public const int MinValue = 0;
        public const int MaxValue = 100;
        public const int DefaultValue = 50;

        // A colour parameter: its value, and OnChanged when it changes.
        public class ColorParameter
        {
            private int _Value;

            public event Action OnChanged;

            public ColorParameter(int value)
            {
                _Value = value;
            }

            public int GetValue()
            {
                return _Value;
            }

            public void SetValue(int value)
            {
                value = Math.Max(MinValue, Math.Min(MaxValue, value));
                if (value == _Value)
                    return;
                _Value = value;
                OnChanged?.Invoke();
            }
        }

        private static readonly ColorParameter _Brightness = new ColorParameter(DefaultValue);

        // The graph whose video the parameters apply to.
        public static GraphID CurrentGraph;

        public static void SetupColorParameters(GraphID graph)
        {
            CurrentGraph = graph;
        }

        public static ColorParameter GetBrightnessColorParameter()
        {
            return _Brightness;
        }

        public static float ToFloat(int value)
        {
            return (float)(value - MinValue) / (MaxValue - MinValue);
        }

        public static int FromFloat(float value)
        {
            return (int)Math.Round(MinValue + value * (MaxValue - MinValue));
        }
    }
}

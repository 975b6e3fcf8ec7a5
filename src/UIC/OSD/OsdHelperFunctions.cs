namespace UIC.OSD
{
    // Small drawing helpers of the OSD's custom views.
    public static class OsdHelperFunctions
    {
        // The frame of a horizontal slider in a canvas of width x height: the full width less a pixel
        // each side, the middle half of the height.
        public static void CalcRect(int width, int height, out float left, out float top, out float right, out float bottom)
        {
            left = 1;
            right = width - 1;
            top = height / 4f;
            bottom = height - height / 4f;
        }
    }
}

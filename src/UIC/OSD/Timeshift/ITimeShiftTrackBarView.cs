namespace UIC.OSD.Timeshift
{
    // The timeshift bar's view as its model (TimeShiftTrackBarModel) drives it.
    public interface ITimeShiftTrackBarView
    {
        void InvalidateFromModel();
    }
}

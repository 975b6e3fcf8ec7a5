namespace UIC.UIElementModels.Scanner
{
    // The scanner page's elements: a labelled value, a signal level with its bar, the steps of the scan.
    // Each model keeps its platform view (PriroRel.UIElements.Scaner) and hands it the values.

    public interface IScanerRightLabelView
    {
        void SetValueText(string s);
        void SetVisible(bool v);
    }

    public interface IScanerSignalLevelView
    {
        void SetValueText(string s);
        void SetVisible(bool v);
        void SetValue(int value, int lockedOrMinus, bool visible);
    }

    public interface IScanerStateView
    {
        void SetValue(int step);
    }

    public class ScanerRightLabelModel
    {
        public IScanerRightLabelView View;

        public void SetValueText(string s)
        {
            if (View != null)
                View.SetValueText(s);
        }
    }

    public class ScanerSignalLevelModel
    {
        public IScanerSignalLevelView View;

        // A level 0..100, the lock state (1 locked, 0 not, -1 unknown).
        public void SetValue(int value100, int lockedOrMinus, bool visible)
        {
            if (View != null)
                View.SetValue(value100, lockedOrMinus, visible);
        }
    }

    public class ScanerStateModel
    {
        public IScanerStateView View;

        public void SetStep(int step)
        {
            if (View != null)
                View.SetValue(step);
        }
    }
}

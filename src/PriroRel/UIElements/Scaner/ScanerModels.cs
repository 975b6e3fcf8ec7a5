namespace PriroRel.UIElements.Scaner
{
	// The scanner panel's parts: a model holds its view (set by whoever makes the view for it) and hands the
	// scan's values to it.
	internal interface IScanerRightLabelView
	{
		void SetValueText(string s);
		void SetVisible(bool v);
	}

	internal interface IScanerSignalLevelView
	{
		void SetValueText(string s);
		void SetVisible(bool v);
		void SetValue(int value, int lockedOrMinus, bool visible);
	}

	internal interface IScanerStateView
	{
		void SetValue(int step);
	}

	// A caption and its value on the right (frequency, found channels…).
	internal class ScanerRightLabelModel
	{
	}

	// A signal level 0…100 with its lock state (below 0: unknown).
	internal class ScanerSignalLevelModel
	{
		public IScanerSignalLevelView View;

		public void SetValue(int value, int lockedOrMinus, bool visible) => View?.SetValue(value, lockedOrMinus, visible);
	}

	// The scan's step among its steps (marks lit up to it).
	internal class ScanerStateModel
	{
		public IScanerStateView View;

		public void SetValue(int step) => View?.SetValue(step);
	}
}

using System;
using PriroRel.MyViews.Helpers;
using UIC.AppWindows;
using Xamarin.Forms;

namespace PriroRel.MyViews
{
	// The top panel's clock: the time (OnTimer), or for a while a value put on it by the OSD
	// (a percent: volume, battery; or a traffic speed), until −1 gives the time back.
	class ClockView : Label
	{
		public FormsMyControlHelper _FormsMyControlHelper;
		readonly AppWindow _Owner;
		string _Value;

		public ClockView(AppWindow o)
		{
			_Owner = o;
			_FormsMyControlHelper = new FormsMyControlHelper(this, JalneRia.MyColors.Transparent);
			TextColor = JalneRia.MyColors.MainColor;
			FontSize = UIC.Dimentions.Font_Medium;
			HorizontalTextAlignment = TextAlignment.Center;
			VerticalTextAlignment = TextAlignment.Center;
			var osd = o.OSD as OSD.OSDManagerForms;
			if (osd != null)
				osd._ClockView = this;
			OnTimer();
		}

		public void OnTimer()
		{
			Text = _Value ?? DateTime.Now.ToShortTimeString();
		}

		// percent 0…100 shown as "N%"; −1: the time again.
		public void SetPercent(int percent)
		{
			SetValue(percent < 0 ? null : percent.ToString() + "%");
		}

		// the engine's traffic speed shown as it gives it; −1: the time again.
		public void SetTrafficValue(long speed)
		{
			SetValue(speed < 0 ? null : speed.ToString());
		}

		void SetValue(string value)
		{
			_Value = value;
			OnTimer();
		}

		public void OnDestroy()
		{
			var osd = _Owner.OSD as OSD.OSDManagerForms;
			if (osd != null && osd._ClockView == this)
				osd._ClockView = null;
		}
	}
}

namespace PriroRel.VideoPanels.Equalizer
{
	// What the equalizer's bands and preset buttons ask of the equalizer panel.
	interface IEqualizerIternalApi
	{
		// The focus leaves the bands (from the last band: to the buttons).
		void IEqualizerIternalApi_FocusFromBands(bool isLast);

		// A preset chosen by its id.
		void IEqualizerIternalApi_Select(short id);

		// OK in a band: true when it was taken (the band's edit ends).
		bool IEqualizerIternalApi_OnOkInBand();

		void IEqualizerIternalApi_OnBandValueChange(short index);

		void IEqualizerIternalApi_SetEqualizervalue(short index, short value);
	}
}

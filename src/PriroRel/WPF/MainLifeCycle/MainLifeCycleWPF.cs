namespace PriroRel.WPF.MainLifeCycle
{
	// The life cycle of the Windows program: the common one (create: display format, skin and theme;
	// start: the DVB engine once); WPF adds nothing to it.
	class MainLifeCycleWPF : TALSALIA.UIC.LifeCycle.TalsaliaMainLifeCycle
	{
	}
}

namespace SELLANEX
{
	/// <summary>
	/// States of a GenericSplash as it fades in and out.
	/// </summary>
	public enum SplashingStatus
	{
		Hidden,
		Showing,
		Shown,
		Hiding
	}

	/// <summary>
	/// Called with the state a GenericSplash enters.
	/// </summary>
	public delegate bool SplashingEvent(SplashingStatus status);
}

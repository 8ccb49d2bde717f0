namespace SELLANEX
{
	/// <summary>
	/// A window whose layout and settings are read from and written to the configuration file.
	/// Both methods return false when at least one key was missing and has been added.
	/// </summary>
	public interface IConfigurable
	{
		bool LoadConfig(Settings s);
		bool StoreConfig(Settings s);
	}
}

// Stand-in declarations for the ConfigManager type library (Genius's configuration server),
// which no folder of the product holds: only the types and members the product's files use.
namespace ConfigManager
{
    /// <summary>The login levels of the configuration server.</summary>
    public enum __MIDL___MIDL_itf_ConfigManager_0239_0001
    {
        llUser = 0,
        llInstaller = 1,
        llService = 2,
    }
}

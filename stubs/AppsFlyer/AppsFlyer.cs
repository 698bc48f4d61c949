// Stand-in for the AppsFlyer attribution SDK (not available here, nothing is contacted): the keys
// are accepted and remembered.
public static class AppsFlyer
{
    internal static string devKey;
    internal static string appId;
    internal static bool initialized;

    public static void setAppsFlyerKey(string key)
    {
        devKey = key;
    }

    public static void setAppID(string id)
    {
        appId = id;
    }

    public static void init(string key)
    {
        devKey = key;
        initialized = true;
    }
}

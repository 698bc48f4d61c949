// Stand-in for the AppsFlyer attribution SDK (not available here, nothing is contacted): the keys
// are accepted and nothing is done with them.
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string id)
    {
    }

    public static void init(string key)
    {
    }
}

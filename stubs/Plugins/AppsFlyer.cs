// Stand-in for the AppsFlyer SDK: install tracking calls that record nothing and send nothing.
public class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void setIsDebug(bool isDebug)
    {
    }

    public static void createValidateInAppListener(string objectName, string successCallback, string failureCallback)
    {
    }

    public static void loadConversionData(string objectName, string successCallback, string failureCallback)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static string getAppsFlyerId()
    {
        return string.Empty;
    }
}

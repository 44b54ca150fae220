// Stand-in for the older AdMob banner plug-in: the AdMobPosition enum and its banner.
public enum AdMobPosition
{
    BottomCenter = 4
}

// The banner: one at a time, shown with its key at a position until destroyed.
public static class AdMobBanner
{
    public static string apiKey;
    public static int position = -1;

    public static bool isShown { get { return position >= 0; } }

    public static void Create(string key, int pos) { apiKey = key; position = pos; }

    public static void Destroy() { apiKey = null; position = -1; }
}

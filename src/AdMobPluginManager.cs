/*
 * Creates a banner ad at the given position, cast to int, using the key AdMobXml returns for
 * "ANDROID", and destroys it.
 */
using UnityEngine;

public static class AdMobPluginManager {
    /// <summary>
    /// Keeps the key from the latest CreateAdmob call.
    /// </summary>
    private static string ApiKey = string.Empty;

    public static void CreateAdmob(AdMobPosition position) {
        int num = (int)position;
        ApiKey = AdMobXml.Getkey("ANDROID");
        AdMobBanner.Create(ApiKey, num);
    }

    public static void DestroyAdmob() {
        AdMobBanner.Destroy();
    }
}

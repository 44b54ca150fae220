using UnityEngine;

public static class AdMobPluginManager {
    private static string ApiKey = string.Empty;

    public static void CreateAdmob(AdMobPosition position) {
        int num = (int)position;
    }

    /// <summary>
    /// Has no body, so calling it before any banner changes nothing.
    /// </summary>
    public static void DestroyAdmob() {
    }
}

/*
 * Lets Unity code ask whether another Android app is installed, launch it, or open its store page
 * through a Java plugin object. The static constructor fetches that object once, and each method
 * passes its package name to the Java method of the same name, but only on Android.
 */
using UnityEngine;
public class AppJumpManager
{
    static AndroidJavaObject _plugin;

    static AppJumpManager() 
    {
        // On other platforms _plugin stays null, so every method repeats this platform check
        // before using it.
        if (Application.platform == RuntimePlatform.Android) 
        {
            using (var androidClass = new AndroidJavaClass("com.appjump.AppJumpActivity"))
            {
                _plugin = androidClass.CallStatic<AndroidJavaObject>("instance");
            }
        }
    }

    /// <summary>
    /// 특정 앱이 설치되어있는지 확인
    /// </summary>
	public static bool isInstalledApplication(string packageName) 
    {
		if (Application.platform == RuntimePlatform.Android) 
			return _plugin.Call<bool>("isInstalledApplication", packageName);	

		// Outside Android the answer is always false.
		return false;
	}

    /// <summary>
    /// 다른 앱으로 점프합니다.
    /// </summary>
	public static void anotherAppJump(string packageName) {
		if (Application.platform == RuntimePlatform.Android) 
			_plugin.Call("anotherAppJump", packageName);
	}

    /// <summary>
    /// 특정 앱의 마켓으로 점프합니다.
    /// </summary>
    public static void goDownloadLink(string packageName)
    {
        if (Application.platform == RuntimePlatform.Android)
            _plugin.Call("goDownloadLink", packageName);
    }
}

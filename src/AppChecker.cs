/*
 * Fetches an Android Java plugin instance once, then forwards isPlayApplication queries to it,
 * returning false off Android.
 */
using UnityEngine;

public class AppChecker
{
	private static AndroidJavaObject _plugin;

	static AppChecker()
	{
		// Off Android _plugin stays null, so isPlayApplication must keep its own platform check
		// before calling it.
		if (Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		using (var pluginClass = new AndroidJavaClass("com.appchecker.AppCheckActivity"))
		{
			_plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
		}
	}

	public static bool isPlayApplication(string name)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return _plugin.Call<bool>("isPlayApplication", name);
		}
		return false;
	}
}
